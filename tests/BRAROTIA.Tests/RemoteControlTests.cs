using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.Winforms;
using Xunit;
using Cursor = System.Windows.Forms.Cursor;
using WinScreen = System.Windows.Forms.Screen;

namespace BRAROTIA.Tests
{
    public class RemoteControlTests
    {
        private static readonly string ScreenName = WinScreen.PrimaryScreen.DeviceName;

        /// <summary>
        /// Grants every request at once, without showing a dialog.
        /// </summary>
        private class GrantingDialog : IPermissionRequest
        {
            public void ShowDialog(BRAROTIASession session, string screenName, ClientAccessPermissions permissions)
            {
                ((BraveNorServer)session.Parent).SetPermission(session, screenName, permissions);
            }
        }

        [Fact]
        public void MouseCommandWithoutTheMouseRightIsRefused()
        {
            using (var server = new TestServer())
            {
                // Every interactive right except the mouse.
                server.Server.DefaultPermissions = ClientAccessPermissions.FullInteract & ~ClientAccessPermissions.Mouse;
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    // Moves the real cursor to a known point, so the check below shows that the
                    // refused command did not move it.
                    Cursor.Position = new Point(5, 5);
                    client.Send("MM " + ScreenName + ",50,60,L>");
                    client.Expect("ERROR PERMISSION");
                    Assert.Equal(new Point(5, 5), Cursor.Position);
                }
            }
        }

        [Fact]
        public void AcceptedRequestSendsAccessSetAndTheMouseMoves()
        {
            using (var server = new TestServer())
            {
                server.Server.DefaultPermissions = ClientAccessPermissions.View;
                // The session starts with View only. Mouse is granted only after confirmation,
                // which GrantingDialog gives at once.
                server.Server.PermissionsToConfirm = ClientAccessPermissions.Mouse;
                ((IConnectable)server.Server).Add(new GrantingDialog());
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    client.Send("REQUESTPERMISSION " + ScreenName + ",MOUSE=TRUE>");
                    client.Expect("ACCESS SET," + ScreenName + ",\"MOUSE=TRUE");
                    // The trailing ACCESS GET gives a reply to wait for, so the move is checked
                    // only after the server has sent that reply.
                    client.Send("MM " + ScreenName + ",70,80,L>ACCESS GET," + ScreenName + ">");
                    client.Expect("ACCESS SET");
                    Assert.Equal(new Point(70, 80), Cursor.Position);
                }
            }
        }

        [Fact]
        public void ClipboardGetAndSetPassThroughTheEvents()
        {
            using (var server = new TestServer())
            {
                object desktop = null;
                // handled = true keeps the system clipboard out, and the local variable plays its
                // part.
                server.Server.BeforeSetClipboard += (object sender, ClipboardContext context, ref bool handled) => { desktop = context.Value; handled = true; };
                // The added "!" shows that the value came back through this handler.
                server.Server.BeforeGetClipboard += (object sender, ClipboardContext context, ref bool handled) => { context.Value = desktop + "!"; handled = true; };
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    client.Send("CLIPBOARD SET,TEXT,hello>CLIPBOARD GET,TEXT>");
                    Assert.Equal("CLIPBOARD GET,TEXT,hello!", client.Expect("CLIPBOARD"));
                }
            }
        }

        [Fact]
        public void RemovedScreenCanBeAddedAgain()
        {
            // Built with a null parent, because only adding and removing are exercised.
            var screens = new ScreenCollection(null);
            screens.Add(ScreenName, WinScreen.PrimaryScreen);
            screens.Remove(ScreenName);
            // Adding a name again after its removal must not throw.
            screens.Add(ScreenName, WinScreen.PrimaryScreen).Dispose();
        }

        [Fact]
        public void CloseSessionTellsTheClient()
        {
            using (var server = new TestServer())
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    server.Server.CloseSession(server.Server.Sessions.ToList()[0]);
                    client.Expect("CLOSESESSION");
                    // The closed session is also removed from the server's list.
                    Assert.Equal(0, server.Server.Sessions.Count);
                }
            }
        }

        [Fact]
        public void TouchNeedingConfirmationWithinATouchOnlyCeilingIsAskedFor()
        {
            using (var server = new TestServer())
            using (var dialog = new PermissionRequestDialog { Server = server.Server })
            {
                server.Server.DefaultPermissions = ClientAccessPermissions.View;
                // The ceiling allows Touch and nothing more interactive, and Touch still needs
                // confirmation.
                server.Server.PermissionsHigh = ClientAccessPermissions.View | ClientAccessPermissions.Touch;
                server.Server.PermissionsToConfirm = ClientAccessPermissions.Touch;
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    client.Login();
                    // Runs on its own thread, because the dialog needs this thread to pump
                    // messages.
                    var access = Task.Factory.StartNew(() =>
                    {
                        client.Send("REQUESTPERMISSION " + ScreenName + ",TOUCH=TRUE>ACCESS GET," + ScreenName + ">");
                        client.Expect("ACCESS SET");
                        // The second ACCESS SET answers ACCESS GET and carries the resulting
                        // rights.
                        return client.Expect("ACCESS SET");
                    }, TaskCreationOptions.LongRunning);
                    // Pumps messages so the dialog can open. Stops when both replies have arrived
                    // or after 15 s.
                    for (var deadline = DateTime.Now.AddSeconds(15); !access.IsCompleted && DateTime.Now < deadline; Thread.Sleep(10))
                        Application.DoEvents();
                    var asked = Application.OpenForms.OfType<PermissionRequestDlg>().SingleOrDefault();
                    // Closing the dialog without granting leaves Touch off.
                    asked?.Close();
                    Assert.NotNull(asked);
                    Assert.Contains("TOUCH=FALSE", access.Result);
                }
            }
        }
    }
}
