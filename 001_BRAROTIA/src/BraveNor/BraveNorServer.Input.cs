using System;
using System.Linq;
using System.Threading;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Remote input, rights and clipboard.
    /// </summary>
    public partial class BraveNorServer
    {
        /// <summary>
        /// MM/MD/MU/MC/MDB screen,x,y,button: x,y are pixels of the screen. For the wheel (S) MD is
        /// one notch up and MU one notch down.
        /// </summary>
        private void DoMouse(BRAROTIASession session, MouseCommand command)
        {
            var screen = GetScreen(session, command.ScreenName);
            if (!ComparePermissions(ClientAccessPermissions.Mouse, screen.Permissions))
                throw new AccessDeniedException("No mouse permission on " + screen.ScreenName);

            var button = command.Button;
            InputHandler.MouseMove(screen.Left + command.X, screen.Top + command.Y);
            switch (command.CommandType)
            {
                case CommandType.MouseDown:
                case CommandType.MouseUp:
                    var down = command.CommandType == CommandType.MouseDown;
                    if (button == MouseButton.Scroll)
                        InputHandler.MouseWheel(down);
                    else
                        InputHandler.MouseButton(button, down);
                    break;
                case CommandType.MouseClick:
                case CommandType.MouseDoubleClick:
                    if (button == MouseButton.Scroll)
                        break;
                    for (var i = command.CommandType == CommandType.MouseClick ? 1 : 2; i > 0; i--)
                    {
                        InputHandler.MouseButton(button, true);
                        InputHandler.MouseButton(button, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// KD/KU/KP code,char: code is a Windows virtual-key code, char the character or NULL.
        /// </summary>
        private void DoKeyboard(BRAROTIASession session, KeyboardCommand command)
        {
            if (!HasPermission(session, ClientAccessPermissions.Keyboard))
                throw new AccessDeniedException("No keyboard permission");

            if (command.CommandType != CommandType.KeyUp)
                InputHandler.Key(command.KeyCode, command.KeyChar, true);
            if (command.CommandType != CommandType.KeyDown)
                InputHandler.Key(command.KeyCode, command.KeyChar, false);
        }

        /// <summary>
        /// The rights of the active screen, or of any screen when none is active.
        /// </summary>
        private static bool HasPermission(BRAROTIASession session, ClientAccessPermissions permission)
        {
            var active = session.Screens.ActiveScreen;
            return session.Screens.Values.Any(screen => (active == null || screen.ScreenName == active) && ComparePermissions(permission, screen.Permissions));
        }

        /// <summary>
        /// ACCESS GET,screen and ACCESS SET,screen,perms; the client may only lower its rights.
        /// Both are answered with ACCESS SET,screen,perms.
        /// </summary>
        private void DoAccess(BRAROTIASession session, PermissionCommand command)
        {
            var screen = GetScreen(session, command.ScreenName);
            if (command.Direction == CommandDirection.Set)
            {
                screen.Permissions &= command.Permissions;
                UpdateClientPermissions(session);
            }
            SendPermissions(session, screen);
        }

        /// <summary>
        /// REQUESTPERMISSION screen,perms: rights within PermissionsHigh are granted at once, those
        /// in PermissionsToConfirm go to the desktop user, whose dialog answers through
        /// SetPermission.
        /// </summary>
        private void DoRequestPermission(BRAROTIASession session, Command command)
        {
            var screen = GetScreen(session, command.Values.Count > 0 ? command.Values[0] : null);
            var requested = Command.ExtractPermissions(command.Values.Count > 1 ? command.Values[1] : "");
            var wanted = requested & ~screen.Permissions & session.PermissionsHigh;
            var toConfirm = wanted & session.PermissionsToConfirm;

            screen.Permissions |= wanted & ~toConfirm;
            UpdateClientPermissions(session);
            SendPermissions(session, screen);

            if (toConfirm != ClientAccessPermissions.None)
                foreach (var dialog in GetConnectedObjects<IPermissionRequest>())
                    dialog.ShowDialog(session, screen.ScreenName, screen.Permissions | toConfirm);
        }

        /// <summary>
        /// The desktop user's answer: the rights the screen ("*" = every screen) gets, within
        /// PermissionsHigh; View stays. None is a denial and leaves the rights as they are.
        /// </summary>
        public void SetPermission(BRAROTIASession session, string screenName, ClientAccessPermissions permissions)
        {
            foreach (var screen in session.Screens.Values.Where(s => screenName == "*" || s.ScreenName == screenName).ToList())
            {
                if (permissions != ClientAccessPermissions.None)
                    screen.Permissions = (permissions & session.PermissionsHigh) | (screen.Permissions & ClientAccessPermissions.View);
                SendPermissions(session, screen);
            }
            UpdateClientPermissions(session);
            foreach (var users in GetConnectedObjects<IConnectedUsers>())
                users.UpdateUser(session);
        }

        /// <summary>
        /// session.Client.Permissions, which the dialogs read, holds every screen's rights.
        /// </summary>
        private static void UpdateClientPermissions(BRAROTIASession session)
        {
            session.Client.Permissions = session.Screens.Values.Aggregate(ClientAccessPermissions.None, (all, screen) => all | screen.Permissions);
        }

        /// <summary>
        /// CLIPBOARD GET,type answers CLIPBOARD GET,type,value; CLIPBOARD SET,type,value puts the
        /// text on the desktop's clipboard. BeforeGetClipboard/BeforeSetClipboard may do the work.
        /// </summary>
        private void DoClipboard(BRAROTIASession session, ClipboardCommand command)
        {
            var get = command.Direction == CommandDirection.Get;
            if (!HasPermission(session, get ? ClientAccessPermissions.GetClipboard : ClientAccessPermissions.SetClipboard))
                throw new AccessDeniedException("No clipboard permission");

            var context = new ClipboardContext { Session = session, ClipboardTypeString = command.ClipboardDataTypeString, Value = command.Value };
            var handled = false;
            if (get)
            {
                BeforeGetClipboard?.Invoke(this, context, ref handled);
                if (!handled)
                    RunOnSta(() => context.Value = System.Windows.Forms.Clipboard.GetText());
                var reply = new CommandBuilder("CLIPBOARD");
                reply.Add("GET");
                reply.Add(command.ClipboardDataTypeString);
                reply.Add(Convert.ToString(context.Value));
                SendCommand(session, reply);
            }
            else
            {
                BeforeSetClipboard?.Invoke(this, context, ref handled);
                if (!handled)
                    RunOnSta(() =>
                    {
                        if (string.IsNullOrEmpty(command.Value))
                            System.Windows.Forms.Clipboard.Clear();
                        else
                            System.Windows.Forms.Clipboard.SetText(command.Value);
                    });
            }
        }

        private static void RunOnSta(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw error;
        }

        /// <summary>
        /// KEYMAP layoutId,json: the host's key layout, sent when it differs from the last one sent.
        /// </summary>
        private void SendKeyMapping(BRAROTIASession session)
        {
            if (!session.KeyboardMapping.Changed())
                return;
            var reply = new CommandBuilder("KEYMAP");
            reply.Add(session.KeyboardMapping.KeyId);
            reply.Add(session.KeyboardMapping.Mappings.GetJsonFrom<System.Collections.Generic.List<KeyCodeMap>>());
            SendCommand(session, reply);
        }
    }
}
