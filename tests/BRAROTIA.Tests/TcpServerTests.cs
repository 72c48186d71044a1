using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using Xunit;

namespace BRAROTIA.Tests
{
    public class TcpServerTests
    {
        /// <summary>
        /// The Sec-WebSocket-Accept value asserted below is derived from this Sec-WebSocket-Key.
        /// Changing the key means changing that value. The headers end without the blank line so
        /// callers can add more.
        /// </summary>
        private const string Upgrade = "GET /websocket HTTP/1.1\r\nHost: 127.0.0.1\r\nUser-Agent: " + TestClient.ChromeAgent +
            "\r\nConnection: Upgrade\r\nUpgrade: websocket\r\nSec-WebSocket-Version: 13\r\nSec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\n";

        [Theory]
        [InlineData("gzip")]
        [InlineData("deflate")]
        public void RouteIsServedCompressedAsAcceptedWhateverThePathCase(string encoding)
        {
            using (var server = Start(null))
            {
                server.TcpServer.Routes.RegisterRoute("/scripts/UserAgents.js", "Resources.UserAgents.js");
                // Path and extension differ in case from the registered route, so this tests
                // case-insensitive route matching.
                var stream = Connect(server, "GET /SCRIPTS/useragents.JS HTTP/1.1\r\nHost: 127.0.0.1\r\nAccept-Encoding: " + encoding + "\r\n\r\n");
                var response = new MemoryStream();
                stream.CopyTo(response);
                var bytes = response.ToArray();
                // ASCII decoding keeps one char per byte, so this index is also the byte offset
                // where the body starts.
                var end = Encoding.ASCII.GetString(bytes).IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                Assert.Contains("Content-Encoding: " + encoding + "\r\n", Encoding.ASCII.GetString(bytes, 0, end));
                var body = new MemoryStream(bytes, end, bytes.Length - end);
                var inflate = encoding == "gzip" ? (Stream)new GZipStream(body, CompressionMode.Decompress) : new DeflateStream(body, CompressionMode.Decompress);
                Assert.Contains("\"Vendor\":\"Samsung\"", new StreamReader(inflate).ReadToEnd());
            }
        }

        [Fact]
        public void UnknownPathReachesAfterReadWithItsBodyInflated()
        {
            string seen = null;
            var done = new ManualResetEventSlim();
            using (var server = Start((s, c) => { seen = c.Request.Path + " " + (c.Request.Body as StringStream)?.StringData; done.Set(); }))
            {
                var body = new MemoryStream();
                // leaveOpen keeps body usable. The gzip trailer is written only when this using
                // ends, so body.Length is read after it.
                using (var gzip = new GZipStream(body, CompressionMode.Compress, true))
                    gzip.Write(Encoding.ASCII.GetBytes("a=1"), 0, 3);
                // Content-Length is the compressed size. AfterRead must see the inflated "a=1".
                var stream = Connect(server, "POST /nothing HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Encoding: gzip\r\nContent-Length: " + body.Length + "\r\n\r\n");
                stream.Write(body.ToArray(), 0, (int)body.Length);
                Assert.True(done.Wait(10000));
                Assert.Equal("/nothing a=1", seen);
            }
        }

        [Fact]
        public void WebSocketHandshakeAgreesPerMessageDeflateAndSendsDeflatedFrames()
        {
            ConnectionContext context = null;
            using (var server = Start(null))
            {
                // The handler is registered before Connect, so the context is captured when the
                // connection turns into a WebSocket.
                server.TcpServer.ConnectionTypeChanged += (s, c) => context = c;
                var stream = Connect(server, Upgrade + "Sec-WebSocket-Extensions: permessage-deflate; client_max_window_bits\r\n\r\n");
                var header = ReadHeader(stream);
                Assert.StartsWith("HTTP/1.1 101 ", header);
                Assert.Contains("Sec-WebSocket-Accept: s3pPLMBiTxaQ9kYGzzhZRbK+xOo=\r\n", header);
                Assert.Contains("Sec-WebSocket-Extensions: permessage-deflate", header);
                server.TcpServer.DoRequest(new StringStream { StringData = "hello" }, null, context);
                var frame = ReadFrame(stream, out var first);
                // 0xC1 is FIN plus RSV1, the per-message-deflate bit, on a text frame. The payload
                // is raw deflate without a zlib header.
                Assert.Equal(0xC1, first);
                Assert.Equal("hello", new StreamReader(new DeflateStream(new MemoryStream(frame), CompressionMode.Decompress)).ReadToEnd());
            }
        }

