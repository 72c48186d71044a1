using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Authentication;
using System.Windows.Forms;
using braveNor;
using BRAROTIA.BraveNor;
using BRAROTIA.Connection;
using BRAROTIA.Winforms;
using WinformsDemo;
using Xunit;

namespace BRAROTIA.Tests
{
    [Collection("Desktop program")]
    public class DesktopProgramTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "brarotia-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A server as Form1_Load leaves it before LoadSettings: the three profiles already added.
        /// </summary>
        private static BraveNorServer NewServer()
        {
            var server = new BraveNorServer { TcpServer = new TcpServer { Port = 16500 }, Username = "Admin" };
            foreach (var name in new[] { "Viewer", "Support", "Student" })
                server.Profiles.Add(name, new Profile { Name = name, UserName = name, Enabled = false });
            return server;
        }

        private static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void FirstRunWizardSetsProfilesThatLaterRunsLoad()
        {
            var server = NewServer();
            var manager = new MWMLicenseManager { Folder = _folder };
            Assert.False(manager.LoadSettings(server));

            using (var wizard = new RunForFirstTime())
            {
                wizard.SetValue(server);
                var viewer = wizard.Controls.Find("ProfilePasswordUC", true).Cast<ProfilePasswordUC>().Single(row => row.ProfileLbl.Text == "Viewer");
                viewer.PasswordEdt.Text = "view1";
                viewer.EnabledEdt.Checked = true;
                Call(wizard, "OkBtn_Click");
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
            manager.SaveSettings(server);

            var next = NewServer();
            Assert.True(new MWMLicenseManager { Folder = _folder }.LoadSettings(next));
            Assert.Equal("view1", next.Profiles["Viewer"].Password);
            Assert.True(next.Profiles["Viewer"].Enabled);
            Assert.False(next.Profiles["Student"].Enabled);
        }

        [Fact]
        public void SettingsAreSavedAndLoadedBackIntoTheSameProfiles()
        {
            var saved = NewServer();
            saved.TcpServer.Port = 17001;
            saved.TcpServer.SslProtocol = SslProtocols.Tls12;
            saved.BandWidthInKbits = 256;
            saved.UseProfiles = true;
            saved.Password = "secret";
            saved.Profiles["Support"].Password = "sup";
            new MWMLicenseManager { Folder = _folder }.SaveSettings(saved);

            var loaded = NewServer();
            var support = loaded.Profiles["Support"];
            new MWMLicenseManager { Folder = _folder }.LoadSettings(loaded);

            Assert.Equal(17001, loaded.TcpServer.Port);
            Assert.Equal(SslProtocols.Tls12, loaded.TcpServer.SslProtocol);
            Assert.Equal(256, loaded.BandWidthInKbits);
            Assert.True(loaded.UseProfiles);
            Assert.Equal("secret", loaded.Password);
            Assert.Equal(3, loaded.Profiles.Count);
            Assert.Same(support, loaded.Profiles["Support"]);
            Assert.Equal("sup", support.Password);
        }

        [Fact]
        public void MainWindowStartsCountsTheRunAndSavesUsageOnExit()
        {
            new MWMLicenseManager { Folder = _folder }.SaveSettings(NewServer());
            var form = new MWMMain { LicenseManager = new MWMLicenseManager { Folder = _folder } };
            try
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal(1, form.LicenseManager.License.LicenseUsage.Today.Run);
                Assert.Equal("Free License with 5 Sessions Limit", form.Controls.Find("LicenseText", true)[0].Text);

                var menu = form.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().ToDictionary(item => item.Text);
                var links = form.Controls.Find("LinksText", true)[0];
                menu["Links"].PerformClick();
                Assert.True(links.Visible);
                Assert.Contains(NetworkTools.NetworkIsAvailable() ? ":16500" : "Not connected", links.Text);
                menu["Links"].PerformClick();
                Assert.False(links.Visible);

                form.Close();
                Assert.False(form.Visible);
                menu["Show"].PerformClick();
                Assert.True(form.Visible);

                menu["Exit"].PerformClick();
                Assert.True(form.IsDisposed);
                var next = new MWMLicenseManager { Folder = _folder };
                next.LoadLicense();
                Assert.Equal(1, next.License.LicenseUsage.Today.Run);
            }
            finally
            {
                form.PipeServer?.Dispose();
                form.Dispose();
            }
        }

        [Fact]
        public void MainWindowClosesWhenWindowsShutsDown()
        {
            using (var form = new MWMMain())
            {
                var closing = new FormClosingEventArgs(CloseReason.WindowsShutDown, false);
                typeof(Form).GetMethod("OnFormClosing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { closing });
                Assert.False(closing.Cancel);
            }
        }
    }
}
