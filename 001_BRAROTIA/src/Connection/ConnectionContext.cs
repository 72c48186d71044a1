using System;
using System.ComponentModel;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;
using System.Windows.Forms;
using BRAROTIA.Common;
using BRAROTIA.BraveNor;
using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// State for one TCP connection: its streams, read and write locks, compression settings,
    /// session data, ping timing and traffic counters.
    /// </summary>
    public sealed class ConnectionContext
    {
        private bool _connected;

        private Stream _contentStream = new StringStream();
        private CompressionMethods _writerCompression;
        private CompressionMethods _readerCompression;

        private WebSocketContent _webSocketContent = new WebSocketContent();
        private SessionCollection _session = new SessionCollection();
        private object _writeLock = new object();
        private object _readLock = new object();

        public ConnectionState State { get; set; }

        /// <summary>
        /// Connections can share one lock object through this setter. Swap it only while no thread
        /// holds it, because Monitor.Exit must get the same object that Monitor.Enter used.
        /// </summary>
        internal object ReadLock
        {
            get { return _readLock; }
            set { _readLock = value; }
        }

        internal object WriteLock
        {
            get { return _writeLock; }
            set { _writeLock = value; }
        }

        public Object Data { get; set; }

        /// <summary>
        /// For HTTP and WebSocket the value comes from the HTTP content rather than the field. A
        /// server socket reads what the request declared, and a client reads what the response
        /// declared. The setter only affects other protocols.
        /// </summary>
        public CompressionMethods ReaderCompression
        {
            get
            {
                if (Protocol == ConnectionProtocol.Http || Protocol == ConnectionProtocol.WebSocket)
                {
                    return IsServerSocket ? Request.ContentCompression : Response.ContentCompression;
                }
                else
                {
                    return _readerCompression;
                }
            }
            set { _readerCompression = value; }
        }

        /// <summary>
        /// This mirrors ReaderCompression. A server writes with the response's compression, and a
        /// client writes with the request's.
        /// </summary>
        public CompressionMethods WriterCompression
        {
            get
            {
                if (Protocol == ConnectionProtocol.Http || Protocol == ConnectionProtocol.WebSocket)
                {
                    return IsServerSocket ? Response.ContentCompression : Request.ContentCompression;
                }
                else
                {
                    return _writerCompression;
                }
            }
            set { _writerCompression = value; }
        }

        public SessionCollection Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public bool Authenticated { get; set; }


        internal WebSocketContent WebSocketContent
        {
            get { return _webSocketContent; }
            set { _webSocketContent = value; }
        }

        internal bool WebSocketHandShake { get; set; }

        public ConnectionProtocol Protocol { get; set; }

        internal Stream ContentStream
        {
            get { return _contentStream; }
            set { _contentStream = value; }
        }

        /// <summary>
        /// This is true only while the flag is set and the TcpClient still reports connected. The
        /// getter needs TcpClient to be non-null.
        /// </summary>
        public bool Connected
        {
            get { return _connected && TcpClient.Connected; }
            set { _connected = value; }
        }

        public bool LiveConnection { get; set; }

        public Stream Stream { get; set; }
        public NetworkStream NetworkStream { get; set; }

        public SslStream SslStream { get; set; }

        public Stream WriterStream { get; set; }
        public Stream ReaderStream { get; set; }

        public System.Net.Sockets.TcpClient TcpClient { get; set; }
        public BackgroundWorker Worker { get; set; }
        public HttpContent Request { get; set; }

        public HttpContent Response { get; set; }

        internal bool IsServerSocket { get; set; }

        public bool DataToWriteExists { get; set; }

        public bool TryDisconnect { get; set; }

        public SslProtocols SslProtocol { get; set; }

        public string Host { get; set; }
        public ConnectionProtocol UnderlyingProtocol { get; set; }

        public ushort Port { get; set; }



        /// <summary>
        /// The socket is closed before the flags change. TcpClient must already be set.
        /// </summary>
        public void Disconnect()
        {
            TcpClient.Close();
            Connected = false;
            TryDisconnect = true;
        }


        internal DateTime LastPingSent { get; set; }

        internal DateTime? NextPingSent { get; set; }

        private bool _sessionClosed;

        public bool SessionClosed
        {
            get { return _sessionClosed; }
            // Setting this also sets TryDisconnect to the same value. Closing a session therefore
            // requests a disconnect, and clearing it withdraws the request.
            set
            {
                TryDisconnect = value;
                _sessionClosed = value;
            }
        }

        /// <summary>
        /// Any disconnect that CloseSession did not precede counts as unexpected.
        /// </summary>
        public bool UnexpectedDisconnect
        {
            get { return !SessionClosed; }
        }

        public Exception Exception { get; set; }

        public DateTime? CurrentPingTime { get; set; }

        public void CloseSession()
        {
            SessionClosed = true;
        }

        /// <summary>
        /// The shared counter goes up before the thread blocks, so it counts waiting threads as
        /// well as holders. Each call must be paired with UnLockWrite on the same thread.
        /// </summary>
        public void LockWrite()
        {
            LockNumber.WriteLockCount++;

            Monitor.Enter(WriteLock);
        }

        /// <summary>
        /// If the calling thread does not hold the lock, Monitor.Exit throws before the counter is
        /// decremented.
        /// </summary>
        public void UnLockWrite()
        {
            Monitor.Exit(WriteLock);
            LockNumber.WriteLockCount--;

        }

        /// <summary>
        /// Pair each call with UnLockRead on the same thread; the Monitor lock is reentrant.
        /// </summary>
        public void LockRead()
        {
            Monitor.Enter(ReadLock);
        }

        public void UnLockRead()
        {
            Monitor.Exit(ReadLock);
        }

        #region TrafficBytes

        public long SentBytes { get; set; }
        public long ReceivedBytes { get; set; }

        internal long LastSentBytes { get; set; }
        internal long LastReceivedBytes { get; set; }

        public double Ping { get; set; }

        public long AverageSentBytes { get; set; }

        public long AverageReceivedBytes { get; set; }

        internal DateTime StartSend { get; set; }

        internal DateTime StartReceive { get; set; }

        public double LastWriteDuration { get; set; }

        public double LastReadDuration { get; set; }

        #endregion
    }
}
