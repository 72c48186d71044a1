using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.BraveNor.Proxy;

namespace braveNor
{
    /// <summary>
    /// Shows the links of an accepted invitation.
    /// </summary>
    public class InvitationResultFrm : Form
    {
        private readonly TextBox LinksText = new TextBox { Location = new Point(12, 12), Multiline = true, ReadOnly = true, Size = new Size(460, 110) };

        public InvitationResultFrm()
        {
            var okBtn = new Button { Location = new Point(397, 130), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { LinksText, okBtn });
            AcceptButton = okBtn;
            ClientSize = new Size(484, 165);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Invitation";
        }

        public void SetValue(Invitation invitation)
        {
            LinksText.Text = "Invitation for " + invitation.Email + "\r\nHost link: " + invitation.HostLink + "\r\nGuest link: " + invitation.GuestLink;
        }
    }
}