        [Fact]
        public void TextFramesSplitOverReadsReachAfterRead()
        {
            var texts = new List<string>();
            using (var server = Start((s, c) => { lock (texts) texts.Add(((StringStream)c.ReaderStream).StringData); }))
            {
                var stream = Connect(server, Upgrade + "\r\n");
                ReadHeader(stream);
                // The three sizes use the 7-bit, 16-bit and 64-bit length forms. Their frame
                // headers are 6, 8 and 14 bytes long.
                var sent = new[] { 5, 300, 70000 }.Select(n => new string('x', n)).ToArray();
                foreach (var text in sent)
                {
                    var frame = Frame(1, Encoding.ASCII.GetBytes(text));
                    var header = frame.Length - text.Length;
                    // Header bytes go out one at a time with pauses, so the server reads them in
                    // separate pieces. NoDelay in Connect keeps each write its own segment.
                    for (var i = 0; i < header; i++)
                    {
                        stream.Write(frame, i, 1);
                        Thread.Sleep(30);
                    }
                    stream.Write(frame, header, text.Length);
                }
                // Waits up to 10 s for all frames to arrive.
                for (var i = 0; i < 100 && texts.Count < sent.Length; i++)
                    Thread.Sleep(100);
                Assert.Equal(sent, texts);
            }
        }

        [Fact]
        public void DoRequestFramesReachTheClient()
        {
            ConnectionContext context = null;
            using (var server = Start(null))
            using (var client = new ClientWebSocket())
            {
                server.TcpServer.ConnectionTypeChanged += (s, c) => context = c;
                client.ConnectAsync(new Uri("ws://127.0.0.1:" + server.Port + "/websocket"), CancellationToken.None).Wait(10000);
                var text = new string('y', 200);
                server.TcpServer.DoRequest(new StringStream { StringData = text }, null, context);
                var buffer = new byte[1000];
                var result = client.ReceiveAsync(new ArraySegment<byte>(buffer), new CancellationTokenSource(10000).Token).Result;
                Assert.Equal(text, Encoding.ASCII.GetString(buffer, 0, result.Count));
            }
        }

        [Fact]
        public void PingIsAnsweredWithPong()
        {
            using (var server = Start(null))
            {
                var stream = Connect(server, Upgrade + "\r\n");
                ReadHeader(stream);
                var ping = Frame(9, Encoding.ASCII.GetBytes("p1"));
                stream.Write(ping, 0, ping.Length);
                var payload = ReadFrame(stream, out var first);
                Assert.Equal(0x8A, first);
                Assert.Equal("p1", Encoding.ASCII.GetString(payload));
            }
        }

        [Fact]
        public void HttpHeadersSplitBetweenCrAndLfAreAllRead()
        {
            var request = new HttpContent();
            var stream = new MemoryStream();
            // The first piece ends on "\r", so a CRLF is split between two calls.
            foreach (var part in new[] { "GET /x HTTP/1.1\r", "\nHost: h\r\n\r\n" })
            {
                // Appends at the end whatever position AddValue left, so the stream always holds
                // every byte fed so far.
                stream.Position = stream.Length;
                stream.Write(Encoding.ASCII.GetBytes(part), 0, part.Length);
                request.AddValue(stream);
            }
            Assert.Equal("h", request.Headers["Host"].Value);
        }

