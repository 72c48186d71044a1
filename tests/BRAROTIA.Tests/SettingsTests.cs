using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Reflection;
using System.Security.Authentication;
using System.Text;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using BRAROTIA.License;
using BRAROTIA.Winforms;
using Xunit;

namespace BRAROTIA.Tests
{
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, and
        /// Dispose removes it with everything in it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "brarotia-settings-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Each use makes a new manager on the same folder, so a load reads what an earlier
        /// instance saved.
        /// </summary>
        private MWMLicenseManager Manager => new MWMLicenseManager { Folder = _folder };

        /// <summary>
        /// A self-signed localhost certificate as a .pfx with password "pfxpw", made by openssl.
        /// </summary>
        private string MakeCertificate()
        {
            Directory.CreateDirectory(_folder);
            // Needs openssl on the PATH. -nodes leaves key.pem unencrypted because the next step
            // encrypts the key inside the .pfx with "pfxpw".
            Run("req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 2 -subj /CN=localhost");
            // Fixes the key, certificate and MAC algorithms instead of taking openssl's defaults.
            Run("pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:pfxpw -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            return Path.Combine(_folder, "cert.pfx");
        }

        private void Run(string arguments)
        {
            var start = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = _folder, UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Stderr is read to the end before waiting. A child that fills the redirected pipe
                // would otherwise block, and WaitForExit would never return.
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Searches nested containers too. Single throws when the name is missing or appears
            // twice.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string handler)
        {
            // Private handlers are found by name and called with a null sender. Renaming a handler
            // breaks the test only at run time.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static string Json(BraveNorServer server)
        {
            // Comparing the JSON checks every saved field at once.
            return JsonComponentUtil.GetJsonFrom<ProfilesContainer>(MWMLicenseManager.GetSettings(server));
        }

        [Fact]
        public void DialogEditsAreSavedAndLoadedBackEqual()
        {
            var certificate = MakeCertificate();
            var server = new BraveNorServer { TcpServer = new TcpServer { Port = 16500 }, Username = "Admin" };
            // All three profiles start disabled, so an Enabled profile after the reload can only
            // come from the dialog edit.
            foreach (var name in new[] { "Student", "Support", "Viewer" })
                server.Profiles.Add(name, new Profile { Name = name, UserName = name, Enabled = false });

            using (var dlg = new BasicSettingsDlg())
            {
                dlg.SetValues(server);
                dlg.Show();
                Find<NumericUpDown>(dlg, "PortEdt").Value = 17002;
                Find<CheckBox>(dlg, "SslCheck").Checked = true;
                Find<TextBox>(dlg, "CertificateEdt").Text = certificate;
                Find<TextBox>(dlg, "CertificatePasswordEdt").Text = "pfxpw";
                Find<NumericUpDown>(dlg, "BandwidthEdt").Value = 512;
                Find<TextBox>(dlg, "UserNameEdt").Text = "boss";
                Find<TextBox>(dlg, "PasswordEdt").Text = "bosspw";
                Find<CheckBox>(dlg, "UseProfilesCheck").Checked = true;
                var list = Find<ListView>(dlg, "ProfilesList");
                // Deletes "Student". Afterwards Items[0] is "Support", which the next lines edit.
                list.Items[0].Selected = true;
                Click(dlg, "DeleteBtn_Click");
                list.Items[0].Selected = true;
                Find<CheckBox>(dlg, "ProfileEnabledCheck").Checked = true;
                Find<TextBox>(dlg, "ProfileUserNameEdt").Text = "viewer";
                Click(dlg, "AddBtn_Click");
                Find<TextBox>(dlg, "ProfilePasswordEdt").Text = "alicepw";
                // Only OK is expected to write the edits back into server. Saving before this line
                // would store the old values.
                Click(dlg, "OkBtn_Click");
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Manager.SaveSettings(server);

            // loaded starts with port 16500 and a "Student" profile. The asserts below show that
            // loading replaces both.
            var loaded = new BraveNorServer { TcpServer = new TcpServer { Port = 16500 } };
            loaded.Profiles.Add("Student", new Profile { Name = "Student", UserName = "Student" });
            Assert.True(Manager.LoadSettings(loaded));
            Assert.Equal(Json(server), Json(loaded));
            // Order and keys are checked as the dialog left them. "viewer0" is the key the Add
            // button gave to the new profile.
            Assert.Equal(new[] { "Support", "Viewer", "viewer0" }, Enumerable.Range(0, loaded.Profiles.Count).Select(i => loaded.Profiles.GetKey(i)));
            Assert.True(loaded.Profiles["Support"].Enabled);
            Assert.Equal("alicepw", loaded.Profiles["viewer0"].Password);
            // Ticking SslCheck must come back as Tls12.
            Assert.Equal(new object[] { 17002, SslProtocols.Tls12, certificate, "pfxpw", false, 512, "boss", "bosspw", true },
                new object[] { (int)loaded.TcpServer.Port, loaded.TcpServer.SslProtocol, loaded.TcpServer.SslCertificate, loaded.TcpServer.SslCertificatePassword, loaded.IgnoreBandwidthLimitation, loaded.BandWidthInKbits, loaded.Username, loaded.Password, loaded.UseProfiles });
        }

        [Fact]
        public void ProfileLogsInWithItsRightsAndFoldersAfterAReload()
        {
            // Saved from one server and loaded into a fresh one, so only what went through the
            // settings file can make the login work.
            using (var saved = new TestServer())
            {
                var profile = new Profile { Name = "alice", UserName = "alice", Password = "pw1", Enabled = true, DefaultMouse = true, HighMouse = true, HighKeyboard = true };
                profile.DefaultFolders.Add(new ProfileFolder { Name = "Docs", PhysicalPath = "[DOCUMENTS]" });
                saved.Server.Profiles.Add("alice", profile);
                saved.Server.UseProfiles = true;
                Manager.SaveSettings(saved.Server);
            }

            using (var server = new TestServer())
            {
                Manager.LoadSettings(server.Server);
                server.Open();
                using (var client = new TestClient(server.TcpServer.Port))
                {
                    // The default user/pwd login must fail once UseProfiles is on.
                    Assert.StartsWith("LOGIN FAILED", client.Login());
                    Assert.Equal("LOGIN SUCCESS,alice", client.Login("alice", "pw1"));
                    var session = server.Server.Sessions.ToList().Single();
                    Assert.Equal(ClientAccessPermissions.Mouse | ClientAccessPermissions.Keyboard, session.PermissionsHigh);
                    // View appears although the profile sets only DefaultMouse, so screens get
                    // View in addition to the profile's default rights.
                    Assert.Equal(ClientAccessPermissions.Mouse | ClientAccessPermissions.View, session.Screens.Values.First().Permissions);
                    Assert.Equal("Docs", session.Files.Single().Name);
                }
            }
        }

        [Fact]
        public void AssigningAMaskKeepsARightSetDirectly()
        {
            // The high right is set first, then the default mask is assigned. Assigning the mask
            // must not clear PermissionsHigh.
            var profile = new Profile { HighKeyboard = true };
            profile.DefaultPermissions = ClientAccessPermissions.Keyboard;
            Assert.Equal(ClientAccessPermissions.Keyboard, profile.PermissionsHigh);
        }

        [Fact]
        public void NewPortTakesEffectWhenTheServerStartsAgain()
        {
            using (var server = new TestServer())
            {
                server.Open();
                var settings = MWMLicenseManager.GetSettings(server.Server);
                // Another process could take this port between FreePort and the restart.
                settings.Port = TestServer.FreePort();
                MWMLicenseManager.ApplySettings(server.Server, settings);
                // ApplySettings on a running server is not expected to rebind it. The new port is
                // used only after the restart.
                server.Server.Active = false;
                server.Server.Active = true;
                using (var client = new TestClient(settings.Port))
                    Assert.Equal("LOGIN SUCCESS,user", client.Login());
            }
        }

        [Fact]
        public void SslWithACertificateAnswersOverTls()
        {
            using (var server = new TestServer())
            {
                var settings = MWMLicenseManager.GetSettings(server.Server);
                settings.UseSSL = true;
                settings.SSLCertificate = MakeCertificate();
                settings.SSLPassword = "pfxpw";
                MWMLicenseManager.ApplySettings(server.Server, settings);
                server.Open();
                // The callback accepts only the self-signed localhost certificate and ignores the
                // chain errors it raises.
                using (var tcp = new System.Net.Sockets.TcpClient("127.0.0.1", settings.Port))
                using (var ssl = new SslStream(tcp.GetStream(), false, (sender, certificate, chain, errors) => certificate.Subject == "CN=localhost"))
                {
                    ssl.AuthenticateAsClient("localhost", null, SslProtocols.Tls12, false);
                    var request = Encoding.ASCII.GetBytes("GET /scripts/defaults.js HTTP/1.1\r\nHost: localhost\r\nUser-Agent: " + TestClient.ChromeAgent + "\r\n\r\n");
                    ssl.Write(request, 0, request.Length);
                    var buffer = new byte[4096];
                    // "1.." accepts HTTP/1.0 and 1.1. A single Read is enough because only the
                    // status line at the start is checked.
                    Assert.Matches("^HTTP/1.. 200", Encoding.ASCII.GetString(buffer, 0, ssl.Read(buffer, 0, buffer.Length)));
                }
            }
        }

        [Fact]
        public void LicenceRefusingSslOrProfilesRaisesLicenseError()
        {
            using (var server = new TestServer())
            {
                var errors = 0;
                server.Server.LicenseError += (object sender, object error, ref bool handled) => errors++;
                // The licence allows neither SSL nor custom profiles.
                server.Server.License = new LicenseInfo { UseSsl = false, CustomProfiles = false };
                server.TcpServer.SslProtocol = SslProtocols.Tls12;
                server.Open();
                // Opening with SSL is refused: the server stays inactive and raises the first
                // error.
                Assert.False(server.Server.Active);
                Assert.Equal(1, errors);

                // With SSL off the server opens, but logging in with a profile raises the second
                // error and fails.
                server.TcpServer.SslProtocol = SslProtocols.None;
                server.Server.UseProfiles = true;
                server.Server.Profiles.Add("alice", new Profile { Name = "alice", UserName = "alice", Password = "pw1" });
                server.Open();
                using (var client = new TestClient(server.Port))
                    Assert.StartsWith("LOGIN FAILED", client.Login("alice", "pw1"));
                Assert.Equal(2, errors);
            }
        }
    }
}
