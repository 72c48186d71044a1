/*
 * Shows a session's requested access rights as checkboxes, lets the user grant some of them or
 * deny, and reports the result through the server's SetPermission. SetValues must run first. It
 * stores the session and decides whether the request needs confirmation. It also ticks and enables
 * each box from the request and the session's allowed rights, and it may settle the request at
 * once through the accept path. Accept, deny, Enter and Escape each send one result and set
 * ValueProvided before closing. Closing while ValueProvided is still false sends an empty grant
 * instead.
 */
using System;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    public partial class PermissionRequestDlg : Form
    {
        public PermissionRequestDlg()
        {
            InitializeComponent();
        }

        public BRAROTIA.BraveNor.ClientAccessPermissions Permissions { get; set; }
        public string ScreenName { get; set; }
        /// <summary>
        /// True once a result has been sent or none needs asking. FormClosed reads it so that it
        /// does not send a second, empty grant after a handler has already answered.
        /// </summary>
        public bool ValueProvided = false;
        /// <summary>
        /// Its Parent must be a BraveNorServer, because every handler that reports a result casts
        /// it. So SetValues has to run before the form can be accepted, denied or closed.
        /// </summary>
        public BRAROTIA.BraveNor.BRAROTIASession Session { get; set; }

        /// <summary>
        /// initText is a format string whose {0} becomes the session user name and {1} its IP
        /// address. With dontProvideValue true, a request that needs no confirmation is still left
        /// for the user instead of being accepted at once.
        /// </summary>
        public void SetValues(BRAROTIA.BraveNor.BRAROTIASession session, string screenName,
            BRAROTIA.BraveNor.ClientAccessPermissions permissions, string initText, bool dontProvideValue = false)
        {
            Session = session;
            ScreenName = screenName;
            Permissions = permissions;
            ValueProvided = true;

            // Example: IODownload requested, listed in PermissionsToConfirm and absent from
            // session.Client.Permissions clears ValueProvided, so the dialog waits for the user.
            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IODownload)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IODownload)) == 0
                )
                ValueProvided = false;

            // One right that is requested, listed for confirmation and not already held by the
            // client is enough to require the prompt. These checks only ever clear the flag.
            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOUpload)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOUpload)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOList)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOList)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Keyboard)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Keyboard)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Mouse)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Mouse)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.SetClipboard)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.SetClipboard)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.GetClipboard)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.GetClipboard)) == 0
                )
                ValueProvided = false;

            if (((permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Touch)
                & session.PermissionsToConfirm) > 0
                && ((session.Client.Permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Touch)) == 0
                )
                ValueProvided = false;

            // Each box starts ticked exactly when its bit is in the request. For example, a
            // request of IOList|Mouse ticks only Browse and Mouse.
            downloadCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IODownload) > 0;
            uploadCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOUpload) > 0;
            listCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.IOList) > 0;
            keyboardCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Keyboard) > 0;
            mouseCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Mouse) > 0;
            touchCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.Touch) > 0;
            SetClipboardCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.SetClipboard) > 0;
            GetClipboardCheck.Checked = (permissions & BRAROTIA.BraveNor.ClientAccessPermissions.GetClipboard) > 0;

            // A box is enabled only when GetPermissionsHigh returns a positive value for that
            // right against session.PermissionsHigh. So the session's upper bound decides which
            // rights the user may grant.
            SetClipboardCheck.Enabled = BraveNorBase.GetPermissionsHigh(BraveNor.ClientAccessPermissions.SetClipboard,
                session.PermissionsHigh) > 0;

            GetClipboardCheck.Enabled = BraveNorBase.GetPermissionsHigh(BraveNor.ClientAccessPermissions.GetClipboard,
                session.PermissionsHigh) > 0;

            downloadCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.IODownload,
                session.PermissionsHigh)
                > 0;

            uploadCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.IOUpload,
                session.PermissionsHigh)
                > 0;

            listCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.IOList,
                session.PermissionsHigh)
                > 0;

            keyboardCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.Keyboard,
                session.PermissionsHigh)
                > 0;

            mouseCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.Mouse,
                session.PermissionsHigh)
                > 0;
            touchCheck.Enabled = BraveNorBase.GetPermissionsHigh(BRAROTIA.BraveNor.ClientAccessPermissions.Touch,
                session.PermissionsHigh)
                > 0;

            // Requested rights that the bound excludes are unticked, so accept never sends them.
            // For example, a Mouse request with the Mouse box disabled adds nothing to the grant.
            downloadCheck.Checked = downloadCheck.Checked && downloadCheck.Enabled;
            uploadCheck.Checked = uploadCheck.Checked && uploadCheck.Enabled;

            listCheck.Checked = listCheck.Checked && listCheck.Enabled;

            keyboardCheck.Checked = keyboardCheck.Checked && keyboardCheck.Enabled;
            mouseCheck.Checked = mouseCheck.Checked && mouseCheck.Enabled;
            touchCheck.Checked = touchCheck.Checked && touchCheck.Enabled;

            SetClipboardCheck.Checked = SetClipboardCheck.Checked && SetClipboardCheck.Enabled;
            GetClipboardCheck.Checked = GetClipboardCheck.Checked && GetClipboardCheck.Enabled;


            // When none of the rights is allowed, the request resolves to no rights without asking.
            if (!(downloadCheck.Enabled || uploadCheck.Enabled || listCheck.Enabled || keyboardCheck.Enabled || mouseCheck.Enabled
                || touchCheck.Enabled || SetClipboardCheck.Enabled || GetClipboardCheck.Enabled))
            {
                // Every box is already unticked here, so the automatic accept below sends an empty
                // grant that matches this value.
                Permissions = 0;
                ValueProvided = true;
            }

            Info.Text = string.Format(initText, session.UserName, session.IPAddress);

            // The accept handler reads the boxes, so it must run after they are set. It sends the
            // grant and closes the form.
            if (ValueProvided && !dontProvideValue)
            {
                acceptBtn_Click(null, null);
            }
        }

        /// <summary>
        /// Closing by any route other than the handlers, such as the title bar, leaves
        /// ValueProvided false and so sends an empty grant. The form then disposes itself.
        /// </summary>
        private void PermissionRequestDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!ValueProvided)
                ((BRAROTIA.BraveNor.BraveNorServer)(Session.Parent)).SetPermission(Session, ScreenName, 0);

            this.Dispose();
        }

        /// <summary>
        /// Sends an empty grant and sets ValueProvided before Close, so that FormClosed does not
        /// send it a second time.
        /// </summary>
        private void denyBtn_Click(object sender, EventArgs e)
        {
            ((BRAROTIA.BraveNor.BraveNorServer)(Session.Parent)).SetPermission(Session, ScreenName, 0);
            ValueProvided = true;

            Close();
        }

        /// <summary>
        /// Builds the grant by OR-ing the bit of every ticked box. For example, Keyboard and Get
        /// Clipboard ticked gives Keyboard|GetClipboard. Permissions is updated to the value that
        /// is actually sent.
        /// </summary>
        private void acceptBtn_Click(object sender, EventArgs e)
        {
            BRAROTIA.BraveNor.ClientAccessPermissions perm =
                ((downloadCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.IODownload : 0)
                | (uploadCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.IOUpload : 0)
                | (listCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.IOList : 0)
                | (keyboardCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.Keyboard : 0)
                | (mouseCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.Mouse : 0)
                | (touchCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.Touch : 0)
                | (SetClipboardCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.SetClipboard : 0)
                | (GetClipboardCheck.Checked ? BRAROTIA.BraveNor.ClientAccessPermissions.GetClipboard : 0));

            Permissions = perm;


            ((BRAROTIA.BraveNor.BraveNorServer)(Session.Parent)).SetPermission(Session, ScreenName, Permissions);
            ValueProvided = true;

            Close();
        }

        private void fullAccessBtn_Click(object sender, EventArgs e)
        {
            ((BRAROTIA.BraveNor.BraveNorServer)(Session.Parent)).SetPermission(Session, ScreenName, BRAROTIA.BraveNor.ClientAccessPermissions.FullInteract);
            ValueProvided = true;

            Close();
        }

        private void advancedBtn_Click(object sender, EventArgs e)
        {
        }

        private void ioCheck_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void advancedPanel_Enter(object sender, EventArgs e)
        {

        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void PermissionRequestDlg_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// With KeyPreview set on the form, key presses reach this handler before the focused
        /// control. Enter (13) accepts with the current boxes and Escape (27) denies.
        /// </summary>
        private void PermissionRequestDlg_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
                acceptBtn_Click(null, null);

            if (e.KeyChar == (char)27)
                denyBtn_Click(null, null);
        }
    }
}
