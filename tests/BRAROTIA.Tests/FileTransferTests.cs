using System;
using System.IO;
using System.Text;
using System.Threading;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using Xunit;

namespace BRAROTIA.Tests
{
    /// <summary>
    /// IO commands through BraveNorServer, on a temporary folder registered as the root "Temp".
    /// </summary>
    public class FileTransferTests
    {
        /// <summary>
        /// Sent as the last field of every IO OPEN. No test here checks it against a file's date.
        /// </summary>
        private const string Date = "0#2024-01-01T00:00:00Z";

        /// <summary>
        /// Logs a client in with the rights given and runs the test on the temporary folder.
        /// </summary>
        private static void Run(Action<BraveNorServer, TestClient, string> test, ClientAccessPermissions permissions = ClientAccessPermissions.FullInteract)
        {
            // Each run gets its own folder, so tests never share files. The finally block removes
            // it even when the test fails.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            try
            {
                using (var server = new TestServer())
                {
                    // Set before Open so that the session logged in below gets these rights.
                    server.Server.DefaultPermissions = permissions;
                    // Maps the root name "Temp" onto the folder, so paths like "Temp/sub" resolve
                    // inside it.
                    server.Server.Files.Add(new FileMetaData { Name = "Temp", PhysicalPath = dir });
                    server.Open();
                    using (var client = new TestClient(server.Port))
                    {
                        client.Login();
                        test(server.Server, client, dir);
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// A server command decoded as the server decodes the client's.
        /// </summary>
        private static Command Decode(string text)
        {
            var interpreter = new CommandInterpreter();
            // The text from Expect lacks the closing '>' that the interpreter needs to end a
            // command.
            interpreter.AppendCommand(text + ">");
            var command = interpreter.HScopeCommands[0];
            // Fills the parsed fields the tests read: Values, and for IO commands Position, Data,
            // More and Close.
            command.ProcessParams();
            return command;
        }

        private static string DataUrl(string text)
        {
            // The data-URL prefix holds a comma, which would split the IO DATA fields unless the
            // whole value is encoded.
            return StringUtility.EncodeHSString("data:application/octet-stream;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void ListsASubFolder()
        {
            Run((server, client, dir) =>
            {
                Directory.CreateDirectory(Path.Combine(dir, "sub"));
                File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "abc");
                client.Send("IO LIST,Temp/sub,NAME>");
                // The third field of the reply holds the listing as JSON.
                var json = Decode(client.Expect("IO LIST,")).Values[2];
                Assert.Contains("\"name\":\"b.txt\"", json);
                Assert.Contains("\"size\":3", json);
                Assert.Contains("\"type\":\"FILE\"", json);
            });
        }

        [Fact]
        public void ListWithoutTheRightIsRefused()
        {
            Run((server, client, dir) =>
            {
                client.Send("IO LIST,Temp,NAME>");
                Assert.StartsWith("ERROR PERMISSION", client.Expect("ERROR"));
            }, ClientAccessPermissions.View);
        }

        [Fact]
        public void DownloadSendsTheFileInChunks()
        {
            Run((server, client, dir) =>
            {
                var content = new byte[100000];
                // The fixed seed gives the same bytes on every run. The loop below handles one
                // chunk or many.
                new Random(1).NextBytes(content);
                File.WriteAllBytes(Path.Combine(dir, "big.bin"), content);
                client.Send("IO OPEN,d1,DOWNLOAD,Temp/big.bin,BYTESTREAM,big.bin," + Date + ">");
                client.Expect("IO ACCEPT,d1");
                client.Send("IO START,d1,0>");
                var received = new MemoryStream();
                IOCommand data;
                do
                {
                    data = (IOCommand)Decode(client.Expect("IO DATA,d1,"));
                    // Each chunk must start where the previous one ended, so a skipped or repeated
                    // chunk fails here.
                    Assert.Equal(received.Length, data.Position);
                    received.Write(data.Data, 0, data.Data.Length);
                    if (data.More)
                        client.Send("IO NEXT,d1," + received.Length + ">");
                } while (data.More);
                Assert.True(data.Close);
                Assert.Equal(content, received.ToArray());
            });
        }

        [Fact]
        public void UploadOntoAnExistingFileIsRenamed()
        {
            Run((server, client, dir) =>
            {
                File.WriteAllText(Path.Combine(dir, "up.txt"), "old");
                client.Send("IO OPEN,u1,UPLOAD,Temp,BYTESTREAM,up.txt," + Date + ">");
                client.Expect("IO ACCEPT,u1");
                // The server asks for the first chunk at offset 0.
                client.Expect("IO NEXT,u1,0");
                client.Send("IO DATA,u1,MORE,0," + DataUrl("hello ") + ">");
                // Offset 6 is the length of "hello ", the bytes written so far.
                client.Expect("IO NEXT,u1,6");
                client.Send("IO DATA,u1,CLOSE,6," + DataUrl("world") + ">");
                // The upload finishes asynchronously. Wait up to 10 s for Done before reading the
                // file.
                Assert.True(SpinWait.SpinUntil(() => server.IO["u1"].State == IOState.Done, 10000));
                // The existing name is kept, and the upload lands under a numbered name instead.
                Assert.Equal("hello world", File.ReadAllText(Path.Combine(dir, "up_1.txt")));
                Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "up.txt")));
            });
        }

        [Fact]
        public void CancelTellsTheClientAndDropsThePartialUpload()
        {
            Run((server, client, dir) =>
            {
                client.Send("IO OPEN,c1,UPLOAD,Temp,BYTESTREAM,part.txt," + Date + ">");
                client.Expect("IO NEXT,c1,0");
                var io = server.IO["c1"];
                // Cancels from the server side while the server is still waiting for the first
                // chunk.
                server.CancelIO(io);
                client.Expect("IO CANCELLED,c1");
                Assert.Equal(IOState.Cancelled, io.State);
                Assert.False(File.Exists(Path.Combine(dir, "part.txt")));
                // No transfer is still counted once the cancelled one is dropped.
                Assert.Equal(0, server.AvailableTransfers);
            });
        }
    }
}
