using System;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using BRAROTIA.Common;
using BRAROTIA.Exceptions;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Connection
{
    [DesignTimeVisible(true)]
    public class TcpServer : ConnectionBase
    {
        public ushort Port { get; set; }

        private RouteCollection _routes = new RouteCollection();
        private string _webSocketPath = "/websocket";

        public override string SslCertificatePassword
        {
            get { return base.SslCertificatePassword; }
            set 
            { 
                base.SslCertificatePassword = value;
                SslCertificate = SslCertificate;
            }
        }

        public override string SslCertificate
        {
            get { return base.SslCertificate; }
            set
            {
                if (!String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(SslCertificatePassword))
                    ServerCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(value, SslCertificatePassword);
                base.SslCertificate = value;
            }
        }

        public string WebSocketPath
        {
            get { return _webSocketPath; }
            set { _webSocketPath = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RouteCollection Routes
        {
            get { return _routes; }
            set { _routes = value; }
        }

        protected internal BackgroundWorker ListenThread { get; set; }

        protected virtual TcpListener Listener { get; set; }

        protected override void OnAfterDisconnect(ConnectionContext connectionContext)
        {
            Connections.Remove(connectionContext);
            base.OnAfterDisconnect(connectionContext);
        }

        protected override void OnAfterRead(ConnectionContext connectionContext)
        {
            if (connectionContext.Protocol == ConnectionProtocol.Http)
            {
                if (!CheckForWebSocketHandShake(connectionContext))
                {
                    connectionContext.TryDisconnect = true;
                    if (Routes.ProvideResponse(connectionContext))
                    {
                        CompressionMethods compressionMethods = CompressionMethods.None;
                        if ((connectionContext.Request.AcceptCompressionMethods & CompressionMethods.Deflate) > 0 && (Compressions & CompressionMethods.Deflate) > 0)
                            compressionMethods = CompressionMethods.Deflate;
                        if ((connectionContext.Request.AcceptCompressionMethods & CompressionMethods.GZip) > 0 && (Compressions & CompressionMethods.GZip) > 0)
                            compressionMethods = CompressionMethods.GZip;
                        connectionContext.Response.ContentCompression = compressionMethods;
                        return;
                    }
                }
            }
            base.OnAfterRead(connectionContext);
        }

        protected override bool CheckForWebSocketHandShake(ConnectionContext connectionContext)
        {
            if (
                connectionContext.Protocol == ConnectionProtocol.Http
                && connectionContext.IsServerSocket
                && connectionContext.Request.Path != null
                && connectionContext.Request.Path.ToLower() == WebSocketPath.ToLower()
                && connectionContext.Request.Headers.ContainsKey("Connection")
                && connectionContext.Request.Headers["Connection"].Value.ToUpper().Contains("UPGRADE")
                && connectionContext.Request.Headers.ContainsKey("Upgrade")
                && connectionContext.Request.Headers["Upgrade"].Value.ToUpper() == "WEBSOCKET"
                && connectionContext.Request.Headers.ContainsKey("Sec-WebSocket-Key")
                )
            {
                ClientCapabilities capabilities = connectionContext.Request.ClientCapabilities;
                if (capabilities.Engine == WebEngineType.Webkit || capabilities.Engine == WebEngineType.Trident || capabilities.Engine == WebEngineType.Edge)
                {
                    if (connectionContext.Request.Headers.ContainsKey("Sec-WebSocket-Extensions"))
                    {
                        string[] extensions = connectionContext.Request.Headers["Sec-WebSocket-Extensions"].Value.Split(';');
                        connectionContext.WebSocketContent.ClientExtensions = WebSocketExtensions.None;
                        foreach (string extension in extensions)
                        {
                            string[] parts = extension.Split('=');
                            if (parts[0].Trim() == "permessage-deflate") connectionContext.WebSocketContent.ClientExtensions |= WebSocketExtensions.PerMessageDeflate;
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
                }
                if (connectionContext.WebSocketContent.ClientExtensions != WebSocketExtensions.None)
                {
                    var header = new System.Text.StringBuilder();
                    if ((connectionContext.WebSocketContent.ClientExtensions & WebSocketExtensions.PerMessageDeflate) > 0)
                    {
                        if (header.Length > 0) 
                            header.Append("; ");
                        header.Append("permessage-deflate");
                        connectionContext.WebSocketContent.Compression = WebSocketCompression.Deflate;
                    }
                    if (header.Length > 0) 
                        header.Append("; ");
                    header.Append("client_no_context_takeover");
                    if (header.Length > 0)
                        header.Append("; ");
                    header.Append("server_no_context_takeover");
                    connectionContext.Response.Headers.Add("Sec-WebSocket-Extensions").Value = header.ToString();
                }
                connectionContext.Response.ConnectionString = "Upgrade";
                connectionContext.Response.Headers.Add("Upgrade").Value = "websocket";
                // RFC 6455 answers the upgrade in HTTP/1.1 whatever LiveConnection chose.
                connectionContext.Response.HttpVersion = HttpVersion.V1n1;
                connectionContext.Response.StatusCode = 101;
                connectionContext.Response.StatusText = "Web Socket Protocol Handshake";
                connectionContext.Response.Headers.Add("Sec-WebSocket-Accept").Value =
                    StringUtility.Base64Encode(StringUtility.Sha1(connectionContext.Request.Headers["Sec-WebSocket-Key"].Value + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11"));
                connectionContext.WebSocketHandShake = true;
                connectionContext.DataToWriteExists = true;
                connectionContext.WebSocketContent.Port = Port;
                connectionContext.WebSocketContent.Path = connectionContext.Request.Path;
                connectionContext.WebSocketContent.Host = connectionContext.Request.Host;
                connectionContext.WebSocketContent.Protocol = connectionContext.Request.Protocol;
                connectionContext.LiveConnection = true;
                return true;
            }
            base.CheckForWebSocketHandShake(connectionContext);
            return false;
        }

        protected internal virtual void Listen()
        {
            // A restart may make a new Listener before this loop has ended; only this loop's own
            // listener is stopped and forgotten here.
            var listener = Listener;
            try
            {
                while (!TryDisconnect && !ListenThread.CancellationPending)
                {
                    System.Net.Sockets.TcpClient client = listener.AcceptTcpClient();

                    if (TryDisconnect)
                    {
                        client.Close();
                        return;
                    }

                    var connectionContext = new ConnectionContext
                                                {
                                                    TcpClient = client,
                                                    Response = new HttpContent {
                                                        ConnectionString = LiveConnection ? "keep-alive" : "close",
                                                        IsResponse = true,
                                                        HttpVersion = LiveConnection ? HttpVersion.V1n1 : HttpVersion.V1
                                                    },
                                                    Protocol = ConnectionProtocol,
                                                    Request = new HttpContent(),
                                                    IsServerSocket = true
                                                };
                    OnBeforeConnect(connectionContext);
                    System.Threading.Thread.Sleep(1);
                    StartStreamThread(connectionContext);
                    OnAfterConnect(connectionContext);
                }
                listener.Stop();
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (LockObject)
                {
                    // The disconnect request stays set: the connection loops end on it, and it may
                    // be set only after this loop has ended. Connect clears it.
                    if (Listener == listener)
                    {
                        Connected = false;
                        Listener = null;
                    }
                }
            }
        }

        protected void StartListenThread()
        {
            var listener = new TcpListener(IPAddress.Any, Port);
            // Not every platform offers NAT traversal (Mono on Linux throws); listening goes on
            // without it. Starting here makes a port in use fail the Open call itself.
            try { listener.AllowNatTraversal(true); } catch (SocketException) { }
            listener.Start();
            lock (LockObject)
                Listener = listener;
            ListenThread = new BackgroundWorker();
            ListenThread.DoWork += StartListen;
            ListenThread.RunWorkerAsync();
        }

        protected virtual void StartListen(object sender, DoWorkEventArgs e)
        {
            Listen();
        }

        protected override bool Connect()
        {
            // Close leaves TryDisconnect set; a new loop starts clear.
            TryDisconnect = false;
            StartListenThread();
            return base.Connect();
        }

        public override void Close()
        {
            if (Listener != null) Listener.Stop();
            base.Close();
        }
    }
}
