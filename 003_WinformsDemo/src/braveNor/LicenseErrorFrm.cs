using System.Drawing;
using System.Windows.Forms;

namespace braveNor
{
    /// <summary>
    /// Lists what the licence refused, one LicenseErrorUC per issue in IssuePanel; OK asks to open
    /// the licence dialog.
    /// </summary>
    public class LicenseErrorFrm : Form
    {
        public Panel IssuePanel = new Panel { AutoScroll = true, Location = new Point(12, 36), Size = new Size(360, 120) };

        public LicenseErrorFrm()
        {
            var infoLbl = new Label { Location = new Point(12, 12), AutoSize = true, Text = "Your licence does not allow:" };
            var okBtn = new Button { Location = new Point(216, 165), Size = new Size(75, 23), Text = "License...", DialogResult = DialogResult.OK };
            var closeBtn = new Button { Location = new Point(297, 165), Size = new Size(75, 23), Text = "Close", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { infoLbl, IssuePanel, okBtn, closeBtn });
            AcceptButton = okBtn;
            CancelButton = closeBtn;
            ClientSize = new Size(384, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "braveNor License";
            TopMost = true;
        }

        public BRAROTIA.License.LicenseInfo LicenseInfo { get; set; }
    }
}
