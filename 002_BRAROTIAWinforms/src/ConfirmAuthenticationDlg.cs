using System;
using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Modal prompt: the tick lets a session log in (DialogResult.OK), the cross or closing the
    /// form turns it away.
    /// </summary>
    public class ConfirmAuthenticationDlg : Form
    {
        private Label UserInfo;
        private PictureBox pictureBox1;
        private PictureBox AcceptBtn;
        private PictureBox DenyBtn;
        private Panel panel3;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        public ConfirmAuthenticationDlg()
        {
            InitializeComponent();
        }

        public void SetValue(BRAROTIASession session, string text)
        {
            UserInfo.Text = String.Format(text, session.UserName, session.IPAddress);
        }

        private void AcceptBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void DenyBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new ToolTip(this.components);
            this.pictureBox1 = new PictureBox { Image = Properties.Resources.siteicon_64, Location = new Point(0, 0), SizeMode = PictureBoxSizeMode.AutoSize };
            this.UserInfo = new Label { Location = new Point(70, 9), Size = new Size(340, 50), Text = "UserInfo" };
            this.DenyBtn = new PictureBox { Cursor = Cursors.Hand, Dock = DockStyle.Right, Image = Properties.Resources._1439228563_cross, Padding = new Padding(4), SizeMode = PictureBoxSizeMode.AutoSize };
            this.AcceptBtn = new PictureBox { Cursor = Cursors.Hand, Dock = DockStyle.Right, Image = Properties.Resources._1439228568_tick, Padding = new Padding(4), SizeMode = PictureBoxSizeMode.AutoSize };
            this.panel3 = new Panel { Dock = DockStyle.Bottom, Size = new Size(420, 44) };
            this.toolTip1.SetToolTip(this.DenyBtn, "Deny");
            this.toolTip1.SetToolTip(this.AcceptBtn, "Accept");
            this.DenyBtn.Click += new EventHandler(this.DenyBtn_Click);
            this.AcceptBtn.Click += new EventHandler(this.AcceptBtn_Click);
            this.panel3.Controls.Add(this.DenyBtn);
            this.panel3.Controls.Add(this.AcceptBtn);
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 112);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.UserInfo);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmAuthenticationDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Connection";
            this.TopMost = true;
        }
    }
}
