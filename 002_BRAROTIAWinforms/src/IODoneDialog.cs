using System;
using System.ComponentModel;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Tells the desktop user that a transfer has finished, in an IODoneDlg on the UI thread.
    /// </summary>
    [DesignTimeVisible(true)]
    public class IODoneDialog : DialogBase, IIODone
    {
        public string Text { get; set; } = "File Transfer has completed";

        public void CreateAndShowForm(IO io)
        {
            var dlg = new IODoneDlg();
            dlg.SetValue(io, Text);
            dlg.Show();
        }

        public void ShowDialog(IO io)
        {
            UIControl.Invoke(new Action<IO>(CreateAndShowForm), io);
        }
    }
}
