using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.License;
using Xunit;

namespace BRAROTIA.Tests
{
    public class BraveNorServerTests
    {
        [Fact]
        public void RightPasswordLogsInAndCountsTheSession()
        {
            using (var server = new TestServer())
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    Assert.Equal("LOGIN SUCCESS,user", client.Login());
                    Assert.Equal(1, server.Server.Sessions.Count);
                }
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var server = new TestServer())
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    Assert.StartsWith("LOGIN FAILED", client.Login("user", "bad"));
                    Assert.Equal(0, server.Server.Sessions.Count);
                }
            }
        }
    
        private class DenyingDesktopUser : IConfirmAuthentication
        {
            public bool ShowDialog(BRAROTIASession session) => false;
        }

        [Fact]
        public void DesktopUserDenyingANewConnectionRefusesTheLogin()
        {
            using (var server = new TestServer())
            {
                server.Server.PermissionsToConfirm = ClientAccessPermissions.NewConnection;
                ((IConnectable)server.Server).Add(new DenyingDesktopUser());
                server.Open();
                using (var client = new TestClient(server.Port))
                    Assert.Equal("LOGIN FAILED,Denied by the desktop user", client.Login());
            }
        }

        [Fact]
        public void SixthSessionIsRefusedByTheFreeLicence()
        {
            using (var server = new TestServer())
            {
                object error = null;
                server.Server.LicenseError += (object sender, object licenseError, ref bool handled) => error = licenseError;
                server.Open();
                var clients = new TestClient[6];
                try
                {
                    for (var i = 0; i < 5; i++)
                        Assert.StartsWith("LOGIN SUCCESS", (clients[i] = new TestClient(server.Port)).Login());
                    Assert.StartsWith("LOGIN FAILED", (clients[5] = new TestClient(server.Port)).Login());
                    var issue = Assert.Single(((LicenseIssueCollection)error).ToList());
                    Assert.Equal(MWMLicenseIssue.MaximumLicenseSessions, issue.Issue);
                    Assert.Equal(5, server.Server.Sessions.Count);
                }
                finally
                {
                    foreach (var client in clients) client?.Dispose();
                }
            }
        }

        [Fact]
        public void StringListIndexerKeepsTheLinesInOrder()
        {
            var list = new StringList("a\nz");
            list[0] = "a\nb\nc";
            Assert.Equal(new[] { "a", "b", "c", "z" }, list);
        }

        [Fact]
        public void OpenScreenSendsTheDesktopThenOnlyWhatChanged()
        {
            using (var server = new TestServer())
            using (var form = new Form { BackColor = Color.Red, StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) })
            {
                // Something on the otherwise black Xvfb screen.
                form.Show();
                for (var i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    client.Send("INIT>");
                    var screen = client.Expect("SCREEN ").Substring(7).Split(',')[0];
                    client.Send("OPENSCREEN " + screen + ",VIEW=TRUE>STARTSCREEN " + screen + ">NEXTIMAGE " + screen + ">");
                    var image = client.Expect("IMAGE ").Split(',');
                    Assert.Equal("jpeg", image[5]);
                    Assert.NotEmpty(System.Convert.FromBase64String(image[6]));
                    Assert.NotEqual(screen + ",0", client.Expect("FRAME ").Substring(6));
                    client.Send("NEXTIMAGE " + screen + ">");
                    Assert.Equal("FRAME " + screen + ",0", client.Expect("FRAME "));
                }
            }
        }
    }
}
