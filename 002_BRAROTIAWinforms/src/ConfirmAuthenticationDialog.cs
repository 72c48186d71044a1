using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Asks the desktop user whether a session may log in. The server waits on its own thread
    /// while the ConfirmAuthenticationDlg is shown on the UI thread.
    /// </summary>
    [DesignTimeVisible(true)]
    public class ConfirmAuthenticationDialog : DialogBase, IConfirmAuthentication
    {
        /// <summary>
        /// {0} user name, {1} address.
        /// </summary>
        public string Text { get; set; } = "User {0} on {1} requesting to authorize to your computer";

        public bool AskUser(BRAROTIASession session)
        {
            using (var dlg = new ConfirmAuthenticationDlg())
            {
                dlg.SetValue(session, Text);
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }

        public bool ShowDialog(BRAROTIASession session)
        {
            return (bool)UIControl.Invoke(new Func<BRAROTIASession, bool>(AskUser), session);
        }
    }
}
