using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BRAROTIA.Common;
using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// State of one file transfer. Each locked property is atomic on its own. A sequence of reads
    /// and writes is atomic only while the caller holds the lock through IThreadSafeObject.Lock.
    /// Permissions, the connections, VirtualPath, Session, FailReason and LastUpdate take no lock.
    /// </summary>
    public class IO : ISessionData, IThreadSafeObject
    {
        private FilePermission _permissions;
        private FileTransferTypes _transferType;
        private string _id;
        private Stream _stream;
        private IOState _state;
        private IODirection _direction;
        private string _physicalAddress;
        private long _startPosition;
        private int _bufferSize;
        private long _position;
        private bool _resumeTransfer;
        private string _link;

        public FilePermission Permissions
        {
            get { return _permissions; }
            set { _permissions = value; }
        }

        public string Id
        {
            get
            {
                lock (LockObject)
                {
                    return _id;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _id = value;
                }
            }
        }

        public FileTransferTypes TransferType
        {
            get
            {
                lock (LockObject)
                {
                    return _transferType;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _transferType = value;
                }
            }
        }

        public Stream Stream
        {
            get
            {
                lock (LockObject)
                {
                    return _stream;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _stream = value;
                }
            }
        }

        public IOState State
        {
            get
            {
                lock (LockObject)
                {
                    return _state;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _state = value;
                }
            }
        }

        public IODirection Direction
        {
            get
            {
                lock (LockObject)
                {
                    return _direction;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _direction = value;
                }
            }
        }

        public string PhysicalAddress
        {
            get
            {
                lock (LockObject)
                {
                    return _physicalAddress;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _physicalAddress = value;
                }
            }
        }

        public long StartPosition
        {
            get
            {
                lock (LockObject)
                {
                    return _startPosition;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _startPosition = value;
                }
            }
        }

        public int BufferSize
        {
            get
            {
                lock (LockObject)
                {
                    return _bufferSize;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _bufferSize = value;
                }
            }
        }

        public long Position
        {
            get
            {
                lock (LockObject)
                {
                    return _position;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _position = value;
                }
            }
        }

        public bool ResumeTransfer
        {
            get
            {
                lock (LockObject)
                {
                    return _resumeTransfer;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _resumeTransfer = value;
                }
            }
        }

        public string Link
        {
            get
            {
                lock (LockObject)
                {
                    return _link;
                }
            }
            set
            {
                lock (LockObject)
                {
                    _link = value;
                }
            }
        }

        public ConnectionContext OriginalConnection { get; set; }

        public ConnectionContext ActingConnection { get; set; }

        public FileMetaData FileMetaData
        {
            get
            {
                lock (LockObject)
                {
                    return _fileMetaData;
                }
            }
        }

        public string VirtualPath { get; set; }

        public BRAROTIASession Session { get; set; }

        /// <summary>
        /// State is set to Cancelled before teardown, so readers see it by the time the stream is
        /// disposed. Only HttpStream transfers with an acting connection are disconnected. The
        /// disposed stream stays assigned.
        /// </summary>
        internal void Cancel()
        {
            State = IOState.Cancelled;

            if (ActingConnection != null && TransferType == FileTransferTypes.HttpStream)
                ActingConnection.Disconnect();

            if (Stream != null)
                Stream.Dispose();
        }

        private readonly FileMetaData _fileMetaData = new FileMetaData();

        /// <summary>
        /// If the lock object is replaced between Lock and Unlock, Monitor.Exit runs on a different
        /// object and throws.
        /// </summary>
        public object LockObject
        {
            get { return _lockObject; }
            set { _lockObject = value; }
        }
        private object _lockObject = new object();

        public int CompletedPercentage
        {
            // Done always reports 100, and a zero size reports 0 to avoid dividing by zero. Other
            // values are truncated: 1023 of 1024 bytes gives 99, and 512 of 2048 gives 25.
            get { return State == IOState.Done ? 100 : FileMetaData.Size == 0 ? 0 : (int)(Position * (100d / FileMetaData.Size)); }
        }

        public string FailReason { get; set; }

        public DateTime LastUpdate { get; set; }

        #region IThreadSafeObject members

        /// <summary>
        /// This uses the same monitor as the property accessors, and Monitor is reentrant, so the
        /// holder can still use the properties. Pair each call with Unlock on the same thread.
        /// </summary>
        void IThreadSafeObject.Lock()
        {
            Monitor.Enter(_lockObject);
        }

        void IThreadSafeObject.Unlock()
        {
            Monitor.Exit(_lockObject);
        }

        #endregion

        public void Browse()
        {
            // Off Windows there is no Explorer: the desktop's opener opens the file's folder
            // instead (Mono's shell execute starts no program for a folder).
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                Process.Start("xdg-open", "\"" + Path.GetDirectoryName(PhysicalAddress) + "\"");
                return;
            }

            // The path is quoted so spaces survive, and Explorer opens with the file selected.
            var args = "/select, \"" + PhysicalAddress + "\"";
            Process.Start("explorer.exe", args);
        }

        public void Open()
        {
            // Opens the file with the program associated with it in the shell; off Windows a
            // document has none, the desktop's opener has.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                Process.Start("xdg-open", "\"" + PhysicalAddress + "\"");
            else
                Process.Start(PhysicalAddress);
        }

        /// <summary>
        /// The stream is disposed first, so the file is no longer held open when it is deleted. An
        /// upload that did not reach Done, including a cancelled one, loses its file at
        /// PhysicalAddress.
        /// </summary>
        public void Cleanup()
        {
            if (Stream != null)
                Stream.Dispose();

            if (State != IOState.Done && Direction == IODirection.Upload)
            {
                if (File.Exists(PhysicalAddress))
                    File.Delete(PhysicalAddress);
            }
        }
    }
}
