/*
 * Runs client and server TCP connections, each tracked by a ConnectionContext, that speak raw
 * sockets, HTTP, or WebSocket after an HTTP upgrade. ConnectTo turns a URL into a context, and
 * StartConnection hands it to a BackgroundWorker that opens the TcpClient, queues a WebSocket
 * upgrade request when needed, and enters StartStream. StartStream wraps the socket in TLS when
 * configured, then alternates InternalWrite and InternalRead until a disconnect is requested, the
 * socket drops, or a context that is not live finishes one pass. Callers queue outgoing bytes with
 * DoRequest, which appends to the context's WriterStream under WriteLock and sets
 * DataToWriteExists; the next write pass sends and clears them. Reads parse HTTP messages, detect
 * a validated WebSocket handshake and switch the context's protocol, then dispatch decoded frames,
 * raising events at each stage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using BRAROTIA.Common;

namespace BRAROTIA.Connection
{
    #region Base

    /// <summary>
    /// Holds the settings every context shares (timeouts, buffer size, TLS, compression, trust
    /// list) and the Active, Open and Close lifecycle, which honours ISupportInitialize;
    /// per-connection state lives in each ConnectionContext in Connections. Subclasses override
    /// Connect and Disconnect to change how the component starts and stops.
    /// </summary>
    [DesignTimeVisible(false)]
    public abstract class ConnectionBase : MWMBase, ISupportInitialize, IDisposable
    {
        #region Fields

        private bool _liveConnection;
        /// <summary>
        /// Component-wide stop flag set by Disconnect and checked on every StartStream loop pass,
        /// so raising it ends the loop of every context, not just one.
        /// </summary>
        private bool _tryDisconnect;

        private string _sslCertificate;

        /// <summary>
        /// Changed only by Open and Close; the Active setter goes through them instead of writing
        /// this field.
        /// </summary>
        private bool _active;
        /// <summary>
        /// ConnectTo appends every context it creates here; no code in this class removes entries.
        /// </summary>
        private List<ConnectionContext> _connections = new List<ConnectionContext>();
        /// <summary>
        /// Milliseconds. Used as the socket receive and send timeout and as the cap on the HTTP
        /// wait in ReadStream, which polls every 100 ms, so the default 5000 allows up to 50 polls.
        /// </summary>
        private int _timeOut = 5000;
        /// <summary>
        /// Used both for the socket buffer sizes and for the chunk arrays in ReadStream and
        /// WriteStream.
        /// </summary>
        private int _bufferSize = 8192;

        #endregion Fields

        #region Constructors

        protected ConnectionBase()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Flags copied into each HTTP or WebSocket request's AcceptCompressionMethods by
        /// ConnectTo; contexts created earlier keep the value they were given.
        /// </summary>
        public CompressionMethods Compressions { get; set; } = CompressionMethods.GZip | CompressionMethods.Deflate;

        #endregion Properties

        #region Properties

        /// <summary>
        /// Read and written under LockObject because background workers read it while other threads
        /// set it through Disconnect.
        /// </summary>
        protected virtual bool TryDisconnect
        {
            get { lock (LockObject) return _tryDisconnect; }
            set { lock (LockObject) _tryDisconnect = value; }
        }

        /// <summary>
        /// Maps a value to true. AddToTrustedList and RemoveFromTrustedList maintain it, and
        /// AcceptAConnection reads it.
        /// </summary>
        protected virtual Dictionary<string, bool> TrustedList { get; set; } = new Dictionary<string, bool>();

        /// <summary>
        /// When false, AcceptAConnection accepts every value whatever TrustedList holds.
        /// </summary>
        public bool AcceptedTrustedOnly { get; set; }

        public bool DenyUnTrustedList { get; set; } = true;

        /// <summary>
        /// Guards only TryDisconnect and LiveConnection here; the context streams use the context's
        /// own ReadLock and WriteLock.
        /// </summary>
        protected object LockObject { get; set; } = new object();
        public ConnectionProtocol ConnectionProtocol { get; set; }

        public bool LiveConnection
        {
            get { lock (LockObject) return _liveConnection; }
            set { lock (LockObject) _liveConnection = value; }
        }

        /// <summary>
        /// With Deflate, the client handshake offers permessage-deflate with no context takeover in
        /// either direction. Frames are only compressed once the server's reply accepts it.
        /// </summary>
        public WebSocketCompression WebSocketCompression { get; set; } =
            WebSocketCompression.Deflate;

        /// <summary>
        /// None means a plain TCP stream. Any other value makes StartStream call StartSsl, where it
        /// is passed to AuthenticateAsServer and copied onto the context.
        /// </summary>
        public SslProtocols SslProtocol { get; set; } = SslProtocols.None;

        public virtual string SslCertificate
        {
            get { return _sslCertificate; }
            set { _sslCertificate = value; }
        }


        /// <summary>
        /// Connect sets this to true, and Disconnect returns its negation.
        /// </summary>
        public virtual bool Connected { get; set; }

        public int BufferSize
        {
            get { return _bufferSize; }
            set { _bufferSize = value; }
        }

        /// <summary>
        /// Between BeginInit and EndInit the value is only remembered in InitActive. Otherwise only
        /// a real transition calls Close or Open, so setting the current value again does nothing.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                if (Initializing)
                {
                    InitActive = value;
                    return;
                }

                if (_active && !value)
                    Close();

                if (!_active && value)
                    Open();
            }
        }

        /// <summary>
        /// Close sets this and nothing in this class clears it.
        /// </summary>
        public bool Closing { get; set; }

        /// <summary>
        /// Presented by StartSsl when a server-side context authenticates.
        /// </summary>
        protected X509Certificate ServerCertificate { get; set; }

        public virtual string SslCertificatePassword { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual List<ConnectionContext> Connections
        {
            get { return _connections; }
            set { _connections = value; }
        }

        /// <summary>
        /// Set by BeginInit and cleared by EndInit; while set, the Active setter defers to
        /// InitActive.
        /// </summary>
        public bool Initializing { get; set; }

        protected bool InitActive { get; set; }

        #endregion Properties

        #region Destructors

        /// <summary>
        /// Passes false so a finalizer run never calls Close; only an explicit Dispose closes the
        /// component.
        /// </summary>
        ~ConnectionBase()
        {
            Dispose(false);
        }

        #endregion Destructors

        #region Events

        /// <summary>
        /// Raised around each batch of WebSocket frames handled in one read pass, and only when the
        /// batch is non-empty.
        /// </summary>
        public event ConnectionEvents WebSocketFramesStart;
        public event ConnectionEvents WebSocketFramesEnd;

        /// <summary>
        /// Raised on every write pass while the stream is writable and before queued data is
        /// checked, so a handler that calls DoRequest gets its data sent in that same pass.
        /// </summary>
        public event ConnectionEvents WriteCompleted;
        public event ConnectionEvents BeforeRead;
        /// <summary>
        /// Handlers get the stream by reference; a replacement stream set in ReadStream receives
        /// the rest of that read.
        /// </summary>
        public event ConnectionStreamEvents Reading;
        public event ConnectionStreamEvents Writing;
        public event ConnectionEvents AfterRead;
        public event ConnectionEvents BeforeWrite;
        public event ConnectionEvents AfterWrite;
        public event ConnectionEvents Before;
        public event ConnectionEvents BeforeConnect;
        public event ConnectionEvents AfterConnect;
        /// <summary>
        /// Raised once a context's protocol switches from HTTP to WebSocket after a validated
        /// handshake.
        /// </summary>
        public event ConnectionEvents ConnectionTypeChanged;
        public event ConnectionEvents BeforeDisconnect;
        public event ConnectionEvents AfterDisconnect;
        public event ConnectionEvents RequestForStreams;

        public event ConnectionEvents ConnectionError;
        /// <summary>
        /// Raised once per ReadStream call, when the HTTP header is complete and the body starts.
        /// </summary>
        public event ConnectionStreamEvents AfterReadHttpHeader;

        #endregion Events

        #region Properties

        public int TimeOut
        {
            get { return _timeOut; }
            set { _timeOut = value; }
        }

        #endregion Properties

        #region Funtions

        /// <summary>
        /// Disposing explicitly closes the component first; the finalizer path skips Close and only
        /// runs the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a context from a URL, adds it to Connections, and by default starts it on a
        /// background worker. A WebSocket URL starts with Protocol set to Http and
        /// UnderlyingProtocol set to WebSocket, so the first exchange is the HTTP upgrade;
        /// ReadStream switches Protocol once the reply validates. A Socket URL only gets host, port
        /// and fresh streams. Any other protocol throws ArgumentOutOfRangeException.
        /// </summary>
        public ConnectionContext ConnectTo(string url, bool startConnection = true)
        {
            var connectionContext = new ConnectionContext();
            Connections.Add(connectionContext);

            var parsedUrl = new Url();
            parsedUrl.Address = url;

            connectionContext.Host = parsedUrl.Domain;
            connectionContext.Port = parsedUrl.Port;
            connectionContext.ReaderStream = new StringStream();
            connectionContext.WriterStream = new StringStream();

            switch (parsedUrl.ConnectionProtocol)
            {
                case ConnectionProtocol.Http:
                    connectionContext.Protocol = ConnectionProtocol.Http;
                    connectionContext.Response = new HttpContent { IsResponse = true };
                    connectionContext.Request = new HttpContent();
                    connectionContext.Request.Url = url;
                    connectionContext.Request.AcceptCompressionMethods = Compressions;
                    connectionContext.Request.Path = parsedUrl.ServerPath;
                    connectionContext.Request.Host = parsedUrl.Domain;
                    // A URL with no explicit port parses to 0 and gets port 80; for example port
                    // 8080 stays 8080.
                    connectionContext.Port = (ushort)(parsedUrl.Port != 0 ? parsedUrl.Port : 80);
                    break;
                case ConnectionProtocol.WebSocket:
                    connectionContext.Response = new HttpContent();
                    connectionContext.Response.IsResponse = true;
                    connectionContext.Request = new HttpContent { AcceptCompressionMethods = Compressions };
                    connectionContext.Request.Url = url;
                    connectionContext.Protocol = ConnectionProtocol.Http;
                    connectionContext.UnderlyingProtocol = ConnectionProtocol.WebSocket;
                    connectionContext.Port = (ushort)(parsedUrl.Port != 0 ? parsedUrl.Port : 80);
                    break;
                case ConnectionProtocol.Socket:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // With startConnection false, the caller can adjust the context's request or streams
            // before calling StartConnection.
            if (startConnection)
                StartConnection(connectionContext);

            return connectionContext;
        }

        /// <summary>
        /// Returns at once; connecting and all traffic run on the new worker, and progress is
        /// reported only through events.
        /// </summary>
        public ConnectionContext StartConnection(ConnectionContext connectionContext)
        {
            connectionContext.Worker = new BackgroundWorker();
            connectionContext.Worker.DoWork += StartClientConnection;
            connectionContext.Worker.RunWorkerAsync(connectionContext);
            return connectionContext;
        }

        /// <summary>
        /// Runs on the worker thread for the whole life of the connection, because StartStream
        /// loops until disconnect. A failed connect stores the exception and raises only
        /// AfterDisconnect, not ConnectionError.
        /// </summary>
        protected virtual void StartClientConnection(object sender, DoWorkEventArgs e)
        {
            var connectionContext = (ConnectionContext)e.Argument;
            try
            {
                OnBeforeConnect(connectionContext);
                // This TcpClient constructor connects synchronously, so a refused or unresolvable
                // host throws here.
                connectionContext.TcpClient = new System.Net.Sockets.TcpClient(connectionContext.Host, connectionContext.Port);
            }
            catch (Exception exception)
            {
                connectionContext.Exception = exception;
                OnAfterDisconnect(connectionContext);
                return;
            }

            if (connectionContext.UnderlyingProtocol == ConnectionProtocol.WebSocket)
                WebSocketClientHandShake(connectionContext);

            StartStream(connectionContext);
        }

        /// <summary>
        /// Prepares the upgrade request on the context's Request. It stores the key in Session
        /// under WEBSOCKETKEY so CheckForWebSocketHandShake can verify the server's accept value.
        /// Setting DataToWriteExists makes the first InternalWrite render and send the request;
        /// because Protocol is still Http, it goes out as an HTTP header with an empty body.
        /// </summary>
        private void WebSocketClientHandShake(ConnectionContext connectionContext)
        {
            var random = new Random(10000);
            // Four numbers, each followed by a dash; the same string is hashed during
            // verification.
            var key = random.Next() + "-" + random.Next() + "-" + random.Next() + "-" + random.Next() + "-";
            connectionContext.Session["WEBSOCKETKEY"] = key;

            connectionContext.Request.ConnectionString = "upgrade";
            connectionContext.Request.Headers.Add("Upgrade").Value = "websocket";
            connectionContext.Request.Headers.Add("Sec-WebSocket-Key").Value = key;
            connectionContext.Request.Headers.Add("Origin").Value = connectionContext.Request.Url;
            connectionContext.Request.Headers.Add("Connection").Value = "upgrade";

            // Fresh streams drop anything queued or read before the handshake.
            connectionContext.ReaderStream = new StringStream();
            connectionContext.WriterStream = new StringStream();

            if (WebSocketCompression == WebSocketCompression.Deflate)
            {
                var extensions = new StringBuilder();
                extensions.Append("permessage-deflate");
                extensions.Append("; client_no_context_takeover");
                extensions.Append("; server_no_context_takeover");
                connectionContext.Request.Headers.Add("Sec-WebSocket-Extensions").Value = extensions.ToString();
            }

            // WriterStream is empty at this point; the flag alone makes InternalWrite send the
            // rendered request header.
            connectionContext.DataToWriteExists = true;
        }

        /// <summary>
        /// Returns false unless this is a client context still on HTTP with WebSocket underneath,
        /// and the response has Connection containing upgrade, Upgrade equal to websocket (both
        /// case-insensitive), and Sec-WebSocket-Accept equal to the Base64 of the SHA-1 of the
        /// stored key plus the fixed WebSocket GUID. The chained || stops at the first failed test,
        /// so each header is indexed only after ContainsKey has confirmed it. On success it applies
        /// the agreed extensions and marks the context live.
        /// </summary>
        protected virtual bool CheckForWebSocketHandShake(ConnectionContext connectionContext)
        {
            if (connectionContext.IsServerSocket ||
                connectionContext.Protocol != ConnectionProtocol.Http ||
                connectionContext.UnderlyingProtocol != ConnectionProtocol.WebSocket ||
                !connectionContext.Response.Headers.ContainsKey("Connection") ||
                !connectionContext.Response.Headers["Connection"].Value.ToUpper().Contains("UPGRADE") ||
                !connectionContext.Response.Headers.ContainsKey("Upgrade") ||
                connectionContext.Response.Headers["Upgrade"].Value.ToUpper() != "WEBSOCKET" ||
                !connectionContext.Response.Headers.ContainsKey("Sec-WebSocket-Accept") ||
                connectionContext.Response.Headers["Sec-WebSocket-Accept"].Value !=
                StringUtility.Base64Encode(StringUtility.Sha1(
                    (string)connectionContext.Session["WEBSOCKETKEY"] + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")))
                return false;

            // For example, "permessage-deflate; client_max_window_bits=10" splits on ';' then '='
            // with names trimmed, giving PerMessageDeflate and ClientMaxWindowBits flags and a
            // window of 10.
            if (connectionContext.Response.Headers.ContainsKey("Sec-WebSocket-Extensions"))
            {
                var extensions = connectionContext.Response.Headers["Sec-WebSocket-Extensions"].Value.Split(';');
                // Reset before ORing, so only extensions named in this response count.
                connectionContext.WebSocketContent.ClientExtensions = WebSocketExtensions.None;

                foreach (var extension in extensions)
                {
                    var parts = extension.Split('=');

                    if (parts[0].Trim() == "permessage-deflate")
                        connectionContext.WebSocketContent.ClientExtensions |= WebSocketExtensions.PerMessageDeflate;

                    if (parts[0].Trim() == "client_max_window_bits")
                    {
                        connectionContext.WebSocketContent.ClientExtensions |= WebSocketExtensions.ClientMaxWindowBits;
                        if (parts.Length == 2)
                            connectionContext.WebSocketContent.ClientMaxWindowBits = Convert.ToInt16(parts[1]);
                    }

                    if (parts[0].Trim() == "client_no_context_takeover")
                        connectionContext.WebSocketContent.ClientExtensions |= WebSocketExtensions.ClientMaxWindowBits;

                    if (parts[0].Trim() == "server_no_context_takeover")
                        connectionContext.WebSocketContent.ClientExtensions |= WebSocketExtensions.ServerNoContextTakeover;
                }
            }

            // Frames use deflate only when the server accepted permessage-deflate; otherwise
            // Compression keeps its current value.
            if (connectionContext.WebSocketContent.ClientExtensions != WebSocketExtensions.None &&
                (connectionContext.WebSocketContent.ClientExtensions & WebSocketExtensions.PerMessageDeflate) != 0)
                connectionContext.WebSocketContent.Compression = WebSocketCompression.Deflate;

            // LiveConnection keeps the StartStream loop running after this exchange; without it
            // the context would stop after one pass.
            connectionContext.WebSocketHandShake = true;
            connectionContext.LiveConnection = true;
            return true;
        }

        #region Send Pinds To The Client To Check If There Is A Connectionization

        /// <summary>
        /// Called on every write pass. The first call only schedules a ping for 20 s later. After
        /// that, a ping is queued only on a WebSocket context with no ping outstanding and once
        /// NextPingSent has passed. The byte counters are snapshotted so PongReceived can work out
        /// rates.
        /// </summary>
        public void SendPing(ConnectionContext connectionContext)
        {
            if (!connectionContext.NextPingSent.HasValue)
            {
                connectionContext.NextPingSent = DateTime.Now.AddSeconds(20d);
                return;
            }

            if (connectionContext.Protocol != ConnectionProtocol.WebSocket ||
                connectionContext.CurrentPingTime.HasValue ||
                !(DateTime.Now > connectionContext.NextPingSent))
                return;

            connectionContext.NextPingSent = DateTime.Now.AddSeconds(20d);
            connectionContext.CurrentPingTime = DateTime.Now;
            connectionContext.LastSentBytes = connectionContext.SentBytes;
            connectionContext.LastReceivedBytes = connectionContext.ReceivedBytes;

            // DoRequest copies the framed bytes into WriterStream, so the temporary stream can be
            // disposed at once. InternalWrite already holds WriteLock here; DoRequest's lock on
            // the same object still succeeds because Monitor locks are re-entrant on one thread.
            using (var pingStream = new StringStream())
            {
                pingStream.StringData = "PING";
                DoRequest(pingStream, null, connectionContext, WebSocketOpcodes.Ping, false);
            }
        }

        /// <summary>
        /// Round trip in ms and bytes per second since the ping. For example, 5000 bytes sent over
        /// 250 ms gives 5000 / 250 * 1000 = 20000 bytes/s. CurrentPingTime is cleared in every
        /// case, so the next ping can go out even after an unexpected pong.
        /// </summary>
        public void PongReceived(ConnectionContext connectionContext)
        {
            if (connectionContext.Protocol == ConnectionProtocol.WebSocket && connectionContext.CurrentPingTime.HasValue)
            {
                var elapsed = DateTime.Now - connectionContext.CurrentPingTime.Value;
                connectionContext.Ping = elapsed.TotalMilliseconds;
                connectionContext.AverageSentBytes =
                    (long)((connectionContext.SentBytes - connectionContext.LastSentBytes) / elapsed.TotalMilliseconds * 1000d);
                connectionContext.AverageReceivedBytes =
                    (long)((connectionContext.ReceivedBytes - connectionContext.LastReceivedBytes) / elapsed.TotalMilliseconds * 1000d);
            }

            connectionContext.CurrentPingTime = null;
        }

        #endregion

        /// <summary>
        /// Does nothing for a context already marked Connected. Otherwise it waits for the socket
        /// to report connected, raises RequestForStreams, and runs StartTransfer on a new worker.
        /// </summary>
        protected virtual void StartStreamThread(ConnectionContext connectionContext)
        {
            if (connectionContext.Connected)
                return;

            while (!connectionContext.TcpClient.Connected)
            {
            }

            OnRequestForStreams(connectionContext);
            connectionContext.Worker = new BackgroundWorker();
            connectionContext.Worker.DoWork += StartTransfer;
            connectionContext.Worker.RunWorkerAsync(connectionContext);
        }

        /// <summary>
        /// Catches anything that escapes StartStream, such as socket setup that fails before its
        /// own try block. Unlike StartStream's handler, it raises AfterDisconnect before
        /// ConnectionError.
        /// </summary>
        protected virtual void StartTransfer(object sender, DoWorkEventArgs e)
        {
            var connectionContext = (ConnectionContext)e.Argument;
            try
            {
                StartStream(connectionContext);
            }
            catch (Exception exception)
            {
                connectionContext.Exception = exception;
                connectionContext.Connected = false;
                OnAfterDisconnect(connectionContext);
                OnConnectionError(connectionContext);
            }
        }

        /// <summary>
        /// The server side reads first and then answers; the client side sends its queued data and
        /// then reads the reply. The finally always flushes any pending data if still connected,
        /// closes the socket, clears Connected and raises AfterDisconnect, whether the loop ended
        /// normally or by an error.
        /// </summary>
        protected internal virtual void StartStream(ConnectionContext connectionContext)
        {
            // These timeouts apply to the HTTP phase; ReadStream sets them to 0 when the context
            // upgrades to WebSocket.
            connectionContext.TcpClient.ReceiveTimeout = TimeOut;
            connectionContext.TcpClient.SendTimeout = TimeOut;
            connectionContext.TcpClient.NoDelay = true;
            connectionContext.TcpClient.ReceiveBufferSize = BufferSize;
            connectionContext.TcpClient.SendBufferSize = BufferSize;

            try
            {
                // SslProtocols.None means a plain TCP stream; any other value wraps the socket in
                // TLS. A failed handshake ends like any other error: the socket is closed and
                // ConnectionError and AfterDisconnect are raised.
                if (SslProtocol == SslProtocols.None)
                {
                    connectionContext.Stream = connectionContext.TcpClient.GetStream();
                    // The cast holds because TcpClient.GetStream returns a NetworkStream. It is
                    // kept separately because ReadStream polls its DataAvailable even when Stream
                    // is a TLS stream.
                    connectionContext.NetworkStream = (NetworkStream)connectionContext.Stream;
                }
                else
                {
                    StartSsl(connectionContext);
                }

                connectionContext.Connected = true;

                while (!connectionContext.TryDisconnect && connectionContext.TcpClient.Connected && !TryDisconnect)
                {
                    if (connectionContext.IsServerSocket)
                    {
                        InternalRead(connectionContext);
                        InternalWrite(connectionContext);
                    }
                    else
                    {
                        InternalWrite(connectionContext);
                        InternalRead(connectionContext);
                    }

                    // A context that is not live, such as a plain HTTP exchange, stops after one
                    // write and read pass. CheckForWebSocketHandShake sets this for upgraded
                    // contexts.
                    if (!connectionContext.LiveConnection)
                        break;
                }
            }
            catch (Exception exception)
            {
                // Clearing Connected here makes the finally skip its last write attempt after an
                // error.
                connectionContext.Exception = exception;
                OnConnectionError(connectionContext);
                connectionContext.Connected = false;
            }
            finally
            {
                // Data queued just before a requested disconnect (CLOSESESSION) still goes out.
                if (connectionContext.DataToWriteExists && connectionContext.Connected)
                {
                    try
                    {
                        InternalWrite(connectionContext);
                    }
                    catch (Exception)
                    {
                    }
                }

                connectionContext.TcpClient.Close();
                connectionContext.Connected = false;
                OnAfterDisconnect(connectionContext);
            }
        }

        /// <summary>
        /// Sleeps 10 ms to pace the loop, then reads under ReadLock. WebSocket bytes go to
        /// ContentStream as raw frames, and everything else goes to ReaderStream. The finally means
        /// whatever was read is still processed, with events raised, even when ReadStream throws,
        /// for example on a receive timeout; the exception then reaches StartStream.
        /// </summary>
        private void InternalRead(ConnectionContext connectionContext)
        {
            Thread.Sleep(10);
            lock (connectionContext.ReadLock)
            {
                connectionContext.State = ConnectionState.Reading;
                if (connectionContext.Stream.CanRead)
                {
                    try
                    {
                        OnBeforeRead(connectionContext);
                        if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
                            ReadStream(connectionContext.Stream, connectionContext.ContentStream, connectionContext);
                        else
                            ReadStream(connectionContext.Stream, connectionContext.ReaderStream, connectionContext);
                    }
                    finally
                    {
                        if (connectionContext.Protocol == ConnectionProtocol.Http)
                        {
                            var content = connectionContext.IsServerSocket ? connectionContext.Request : connectionContext.Response;
                            if (content.ContentCompression != CompressionMethods.None)
                            {
                                using (var decompressed = new StringStream())
                                {
                                    // Decompresses into a temporary stream, empties ReaderStream,
                                    // and copies the result back, so the same ReaderStream object
                                    // ends up holding the plain body that is assigned to Body.
                                    StreamUtility.Decompress(connectionContext.ReaderStream, decompressed, connectionContext.ReaderCompression);
                                    connectionContext.ReaderStream.SetLength(0L);
                                    decompressed.Position = 0L;
                                    decompressed.CopyTo(connectionContext.ReaderStream);
                                }
                            }

                            content.Body = connectionContext.ReaderStream;
                            OnAfterRead(connectionContext);
                        }

                        // AddValue parses frames out of ContentStream. Each completed frame is
                        // dispatched; unfinished frames are skipped, so a frame split across reads
                        // is handled on a later pass. Text and Binary frames replace
                        // ReaderStream's content and raise AfterRead once per message. Close
                        // disconnects the context, Ping is echoed back as a Pong, Pong feeds
                        // PongReceived, and continuation or reserved opcodes are ignored.
                        if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
                        {
                            connectionContext.WebSocketContent.AddValue(connectionContext.ContentStream);
                            if (connectionContext.WebSocketContent.Frames.Count > 0)
                                OnWebSocketFramesStart(connectionContext);

                            try
                            {
                                foreach (WebSocketFrame frame in connectionContext.WebSocketContent.Frames)
                                {
                                    if (!frame.Done)
                                        continue;

                                    // Executed is set before the handler runs, so it is already
                                    // set if the handler throws.
                                    frame.Executed = true;
                                    switch (frame.Opcode)
                                    {
                                        case WebSocketOpcodes.Continuation:
                                        case WebSocketOpcodes.Rsv3:
                                        case WebSocketOpcodes.Rsv4:
                                        case WebSocketOpcodes.Rsv5:
                                        case WebSocketOpcodes.Rsv6:
                                        case WebSocketOpcodes.Rsv7:
                                        case WebSocketOpcodes.ControlRsvb:
                                        case WebSocketOpcodes.ControlRsvc:
                                        case WebSocketOpcodes.ControlRsvd:
                                        case WebSocketOpcodes.ControlRsve:
                                        case WebSocketOpcodes.ControlRsvf:
                                            break;
                                        case WebSocketOpcodes.Text:
                                        case WebSocketOpcodes.Binary:
                                            connectionContext.ReaderStream.SetLength(0L);
                                            frame.Stream.Position = 0L;
                                            frame.Stream.CopyTo(connectionContext.ReaderStream);
                                            OnAfterRead(connectionContext);
                                            break;
                                        case WebSocketOpcodes.Close:
                                            connectionContext.SessionClosed = true;
                                            connectionContext.Disconnect();
                                            break;
                                        case WebSocketOpcodes.Ping:
                                            // The ping's own payload is echoed. DoRequest takes
                                            // WriteLock, which is separate from the ReadLock held
                                            // here, so it waits only while a write pass runs.
                                            DoRequest(frame.Stream, null, connectionContext, WebSocketOpcodes.Pong, false);
                                            break;
                                        case WebSocketOpcodes.Pong:
                                            PongReceived(connectionContext);
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                            }
                            finally
                            {
                                if (connectionContext.WebSocketContent.Frames.Count > 0)
                                    OnWebSocketFramesEnd(connectionContext);
                            }

                            // Runs after every batch, including batches that produced no events.
                            connectionContext.WebSocketContent.Frames.Cleanup();
                        }

                        if (connectionContext.Protocol == ConnectionProtocol.Socket)
                            OnAfterRead(connectionContext);
                    }
                }
            }

            connectionContext.State = ConnectionState.Unspecified;
        }

        /// <summary>
        /// Under WriteLock: it checks the ping schedule, raises WriteCompleted, then sends queued
        /// data if any. HTTP sends the rendered header of Response on the server side or Request on
        /// the client side, then the body, compressed when WriterCompression is set. Other
        /// protocols write WriterStream unchanged. The finally clears DataToWriteExists even if
        /// writing throws, while WriterStream is only emptied after a successful write.
        /// </summary>
        private void InternalWrite(ConnectionContext connectionContext)
        {
            Thread.Sleep(10);
            lock (connectionContext.WriteLock)
            {
                connectionContext.State = ConnectionState.Writing;
                if (connectionContext.Stream.CanWrite)
                {
                    connectionContext.StartSend = DateTime.Now;
                    SendPing(connectionContext);

                    if (connectionContext.Stream.CanWrite)
                        OnWriteCompleted(connectionContext);

                    if (connectionContext.DataToWriteExists)
                    {
                        try
                        {
                            OnBeforeWrite(connectionContext);
                            if (connectionContext.Protocol == ConnectionProtocol.Http)
                            {
                                Stream body = connectionContext.WriterStream;
                                if (connectionContext.WriterCompression != CompressionMethods.None)
                                {
                                    body = new StringStream();
                                    StreamUtility.Compress(connectionContext.WriterStream, body, connectionContext.WriterCompression);
                                    // The header must carry the compressed size; for example,
                                    // 10000 bytes compressed to 2300 gives a ContentLength of
                                    // 2300.
                                    if (connectionContext.IsServerSocket)
                                        connectionContext.Response.ContentLength = body.Length;
                                    else
                                        connectionContext.Request.ContentLength = body.Length;
                                }

                                var header = new StringStream();
                                try
                                {
                                    if (connectionContext.IsServerSocket)
                                        connectionContext.Response.RenderToStream(header, null, true);
                                    else
                                        connectionContext.Request.RenderToStream(header, null, true);

                                    WriteStream(connectionContext.Stream, header, connectionContext);
                                }
                                finally
                                {
                                    connectionContext.Response.Reset();
                                }

                                // WriteStream rewinds each source to 0 first, so the header and
                                // the body are both sent from their starts.
                                WriteStream(connectionContext.Stream, body, connectionContext);
                            }
                            else
                            {
                                WriteStream(connectionContext.Stream, connectionContext.WriterStream, connectionContext);
                            }

                            connectionContext.DataToWriteExists = false;
                            OnAfterWrite(connectionContext);
                            connectionContext.WriterStream.SetLength(0L);
                        }
                        finally
                        {
                            connectionContext.DataToWriteExists = false;
                        }
                    }
                }

                // Measures from StartSend, which is only refreshed when the stream is writable.
                connectionContext.LastWriteDuration = (DateTime.Now - connectionContext.StartSend).TotalMilliseconds;
                connectionContext.State = ConnectionState.Unspecified;
            }
        }

        /// <summary>
        /// Rewinds the source and copies it in BufferSize chunks until Read returns 0, adding each
        /// count to SentBytes. For example, 20000 bytes with 8192-byte chunks writes 8192, 8192 and
        /// 3616 bytes, then a zero-length write ends the loop. It flushes once at the end and then
        /// raises Writing.
        /// </summary>
        protected virtual void WriteStream(Stream networkStream, Stream writeStream, ConnectionContext connectionContext)
        {
            var buffer = new byte[BufferSize];
            var bytesRead = 1;
            writeStream.Position = 0L;
            while (bytesRead != 0)
            {
                bytesRead = writeStream.Read(buffer, 0, BufferSize);
                networkStream.Write(buffer, 0, bytesRead);
                connectionContext.SentBytes += bytesRead;
            }

            networkStream.Flush();
            OnWriting(connectionContext, ref writeStream);
        }

        /// <summary>
        /// Resets the HttpContent being received: Request on a server, Response on a client. HTTP
        /// first waits up to TimeOut for data, then reads until a read returns 0 or the body
        /// reaches ContentLength. Other protocols read only while DataAvailable is true, so an idle
        /// socket is never blocked on. For example, with no pending bytes, bytesRead becomes 0 and
        /// the loop never runs.
        /// </summary>
        protected virtual void ReadStream(Stream networkStream, Stream readStream, ConnectionContext connectionContext)
        {
            var buffer = new byte[BufferSize];
            var headerRead = false;

            if (connectionContext.Protocol == ConnectionProtocol.Http && connectionContext.IsServerSocket)
                connectionContext.Request.Reset();

            if (connectionContext.Protocol == ConnectionProtocol.Http && !connectionContext.IsServerSocket)
                connectionContext.Response.Reset();

            var bytesRead = 1;
            // The protocol test makes this wait apply to HTTP only; non-HTTP contexts skip it
            // immediately.
            for (var waited = 0;
                 waited < TimeOut && connectionContext.Protocol == ConnectionProtocol.Http && !connectionContext.NetworkStream.DataAvailable;
                 waited += 100)
                Thread.Sleep(100);

            if (connectionContext.Protocol != ConnectionProtocol.Http)
                bytesRead = connectionContext.NetworkStream.DataAvailable ? 1 : 0;

            while (bytesRead != 0)
            {
                bytesRead = connectionContext.Stream.Read(buffer, 0, BufferSize);
                readStream.Write(buffer, 0, bytesRead);
                connectionContext.ReceivedBytes += bytesRead;

                // For non-HTTP contexts the real byte count is replaced by whether more data is
                // pending, which decides whether to read again.
                if (connectionContext.Protocol != ConnectionProtocol.Http)
                    bytesRead = connectionContext.NetworkStream.DataAvailable ? 1 : 0;

                if (connectionContext.Protocol == ConnectionProtocol.Http)
                {
                    var content = connectionContext.IsServerSocket ? connectionContext.Request : connectionContext.Response;
                    // The parser sees the whole accumulated stream each time, so headers split
                    // across chunks still parse.
                    content.AddValue(readStream);

                    // Ends the read as soon as the accumulated length equals ContentLength while
                    // the body is being read, instead of blocking on a further read.
                    if (content.ReadingBody && readStream.Length == content.ContentLength)
                        bytesRead = 0;

                    if (!headerRead && content.ReadingBody)
                    {
                        OnAfterReadHttpHeader(connectionContext, ref readStream);
                        headerRead = true;

                        // Bytes read so far are copied from ReaderStream into ContentStream, and
                        // further reads go there, so frames that arrived together with the upgrade
                        // reply are kept. A server context queues the rendered Response header as
                        // its reply while Protocol is still Http, before the switch below.
                        if (content.ReadingBody && CheckForWebSocketHandShake(connectionContext))
                        {
                            connectionContext.ContentStream.SetLength(0L);
                            connectionContext.ReaderStream.Position = 0L;
                            connectionContext.ReaderStream.CopyTo(connectionContext.ContentStream);
                            readStream = connectionContext.ContentStream;

                            if (connectionContext.IsServerSocket)
                                DoRequest(null, null, connectionContext, WebSocketOpcodes.Text, true);

                            connectionContext.Protocol = ConnectionProtocol.WebSocket;
                            // A timeout of 0 means no timeout for the socket; WebSocket reads only
                            // happen when DataAvailable is true, so they do not wait on an idle
                            // socket.
                            connectionContext.TcpClient.ReceiveTimeout = 0;
                            connectionContext.TcpClient.SendTimeout = 0;
                            connectionContext.TcpClient.NoDelay = false;
                            OnConnectionTypeChanged(connectionContext);
                        }
                    }

                    // Moves to the end so the next chunk is appended after whatever position
                    // AddValue left behind.
                    readStream.Position = readStream.Length;
                }

                OnReading(connectionContext, ref readStream);
            }

            // Raised once more after the loop, so handlers also see the final state even when no
            // chunk was read.
            OnReading(connectionContext, ref readStream);
        }

        /// <summary>
        /// Does nothing when already active; _active is set only after Connect returns.
        /// </summary>
        public virtual void Open()
        {
            if (_active)
                return;

            Connect();
            _active = true;
        }

        public void AddToTrustedList(string value)
        {
            TrustedList[value] = true;
        }

        /// <summary>
        /// Returns true whenever AcceptedTrustedOnly is false; otherwise only for a value stored as
        /// true. For example, with AcceptedTrustedOnly on and {"a": true}, "a" is accepted and "b"
        /// is not. Keys use the dictionary's default case-sensitive string comparison.
        /// </summary>
        public bool AcceptAConnection(string value)
        {
            bool trusted;
            return AcceptedTrustedOnly && TrustedList.TryGetValue(value, out trusted) && trusted || !AcceptedTrustedOnly;
        }

        /// <summary>
        /// Removing a value that is not in the list is a no-op.
        /// </summary>
        public void RemoveFromTrustedList(string value)
        {
            TrustedList.Remove(value);
        }

        /// <summary>
        /// Raises the component-wide stop flag, which ends every context's loop at its next check.
        /// It returns whether Connected is already false; after the base Connect that is false.
        /// </summary>
        protected virtual bool Disconnect()
        {
            TryDisconnect = true;
            return !Connected;
        }

        protected virtual bool Connect()
        {
            Connected = true;
            return true;
        }

        /// <summary>
        /// _active is cleared before Disconnect, so Active reads false at once; Closing is only set
        /// on the first call.
        /// </summary>
        public virtual void Close()
        {
            _active = false;
            Disconnect();
            if (Closing)
                return;

            Closing = true;
        }

        public void BeginInit()
        {
            Initializing = true;
        }

        /// <summary>
        /// Applies the Active value that was deferred while Initializing was set.
        /// </summary>
        public void EndInit()
        {
            Initializing = false;
            if (InitActive)
                Open();
        }

        /// <summary>
        /// leaveInnerStreamOpen is true, so the NetworkStream stays usable for the DataAvailable
        /// checks. A server authenticates with ServerCertificate, no client certificate, the
        /// configured SslProtocol and revocation checking. A client authenticates against the host
        /// name with default settings. Afterwards all reads and writes go through the SslStream.
        /// </summary>
        protected virtual void StartSsl(ConnectionContext connectionContext)
        {
            connectionContext.NetworkStream = connectionContext.TcpClient.GetStream();
            connectionContext.SslStream = new SslStream(connectionContext.NetworkStream, true);
            if (connectionContext.IsServerSocket)
                connectionContext.SslStream.AuthenticateAsServer(ServerCertificate, false, SslProtocol, true);
            else
                connectionContext.SslStream.AuthenticateAsClient(connectionContext.Host);

            connectionContext.SslProtocol = SslProtocol;
            connectionContext.Stream = connectionContext.SslStream;
        }

        /// <summary>
        /// Only queues data; the next InternalWrite sends it. A WebSocket context wraps
        /// requestStream in one frame with the given opcode and the context's compression, so
        /// requestStream must not be null there. Socket and HTTP contexts append an optional
        /// rendered Response header and then requestStream, rewinding requestStream first.
        /// </summary>
        public void DoRequest(Stream requestStream, Stream responseStream, ConnectionContext connectionContext,
            WebSocketOpcodes opcode = WebSocketOpcodes.Text, bool renderHttpHeader = false)
        {
            lock (connectionContext.WriteLock)
            {
                if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
                {
                    var content = new WebSocketContent();
                    var frameStream = new StringStream();
                    // The masking flag is true on the client side, since client frames are masked
                    // and server frames are not.
                    content.RenderToStream(frameStream, requestStream.Length, requestStream, !connectionContext.IsServerSocket,
                        opcode, connectionContext.WebSocketContent.Compression);
                    frameStream.Position = 0L;
                    // Appending at the end keeps several DoRequest calls made before one write
                    // pass in order.
                    connectionContext.WriterStream.Position = connectionContext.WriterStream.Length;
                    frameStream.CopyTo(connectionContext.WriterStream);
                }

                if (connectionContext.Protocol == ConnectionProtocol.Socket || connectionContext.Protocol == ConnectionProtocol.Http)
                {
                    connectionContext.WriterStream.Position = connectionContext.WriterStream.Length;
                    if (requestStream != null)
                        requestStream.Position = 0L;

                    if (renderHttpHeader)
                    {
                        using (var header = new StringStream())
                        {
                            connectionContext.Response.RenderToStream(header, null, true);
                            header.Position = 0L;
                            header.CopyTo(connectionContext.WriterStream);
                        }
                    }

                    if (requestStream != null)
                        requestStream.CopyTo(connectionContext.WriterStream);
                }

                // Set under the lock, after the data, so a write cycle that is running cannot
                // clear it before the data is written.
                connectionContext.DataToWriteExists = true;
            }
        }

        protected virtual void OnBeforeRead(ConnectionContext connectioncontext)
        {
            BeforeRead?.Invoke(this, connectioncontext);
        }

        protected virtual void OnAfterRead(ConnectionContext connectionContext)
        {
            AfterRead?.Invoke(this, connectionContext);
        }

        protected virtual void OnBeforeWrite(ConnectionContext connectioncontext)
        {
            BeforeWrite?.Invoke(this, connectioncontext);
        }

        protected virtual void OnAfterConnect(ConnectionContext connectioncontext)
        {
            AfterConnect?.Invoke(this, connectioncontext);
        }

        protected virtual void OnBeforeDisconnect(ConnectionContext connectioncontext)
        {
            BeforeDisconnect?.Invoke(this, connectioncontext);
        }

        protected virtual void OnBefore(ConnectionContext connectioncontext)
        {
            Before?.Invoke(this, connectioncontext);
        }

        /// <summary>
        /// Raised from several paths: a failed connect, an error escaping StartTransfer, and the
        /// end of every StartStream.
        /// </summary>
        protected virtual void OnAfterDisconnect(ConnectionContext connectionContext)
        {
            AfterDisconnect?.Invoke(this, connectionContext);
        }

        protected virtual void OnAfterWrite(ConnectionContext connectioncontext)
        {
            AfterWrite?.Invoke(this, connectioncontext);
        }

        protected virtual void OnRequestForStreams(ConnectionContext connectioncontext)
        {
            RequestForStreams?.Invoke(this, connectioncontext);
        }

        protected virtual void OnBeforeConnect(ConnectionContext connectioncontext)
        {
            BeforeConnect?.Invoke(this, connectioncontext);
        }

        /// <summary>
        /// Passed by reference; in ReadStream a handler's replacement stream becomes the target for
        /// the remaining chunks of that read.
        /// </summary>
        protected virtual void OnReading(ConnectionContext connectioncontext, ref Stream stream)
        {
            Reading?.Invoke(this, connectioncontext, ref stream);
        }

        protected virtual void OnWriting(ConnectionContext connectioncontext, ref Stream stream)
        {
            Writing?.Invoke(this, connectioncontext, ref stream);
        }

        /// <summary>
        /// A replacement stream set here also becomes the target for the rest of that read.
        /// </summary>
        protected virtual void OnAfterReadHttpHeader(ConnectionContext connectioncontext, ref Stream stream)
        {
            AfterReadHttpHeader?.Invoke(this, connectioncontext, ref stream);
        }

        protected virtual void OnConnectionError(ConnectionContext connectioncontext)
        {
            ConnectionError?.Invoke(this, connectioncontext);
        }

        /// <summary>
        /// Raised before queued data is sent, despite the name; see InternalWrite.
        /// </summary>
        protected virtual void OnWriteCompleted(ConnectionContext connectioncontext)
        {
            WriteCompleted?.Invoke(this, connectioncontext);
        }

        protected virtual void OnConnectionTypeChanged(ConnectionContext connectioncontext)
        {
            ConnectionTypeChanged?.Invoke(this, connectioncontext);
        }

        protected virtual void OnWebSocketFramesStart(ConnectionContext connectioncontext)
        {
            WebSocketFramesStart?.Invoke(this, connectioncontext);
        }

        /// <summary>
        /// Raised from a finally block, so it still fires when handling a frame throws.
        /// </summary>
        protected virtual void OnWebSocketFramesEnd(ConnectionContext connectioncontext)
        {
            WebSocketFramesEnd?.Invoke(this, connectioncontext);
        }

        #endregion Funtions
    }

    #endregion Base
}
