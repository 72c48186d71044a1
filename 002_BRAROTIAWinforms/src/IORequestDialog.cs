using System;
using System.ComponentModel;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Asks the desktop user to accept a transfer: a FileRequestDlg shown on the UI thread, which
    /// answers the server with AcceptIO or CancelIO.
    /// </summary>
    [DesignTimeVisible(true)]
    public class IORequestDialog : DialogBase, IIORequest
    {
        /// <summary>
        /// {0} user name, {1} address, {2} UPLOAD or DOWNLOAD.
        /// </summary>
        public string Text { get; set; } = "User {0} on {1} requesting to {2} the following file";

        public void CreateAndShowForm(IO io)
        {
            var dlg = new FileRequestDlg();
            dlg.SetValue(io, Text);
            dlg.Show();
        }

        public void ShowDialog(IO io)
        {
            UIControl.Invoke(new Action<IO>(CreateAndShowForm), io);
        }
    }
}