        [Fact]
        public void FramesFedInSmallPiecesAreAllDecoded()
        {
            var sent = new[] { 5, 300, 70000 }.Select(n => new string('z', n)).ToArray();
            var data = sent.SelectMany(t => Frame(1, Encoding.ASCII.GetBytes(t))).ToArray();
            // Piece sizes 1 to 7 cut the data at every kind of point, including inside the
            // extended lengths and the mask.
            for (var size = 1; size <= 7; size++)
            {
                var content = new WebSocketContent();
                var stream = new MemoryStream();
                for (var i = 0; i < data.Length; i += size)
                {
                    stream.Position = stream.Length;
                    stream.Write(data, i, Math.Min(size, data.Length - i));
                    content.AddValue(stream);
                }
                // Each decoded frame's stream holds the unmasked payload.
                Assert.Equal(sent, content.Frames.Select(f => Encoding.ASCII.GetString(((MemoryStream)f.Stream).ToArray())));
            }
        }

        [Fact]
        public void BrowserMultipartFormIsDecoded()
        {
            string seen = null;
            var done = new ManualResetEventSlim();
            using (var server = Start((s, c) =>
            {
                try { seen = c.Request.Form["note"] + "|" + c.Request.Form.GetByName("file").RequestStreamType + "|" + c.Request.Form.GetByName("file").Text; }
                finally { done.Set(); }
            }))
            {
                // Delimiters in the body carry two dashes more than the boundary parameter. The
                // file part itself contains CRLF, and only the CRLF before the delimiter must be
                // dropped.
                const string body = "------WebKitFormBoundaryQ7\r\nContent-Disposition: form-data; name=\"note\"\r\n\r\nhi there\r\n------WebKitFormBoundaryQ7\r\n" +
                    "Content-Disposition: form-data; name=\"file\"; filename=\"a.txt\"\r\nContent-Type: text/plain\r\n\r\nx-y\r\nz\r\n------WebKitFormBoundaryQ7--\r\n";
                // body.Length counts chars, which equals bytes for this ASCII text.
                Connect(server, "POST /upload HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Type: multipart/form-data; boundary=----WebKitFormBoundaryQ7\r\nContent-Length: " + body.Length + "\r\n\r\n" + body);
                Assert.True(done.Wait(10000));
                Assert.Equal("hi there|File|x-y\r\nz", seen);
            }
        }

        [Fact]
        public void HeadersEndingInBareLineFeedsAreAllRead()
        {
            string seen = null;
            var done = new ManualResetEventSlim();
            using (var server = Start((s, c) => { seen = c.Request.Headers["Host"].Value + " " + ((StringStream)c.Request.Body).StringData; done.Set(); }))
            {
                // Lines end in bare LF, including the blank line before the body.
                Connect(server, "POST /x HTTP/1.1\nHost: h\nContent-Length: 3\n\na=1");
                Assert.True(done.Wait(10000));
                Assert.Equal("h a=1", seen);
            }
        }

        private static TestServer Start(ConnectionEvents afterRead)
        {
            // No BraveNorServer, so these tests see the raw TcpServer events. Every connection
            // gets StringStreams for reading and writing.
            var server = new TestServer(withBraveNor: false);
            server.TcpServer.RequestForStreams += (s, c) => { c.ReaderStream = new StringStream(); c.WriterStream = new StringStream(); };
            if (afterRead != null)
                server.TcpServer.AfterRead += afterRead;
            server.Open();
            return server;
        }

        private static NetworkStream Connect(TestServer server, string request)
        {
            // NoDelay sends small writes at once instead of gathering them.
            var client = new System.Net.Sockets.TcpClient("127.0.0.1", server.Port) { NoDelay = true };
            var stream = client.GetStream();
            stream.ReadTimeout = 10000;
            stream.Write(Encoding.ASCII.GetBytes(request), 0, request.Length);
            return stream;
        }

