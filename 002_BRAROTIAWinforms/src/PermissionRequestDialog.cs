/*
 * Asks the user about a session's permission request by showing a PermissionRequestDlg. ShowDialog
 * runs CreateAndShowForm on the thread that created the dialog through UIControl.Invoke, and waits
 * until it returns. The dialog is shown modelessly, with Text as its message pattern.
 */
using System.ComponentModel;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// This matches CreateAndShowForm's signature, so that method can be handed to Control.Invoke
    /// with its three arguments.
    /// </summary>
    public delegate void PermissionDialog(BRAROTIASession session, string screenName, ClientAccessPermissions permission);

    [DesignTimeVisible(true)]
    public class PermissionRequestDialog  : DialogBase, IPermissionRequest, IHScopeBase
    {
        #region Properties
        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        #endregion
        #region Fields
        private string _text = "User {0} on {1} requesting the following permissions";
        #endregion
        public PermissionRequestDialog()
        {
            // UIControl is made here, so this object must be created on the UI thread.
        }

        public void Close()
        {
            
        }

        public void CreateAndShowForm(BRAROTIASession session, string screenName, ClientAccessPermissions permissions)
        {
            PermissionRequestDlg dlg = new PermissionRequestDlg();
            dlg.SetValues(session, screenName, permissions, this.Text, false);
            // The form is shown only when SetValues leaves ValueProvided false; otherwise nothing
            // is displayed.
            if (!dlg.ValueProvided)
            {
                dlg.Show();
            }
        }

        public void ShowDialog(BRAROTIASession session, string screenName, ClientAccessPermissions permission)
        {
            this.UIControl.Invoke(new PermissionDialog(this.CreateAndShowForm), session, screenName, permission);
        }

        private void InitializeComponent()
        {
        }
    }
}
