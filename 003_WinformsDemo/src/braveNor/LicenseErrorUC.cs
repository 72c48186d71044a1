using System.Windows.Forms;

namespace braveNor
{
    /// <summary>
    /// One line of LicenseErrorFrm: a licence issue.
    /// </summary>
    public class LicenseErrorUC : UserControl
    {
        public Label Label = new Label { Dock = DockStyle.Fill };

        public LicenseErrorUC()
        {
            Controls.Add(Label);
            Height = 20;
        }
    }
}
