using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// File transfer over the WebSocket: IO LIST, and IO OPEN followed by IO DATA chunks that the
    /// receiving side asks for with IO NEXT (the client with START/NEXT, the server with NEXT).
    /// </summary>
    public partial class BraveNorServer
    {
        /// <summary>
        /// Each IO DATA carries at most this many bytes, so a full chunk becomes 87384 base64
        /// characters (65536 / 3 rounded up to 21846 groups of 4).
        /// </summary>
        private const int ChunkSize = 65536;

        /// <summary>
        /// The transfers that are not Done, Cancelled or Failed.
        /// </summary>
        public int AvailableTransfers
        {
            get
            {
                lock (IO.LockObject)
                {
                    // Counts Request, Pending and Started transfers. It reads under the list's
                    // lock so CleanupIO cannot drop entries mid-count.
                    var count = 0;
                    for (var i = 0; i < IO.Count; i++)
                        if (!IsFinished(IO[i]))
                            count++;
                    return count;
                }
            }
        }

        private static bool IsFinished(IO io)
        {
            return io.State == IOState.Done || io.State == IOState.Cancelled || io.State == IOState.Failed;
        }

        private void DoIO(BRAROTIASession session, IOCommand command)
        {
            if (command.IOCommandType == IOCommandTypes.List)
            {
                ListIO(session, command);
                return;
            }
            if (command.IOCommandType == IOCommandTypes.Open)
            {
                OpenIO(session, command);
                return;
            }

            // An unknown id throws here, and ExecuteCommands answers it with ERROR COMMAND instead
            // of FAILED.
            var io = session.IO[command.Id];
            if (io == null)
                throw new ArgumentException("Unknown transfer " + command.Id);
            // Cancel comes before the Started check, so a Request or Pending transfer can still be
            // cancelled.
            if (command.IOCommandType == IOCommandTypes.Cancel)
            {
                CancelIO(io);
                return;
            }
            // START, NEXT and DATA are ignored unless the transfer is Started. This covers a NEXT
            // that arrives while Pending or after Done.
            if (io.State != IOState.Started)
                return;
            // A read or write error fails only this transfer. The client gets IO FAILED rather
            // than ERROR COMMAND.
            try
            {
                if (command.IOCommandType == IOCommandTypes.Start || command.IOCommandType == IOCommandTypes.Next)
                    SendData(io, command.Position);
                else if (command.IOCommandType == IOCommandTypes.Data)
                    ReceiveData(io, command);
            }
            catch (Exception exception)
            {
                FailIO(io, exception.Message);
            }
        }

        /// <summary>
        /// The session's rights are held per screen; one screen with the right is enough.
        /// </summary>
        private static void CheckIORight(BRAROTIASession session, ClientAccessPermissions right)
        {
            // A session with no screens has no IO right at all.
            if (!session.Screens.Values.Any(screen => ComparePermissions(right, screen.Permissions)))
                throw new AccessDeniedException("No " + right + " right");
        }

        /// <summary>
        /// IO LIST,path,orderBy: answers IO LIST,path,json with the entries of the folder, or of
        /// the roots for an empty path.
        /// </summary>
        private void ListIO(BRAROTIASession session, IOCommand command)
        {
            CheckIORight(session, ClientAccessPermissions.IOList);
            // With an empty path, the session's root folders are listed as the entries themselves.
            IEnumerable<FileMetaData> entries = session.Files;
            if (!string.IsNullOrEmpty(command.Path))
            {
                var folder = session.Files.ToPhysicalPath(command.Path, DefaultFolder);
                // Refreshes before reading Files so the listing shows the disk as it is now.
                folder.Refresh();
                entries = folder.Files;
            }

            Func<FileMetaData, object> key;
            // A null or unknown orderBy sorts by name.
            switch ((command.OrderBy ?? "").ToUpper())
            {
                case "SIZE": key = file => file.Size; break;
                case "CREATED": key = file => file.CreationDateTime; break;
                case "MODIFIED": key = file => file.ModifiedDateTime; break;
                default: key = file => file.Name; break;
            }
            // Entries are grouped by MetaDataType first and sorted by the chosen key within each
            // group. The keys are boxed, but within one list they all have the same type, so they
            // compare.
            var list = entries.OrderBy(file => file.MetaDataType).ThenBy(key).Select(file => new IOListEntry
            {
                Name = file.Name,
                Size = file.Size,
                Created = file.CreationDateTime.ToString("o", CultureInfo.InvariantCulture),
                Modified = file.ModifiedDateTime.ToString("o", CultureInfo.InvariantCulture),
                Type = file.MetaDataType == MetaDataType.Folder ? "FOLDER" : "FILE"
            }).ToList();

            var reply = new CommandBuilder("IO");
            reply.Add("LIST");
            // The path is echoed so the client can tell which request this reply answers.
            reply.Add(command.Path);
            reply.Add(JsonComponentUtil.GetJsonFrom<List<IOListEntry>>(list, false));
            SendCommand(session, reply);
        }

        [DataContract]
        private class IOListEntry
        {
            /// <summary>
            /// These names fix the JSON keys the client reads; renaming a field leaves them
            /// unchanged.
            /// </summary>
            [DataMember(Name = "name")] public string Name;
            [DataMember(Name = "size")] public long Size;
            [DataMember(Name = "created")] public string Created;
            [DataMember(Name = "modified")] public string Modified;
            [DataMember(Name = "type")] public string Type;
        }

        /// <summary>
        /// IO OPEN: the transfer joins the session's and the server's lists, then the desktop user
        /// is asked when the session's rights say so; otherwise it is accepted at once.
        /// </summary>
        private void OpenIO(BRAROTIASession session, IOCommand command)
        {
            var download = command.Direction == IODirection.Download;
            var right = download ? ClientAccessPermissions.IODownload : ClientAccessPermissions.IOUpload;
            CheckIORight(session, right);

            var io = new IO
            {
                Id = command.Id,
                Session = session,
                Direction = command.Direction,
                TransferType = FileTransferTypes.DirectBytesStream,
                VirtualPath = command.Path,
                OriginalConnection = session.Connection,
                BufferSize = ChunkSize,
                State = IOState.Request
            };
            io.FileMetaData.Name = command.FileName;
            io.FileMetaData.Size = command.FileSize;
            io.FileMetaData.ModifiedDateTime = command.FileLastModifiedDate;
            io.FileMetaData.MetaDataType = MetaDataType.File;
            // The transfer joins both lists before its path is resolved. A path that fails at 185
            // still has a registered transfer, and FAILED is sent with its id.
            lock (session.IO.LockObject)
                session.IO.Add(io);
            lock (IO.LockObject)
                IO.Add(io);
            foreach (var progress in GetConnectedObjects<IIOProgress>())
                progress.AddIO(io);

            try
            {
                // For a download the path is the file itself; for an upload it is the target
                // folder.
                var path = session.Files.ToPhysicalPath(command.Path, DefaultFolder).PhysicalPath;
                if (download)
                {
                    var file = new FileInfo(path);
                    io.FileMetaData.Name = file.Name;
                    // Length throws when the file is missing, which fails the transfer here rather
                    // than in AcceptIO.
                    io.FileMetaData.Size = file.Length;
                    io.FileMetaData.ModifiedDateTime = file.LastWriteTime;
                    io.PhysicalAddress = path;
                }
                else
                    io.PhysicalAddress = Path.Combine(path, Path.GetFileName(command.FileName));
            }
            catch (Exception exception)
            {
                FailIO(io, exception.Message);
                return;
            }

            // Only the first IIORequest is asked. With none connected, the transfer is accepted at
            // once even when the rights ask for confirmation.
            var request = GetConnectedObjects<IIORequest>().FirstOrDefault();
            if (request != null && ComparePermissions(right, session.PermissionsToConfirm))
            {
                // Until AcceptIO or CancelIO is called, DoIO ignores START, NEXT and DATA for this
                // transfer.
                io.State = IOState.Pending;
                OnIOStateChanged(io);
                request.ShowDialog(io);
                return;
            }
            if (!download)
                io.PhysicalAddress = FreeFileName(io.PhysicalAddress);
            AcceptIO(io);
        }

        /// <summary>
        /// The first of name, name_1, name_2... (before the extension) that does not exist yet.
        /// </summary>
        private static string FreeFileName(string path)
        {
            // Every candidate is built from the original stem: "a.txt" leads to "a_1.txt", then
            // "a_2.txt", never "a_1_2.txt".
            var noExt = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
            var ext = Path.GetExtension(path);
            for (var i = 1; File.Exists(path); i++)
                path = noExt + "_" + i + ext;
            return path;
        }

        /// <summary>
        /// Opens the file and tells the client; an upload is asked for its first chunk.
        /// </summary>
        public void AcceptIO(IO io)
        {
            // A transfer cancelled or failed while Pending is not reopened.
            if (IsFinished(io))
                return;
            try
            {
                io.Stream = io.Direction == IODirection.Download
                    ? File.OpenRead(io.PhysicalAddress)
                    : new FileStream(io.PhysicalAddress, FileMode.Create, FileAccess.Write);
                io.Position = 0;
                // The state is Started before ACCEPT is sent, so a START the client sends in reply
                // is not dropped by DoIO.
                io.State = IOState.Started;
            }
            catch (Exception exception)
            {
                FailIO(io, exception.Message);
                return;
            }
            SendIO(io, "ACCEPT");
            OnIOStateChanged(io);
            if (io.Direction == IODirection.Upload)
                SendIO(io, "NEXT", "0");
        }

        /// <summary>
        /// A finished transfer stays as it is. A request never accepted has no file of its own,
        /// so the file an upload would have replaced is kept.
        /// </summary>
        public void CancelIO(IO io)
        {
            if (IsFinished(io))
                return;
            io.Cancel();
            // A transfer that was never accepted has no stream to clean up.
            if (io.Stream != null)
                io.Cleanup();
            SendIO(io, "CANCELLED");
            OnIOStateChanged(io);
        }

        private void FailIO(IO io, string reason)
        {
            // Only the first failure is reported; a later error neither resends FAILED nor
            // overwrites FailReason.
            if (IsFinished(io))
                return;
            io.FailReason = reason;
            io.State = IOState.Failed;
            if (io.Stream != null)
                io.Cleanup();
            SendIO(io, "FAILED", reason);
            OnIOStateChanged(io);
        }

        /// <summary>
        /// Drops the finished transfers from the server's and the sessions' lists.
        /// </summary>
        public void CleanupIO()
        {
            var removed = new List<IO>();
            lock (IO.LockObject)
            {
                // The finished transfers are collected before IO.Cleanup so the progress panels
                // can be told which ones to drop. The panels are called outside the lock.
                for (var i = 0; i < IO.Count; i++)
                    if (IsFinished(IO[i]))
                        removed.Add(IO[i]);
                IO.Cleanup();
            }
            // Iterates a snapshot because sessions can be removed while this runs.
            foreach (var session in Sessions.ToList())
                session.IO.Cleanup();
            foreach (var progress in GetConnectedObjects<IIOProgress>())
                foreach (var io in removed)
                    progress.RemoveIO(io);
        }

        /// <summary>
        /// IO DATA,id,MORE|CLOSE,position,data URL: the chunk of a download at position.
        /// </summary>
        private void SendData(IO io, long position)
        {
            var buffer = new byte[io.BufferSize];
            // The position comes from the client, so a repeated NEXT rereads the same chunk.
            io.Stream.Position = position;
            var read = io.Stream.Read(buffer, 0, buffer.Length);
            io.Position = position + read;
            // CLOSE is sent once the chunk reaches the end. A 150000-byte file goes out at 0,
            // 65536 and 131072, and the last chunk of 18464 bytes carries CLOSE. An empty file
            // reads 0 bytes and closes on the first START.
            var close = io.Position >= io.Stream.Length;
            SendIO(io, "DATA", close ? "CLOSE" : "MORE", position.ToString(), "data:application/octet-stream;base64," + Convert.ToBase64String(buffer, 0, read));
            OnIOProgress(io);
            if (close)
                DoneIO(io);
        }

        /// <summary>
        /// Writes an upload's chunk at its position and asks for the next one until CLOSE.
        /// </summary>
        private void ReceiveData(IO io, IOCommand command)
        {
            // Each chunk is written at the position the client states, not appended.
            io.Stream.Position = command.Position;
            // A DATA with no payload is allowed, for instance the CLOSE of an empty file.
            if (command.Data != null)
                io.Stream.Write(command.Data, 0, command.Data.Length);
            // The next NEXT asks from where this write ended.
            io.Position = io.Stream.Position;
            OnIOProgress(io);
            if (command.Close)
                DoneIO(io);
            else
                SendIO(io, "NEXT", io.Position.ToString());
        }

        private void DoneIO(IO io)
        {
            io.State = IOState.Done;
            // The stream is disposed before any dialog, so an uploaded file is closed when the
            // user sees it.
            io.Stream.Dispose();
            OnIOStateChanged(io);
            // The Done dialog appears only when IOState is among the session's rights to confirm.
            if (ComparePermissions(ClientAccessPermissions.IOState, io.Session.PermissionsToConfirm))
                foreach (var done in GetConnectedObjects<IIODone>())
                    done.ShowDialog(io);
        }

        private void SendIO(IO io, string type, params string[] values)
        {
            // The reply has the form IO type,id,values...
            var command = new CommandBuilder("IO");
            command.Add(type);
            command.Add(io.Id);
            foreach (var value in values)
                command.Add(value);
            SendCommand(io.Session, command);
        }

        private void OnIOStateChanged(IO io)
        {
            IOStateChanged?.Invoke(this, new IOItemContext
            {
                Session = io.Session,
                IO = io,
                TotalBytes = io.FileMetaData.Size,
                CompletedBytes = io.Position,
                CompletedPercentage = io.CompletedPercentage,
                Percentage = io.CompletedPercentage
            });
            foreach (var progress in GetConnectedObjects<IIOProgress>())
                progress.UpdateIO(io);
        }

        private void OnIOProgress(IO io)
        {
            // The event carries the totals of all server transfers, while the panels below receive
            // this transfer's own numbers.
            IOProgress?.Invoke(this, new IOContext
            {
                Session = io.Session,
                TotalBytes = IO.TotalBytes,
                CompletedBytes = IO.CompletedBytes,
                Percentage = IO.CompletedPercentage
            });
            var context = new IOProgressContext
            {
                IO = io,
                TotalBytes = io.FileMetaData.Size,
                CompletedBytes = io.Position,
                CompletedPercentage = io.CompletedPercentage
            };
            foreach (var progress in GetConnectedObjects<IIOProgress>())
            {
                progress.UpdateIO(context);
                progress.UpdateIO(io.Session);
                progress.UpdateIO(io);
            }
            foreach (var users in GetConnectedObjects<IConnectedUsers>())
                users.UpdateUser(io.Session);
        }
    }
}