        private static string ReadHeader(Stream stream)
        {
            var header = new StringBuilder();
            // Reads byte by byte, so a frame that follows the blank line stays unread in the
            // stream.
            while (!header.ToString().EndsWith("\r\n\r\n"))
                header.Append((char)stream.ReadByte());
            return header.ToString();
        }

        /// <summary>
        /// A masked client frame.
        /// </summary>
        private static byte[] Frame(int opcode, byte[] payload)
        {
            // 0x80 is FIN. Client frames also set the mask bit, the 0x80 in the length byte.
            var frame = new List<byte> { (byte)(0x80 | opcode) };
            if (payload.Length < 126)
                frame.Add((byte)(0x80 | payload.Length));
            else if (payload.Length <= ushort.MaxValue)
                frame.AddRange(new byte[] { 0x80 | 126, (byte)(payload.Length >> 8), (byte)payload.Length });
            else
                frame.AddRange(new byte[] { 0x80 | 127, 0, 0, 0, 0, 0, (byte)(payload.Length >> 16), (byte)(payload.Length >> 8), (byte)payload.Length });
            var mask = new byte[] { 7, 1, 2, 9 };
            frame.AddRange(mask);
            // Each payload byte is XORed with the mask byte at its index modulo 4.
            frame.AddRange(payload.Select((b, i) => (byte)(b ^ mask[i % 4])));
            return frame.ToArray();
        }

        /// <summary>
        /// The payload of a short unmasked server frame; first is the frame's first byte.
        /// </summary>
        private static byte[] ReadFrame(Stream stream, out int first)
        {
            first = stream.ReadByte();
            // The second byte is the length only for unmasked payloads under 126 bytes.
            var payload = new byte[stream.ReadByte()];
            for (var read = 0; read < payload.Length; )
                read += stream.Read(payload, read, payload.Length - read);
            return payload;
        }

        [Fact]
        public void DisposeEndsLiveConnections()
        {
            using (var server = Start(null))
            {
                var stream = Connect(server, Upgrade + "\r\n");
                ReadHeader(stream);
                // Disposing TcpServer while the connection is live must close the socket, so the
                // client reads end of stream.
                server.TcpServer.Dispose();
                Assert.Equal(-1, stream.ReadByte());
            }
        }

        [Fact]
        public void TlsClientOfASocketUrlStartsTheHandshake()
        {
            // Port 0 lets the system pick a free port.
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            using (var client = new BRAROTIA.Connection.TcpClient { SslProtocol = System.Security.Authentication.SslProtocols.Tls12 })
            {
                client.ConnectTo("tcp://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
                using (var peer = listener.AcceptTcpClient())
                {
                    peer.ReceiveTimeout = 10000;
                    Assert.Equal(0x16, peer.GetStream().ReadByte());
                }
                listener.Stop();
            }
        }

        [Fact]
        public void FailedTlsHandshakeClosesTheClientAndRaisesAfterDisconnect()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var disconnected = new ManualResetEventSlim();
            using (var client = new BRAROTIA.Connection.TcpClient { SslProtocol = System.Security.Authentication.SslProtocols.Tls12 })
            {
                client.AfterDisconnect += (s, c) => disconnected.Set();
                var context = client.ConnectTo("http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port + "/");
                using (var peer = listener.AcceptTcpClient())
                {
                    peer.ReceiveTimeout = 10000;
                    // Ending the peer's send side makes the client's TLS handshake fail.
                    peer.Client.Shutdown(SocketShutdown.Send);
                    Assert.True(disconnected.Wait(10000));
                    Assert.NotNull(context.Exception);
                    // Drains until the client closes its side. The receive timeout throws if it
                    // never does.
                    while (peer.GetStream().Read(new byte[1024], 0, 1024) > 0) { }
                }
                listener.Stop();
            }
        }
    }
}
