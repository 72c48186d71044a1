using System;
using System.Collections.Concurrent;
using System.IO;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.Winforms;
using Xunit;

namespace BRAROTIA.Tests
{
    /// <summary>
    /// Transfers the desktop user confirms: the server hands the request over, and Enter in
    /// FileRequestDlg accepts it, as IORequestDialog shows it.
    /// </summary>
    public class TransfersPanelTests
    {
        private const string Date = "0#2024-01-01T00:00:00Z";

        private class QueuedRequests : BlockingCollection<IO>, IIORequest
        {
            public void ShowDialog(IO io) => Add(io);
        }

        private class RequestDlg : FileRequestDlg
        {
            public void PressEnter() => OnKeyPress(new KeyPressEventArgs('\r'));
        }

        private static void Run(Action<TestClient, string, Action> test)
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            try
            {
                using (var server = new TestServer())
                using (var requests = new QueuedRequests())
                {
                    server.Server.PermissionsToConfirm = ClientAccessPermissions.IODownload | ClientAccessPermissions.IOUpload;
                    server.Server.Files.Add(new FileMetaData { Name = "Temp", PhysicalPath = dir });
                    ((IConnectable)server.Server).Add(requests);
                    server.Open();
                    using (var client = new TestClient(server.Port))
                    {
                        client.Login();
                        test(client, dir, () =>
                        {
                            var io = requests.Take();
                            using (var dlg = new RequestDlg())
                            {
                                dlg.SetValue(io, "{0} {1} {2}");
                                dlg.PressEnter();
                            }
                        });
                    }
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AcceptedDownloadIsSentFromTheAskedFile()
        {
            Run((client, dir, accept) =>
            {
                File.WriteAllText(Path.Combine(dir, "a.txt"), "abc");
                client.Send("IO OPEN,d1,DOWNLOAD,Temp/a.txt,BYTESTREAM,a.txt," + Date + ">");
                accept();
                client.Expect("IO ACCEPT,d1");
            });
        }

        [Fact]
        public void AcceptedUploadOntoAnExistingFileIsRenamedInItsFolder()
        {
            Run((client, dir, accept) =>
            {
                Directory.CreateDirectory(Path.Combine(dir, "a.b"));
                File.WriteAllText(Path.Combine(dir, "a.b", "file"), "old");
                client.Send("IO OPEN,u1,UPLOAD,Temp/a.b,BYTESTREAM,file," + Date + ">");
                accept();
                client.Expect("IO NEXT,u1,0");
                Assert.True(File.Exists(Path.Combine(dir, "a.b", "file_1")));
                Assert.Equal("old", File.ReadAllText(Path.Combine(dir, "a.b", "file")));
            });
        }
    }
}
