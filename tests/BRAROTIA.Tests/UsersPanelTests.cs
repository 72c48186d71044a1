using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Winforms;
using WinformsDemo;
using Xunit;

namespace BRAROTIA.Tests
{
    public class UsersPanelTests
    {
        /// <summary>
        /// On a thread of its own: the pool's few threads also serve the other tests' servers.
        /// </summary>
        private static Task<T> Run<T>(Func<T> work)
        {
            // LongRunning gives the work a dedicated thread instead of a pool thread.
            return Task.Factory.StartNew(work, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Pumps this thread's messages, so handlers that run on the window's thread can finish.
        /// Fails after 15 s.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            var deadline = DateTime.Now.AddSeconds(15);
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void MainWindowClipboardHandlersRunOnTheWindowsThread()
        {
            using (var server = new TestServer())
            using (var form = new MWMMain())
            {
                // Reading Handle creates the window, so calls can be marshalled onto this thread.
                Assert.NotEqual(IntPtr.Zero, form.Handle);
                foreach (var name in new[] { "Get", "Set" })
                {
                    var method = typeof(MWMMain).GetMethod("_braveNorServer1_Before" + name + "Clipboard", BindingFlags.Instance | BindingFlags.NonPublic);
                    var handler = (BeforeClipboardEvent)Delegate.CreateDelegate(typeof(BeforeClipboardEvent), form, method);
                    if (name == "Get") server.Server.BeforeGetClipboard += handler; else server.Server.BeforeSetClipboard += handler;
                }
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    var reply = Run(() =>
                    {
                        // SET comes before GET in one message, so GET must return the text just
                        // set.
                        client.Send("CLIPBOARD SET,TEXT,from the browser>CLIPBOARD GET,TEXT>");
                        return client.Expect("CLIPBOARD");
                    });
                    // The reply must not arrive while this thread is not pumping messages. This
                    // shows the handlers wait for the window's thread.
                    Assert.False(reply.Wait(500), "answered without the window's thread");
                    Pump(() => reply.IsCompleted);
                    Assert.Equal("CLIPBOARD GET,TEXT,from the browser", reply.Result);
                    Assert.Equal("from the browser", Clipboard.GetText());
                }
            }
        }

        /// <summary>
        /// A users panel on the server, shown on a form off the screen, which other tests capture and compare.
        /// </summary>
        private static Form ShowPanel(TestServer server, out ConnectedUsersPanel panel)
        {
            // Placed off the screen.
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(-2000, 0) };
            panel = new ConnectedUsersPanel { Dock = DockStyle.Fill };
            form.Controls.Add(panel);
            form.Show();
            // Server is set only after the form is shown.
            panel.Server = server.Server;
            return form;
        }

        [Fact]
        public void PanelListsTheSessionAndDisconnectClosesIt()
        {
            using (var server = new TestServer())
            using (ShowPanel(server, out var panel))
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    var login = Run(() => client.Login());
                    // Waits for both the login reply and the panel's row.
                    Pump(() => login.IsCompleted && panel.UsersList.Items.Count == 1);
                    var row = panel.UsersList.Items[0];
                    Assert.Equal("user", row.Text);
                    Assert.StartsWith("127.0.0.1", row.SubItems[1].Text);
                    Assert.Equal((int)BRAROTIA.Connection.DeviceTypes.Desktop, row.ImageIndex);

                    row.Selected = true;
                    panel.DisconnectButton.PerformClick();
                    // Waits for CLOSESESSION before checking that the row and the session are
                    // gone.
                    client.Expect("CLOSESESSION");
                    Assert.Empty(panel.UsersList.Items.Cast<ListViewItem>());
                    Assert.Equal(0, server.Server.Sessions.Count);
                }
            }
        }

        [Fact]
        public void DisposedPanelLeavesLaterLoginsAlone()
        {
            using (var server = new TestServer())
            {
                // The panel is disposed before any login. Its handlers must not stop later
                // sessions from working.
                ShowPanel(server, out _).Dispose();
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    client.Send("QUALITY GET>");
                    Assert.StartsWith("QUALITY SET", client.Expect(""));
                }
            }
        }
    }
}
