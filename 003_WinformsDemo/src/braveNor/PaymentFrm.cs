using System.Drawing;
using System.Windows.Forms;

namespace braveNor
{
    /// <summary>
    /// Shows the purchase request key to send with a payment.
    /// </summary>
    public class PaymentFrm : Form
    {
        private readonly TextBox KeyEdt = new TextBox { Location = new Point(12, 32), Multiline = true, ReadOnly = true, Size = new Size(360, 60) };

        public PaymentFrm()
        {
            var closeBtn = new Button { Location = new Point(297, 100), Text = "Close", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { new Label { Location = new Point(12, 12), AutoSize = true, Text = "Purchase request key:" }, KeyEdt, closeBtn });
            CancelButton = closeBtn;
            ClientSize = new Size(384, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Purchase a License";
        }

        public string RequestKey
        {
            get { return KeyEdt.Text; }
            set { KeyEdt.Text = value; }
        }
    }
}
