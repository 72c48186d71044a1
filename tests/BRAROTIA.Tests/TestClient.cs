using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using BRAROTIA.BraveNor;
using BRAROTIA.Connection;

// The tests share one X display, GDI+ and the desktop pointer: they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BRAROTIA.Tests
{
    /// <summary>
    /// A TcpServer on a free loopback port, with a BraveNorServer on it when asked.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        public TcpServer TcpServer { get; } = new TcpServer { ConnectionProtocol = ConnectionProtocol.Http, TimeOut = 60000 };
        public BraveNorServer Server { get; private set; }
        public ushort Port { get; }

        public TestServer(bool withBraveNor = true)
        {
            // The port is released before TcpServer binds it, so another process could take it in
            // between.
            Port = FreePort();
            TcpServer.Port = Port;
            if (withBraveNor)
            {
                Server = new BraveNorServer { Username = "user", Password = "pwd", TcpServer = TcpServer };
                // Both the default and the high rights are full, so tests are not limited by
                // permissions unless they set them.
                Server.DefaultPermissions = Server.PermissionsHigh = ClientAccessPermissions.FullInteract;
            }
        }

        public void Open()
        {
            if (Server != null) Server.Active = true; else TcpServer.Active = true;
        }

        public static ushort FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The BraveNorServer is deactivated before the TcpServer under it.
            if (Server != null) Server.Active = false;
            TcpServer.Active = false;
        }
    }

    /// <summary>
    /// A WebSocket client that sends and reads the server's text commands.
    /// </summary>
    public sealed class TestClient : IDisposable
    {
        public const string ChromeAgent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36";
        private readonly ClientWebSocket _socket = new ClientWebSocket();
        private readonly List<string> _pending = new List<string>();
        private string _dropped = "";

        public TestClient(ushort port, string path = "/websocket")
        {
            _socket.Options.SetRequestHeader("User-Agent", ChromeAgent);
            _socket.ConnectAsync(new Uri("ws://127.0.0.1:" + port + path), Timeout(10)).Wait();
        }

        public WebSocketState State => _socket.State;

        public void Send(string text)
        {
            _socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, Timeout(10)).Wait();
        }

        /// <summary>
        /// The next command (text up to '>') whose text starts with prefix; earlier ones are dropped.
        /// </summary>
        public string Expect(string prefix, int seconds = 15)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < deadline)
            {
                while (_pending.Count > 0)
                {
                    var command = _pending[0];
                    _pending.RemoveAt(0);
                    // An empty prefix matches the next command, whatever it is. Unmatched commands
                    // are dropped, and only the last is kept, cut to 80 chars, for the timeout
                    // message.
                    if (command.StartsWith(prefix, StringComparison.Ordinal))
                        return command;
                    _dropped = command.Length > 80 ? command.Substring(0, 80) : command;
                }
                var text = Receive(deadline);
                if (text == null)
                    break;
                // One message can carry several '>'-ended commands. Those not yet used wait in
                // _pending for the next Expect.
                foreach (var part in text.Split(new[] { '>' }, StringSplitOptions.RemoveEmptyEntries))
                    _pending.Add(part);
            }
            throw new TimeoutException("No " + prefix + " command arrived; last other: " + _dropped);
        }

        /// <summary>
        /// The next whole message, or null when the server closed the connection.
        /// </summary>
        public string Receive(DateTime deadline)
        {
            var buffer = new byte[1 << 20];
            var message = new StringBuilder();
            while (true)
            {
                var left = deadline - DateTime.Now;
                if (left <= TimeSpan.Zero) throw new TimeoutException();
                WebSocketReceiveResult result;
                try
                {
                    // Messages longer than the 1 MiB buffer arrive in several parts and are
                    // joined. The wait is rounded up to whole seconds.
                    result = _socket.ReceiveAsync(new ArraySegment<byte>(buffer), Timeout((int)Math.Ceiling(left.TotalSeconds))).Result;
                }
                catch (AggregateException) when (_socket.State != WebSocketState.Open)
                {
                    return null;
                }
                if (result.MessageType == WebSocketMessageType.Close)
                    return null;
                message.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (result.EndOfMessage)
                    return message.ToString();
            }
        }

        /// <summary>
        /// Closes as a browser does, with a close frame.
        /// </summary>
        public void Close()
        {
            // Sends the close frame without waiting for the server's.
            _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", Timeout(10)).Wait();
        }

        public string Login(string user = "user", string password = "pwd")
        {
            Send("LOGIN " + user + "," + password + ">");
            return Expect("LOGIN ");
        }

        private static CancellationToken Timeout(int seconds)
        {
            return new CancellationTokenSource(TimeSpan.FromSeconds(seconds)).Token;
        }

        public void Dispose()
        {
            _socket.Dispose();
        }
    }
}
