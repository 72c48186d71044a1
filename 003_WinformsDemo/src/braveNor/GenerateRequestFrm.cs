using System.Drawing;
using System.Windows.Forms;

namespace braveNor
{
    /// <summary>
    /// Asks for the e-mail address a licence is registered with; RegCodePanel holds the request
    /// code.
    /// </summary>
    public class GenerateRequestFrm : Form
    {
        public TextBox EmailEdt = new TextBox { Location = new Point(110, 12), Size = new Size(260, 20) };
        public Panel RegCodePanel = new Panel { Location = new Point(12, 40), Size = new Size(360, 60) };
        public TextBox RegCodeEdt = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true };

        public GenerateRequestFrm()
        {
            var okBtn = new Button { Location = new Point(216, 110), Text = "OK", DialogResult = DialogResult.OK };
            var cancelBtn = new Button { Location = new Point(297, 110), Text = "Cancel", DialogResult = DialogResult.Cancel };
            RegCodePanel.Controls.Add(RegCodeEdt);
            Controls.AddRange(new Control[] { new Label { Location = new Point(12, 15), AutoSize = true, Text = "Registration email" }, EmailEdt, RegCodePanel, okBtn, cancelBtn });
            AcceptButton = okBtn;
            CancelButton = cancelBtn;
            ClientSize = new Size(384, 145);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "License Request";
        }
    }
}
