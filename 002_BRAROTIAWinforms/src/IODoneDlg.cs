using System;
using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Tells that a transfer has finished and offers to open the file or show it in its folder.
    /// </summary>
    public class IODoneDlg : Form
    {
        private Label UserInfo;
        private Label FileInfo;
        private PictureBox pictureBox1;
        private PictureBox OpenBtn;
        private PictureBox BrowseBtn;
        private Panel panel3;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        public IODoneDlg()
        {
            InitializeComponent();
        }

        protected IO IO { get; set; }

        public void SetValue(IO io, string text)
        {
            IO = io;
            UserInfo.Text = text;
            FileInfo.Text = io.PhysicalAddress;
        }

        private void OpenBtn_Click(object sender, EventArgs e)
        {
            IO.Open();
            Close();
        }

        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            IO.Browse();
            Close();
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
            this.UserInfo = new Label { Location = new Point(70, 9), Size = new Size(340, 25), Text = "UserInfo" };
            this.FileInfo = new Label { Location = new Point(70, 36), Size = new Size(340, 30), Text = "FileInfo" };
            this.BrowseBtn = new PictureBox { Cursor = Cursors.Hand, Dock = DockStyle.Right, Image = Properties.Resources.OpenInExplorer, Padding = new Padding(4), SizeMode = PictureBoxSizeMode.AutoSize };
            this.OpenBtn = new PictureBox { Cursor = Cursors.Hand, Dock = DockStyle.Right, Image = Properties.Resources.Open, Padding = new Padding(4), SizeMode = PictureBoxSizeMode.AutoSize };
            this.panel3 = new Panel { Dock = DockStyle.Bottom, Size = new Size(420, 56) };
            this.toolTip1.SetToolTip(this.BrowseBtn, "Open in Explorer");
            this.toolTip1.SetToolTip(this.OpenBtn, "Open");
            this.BrowseBtn.Click += new EventHandler(this.BrowseBtn_Click);
            this.OpenBtn.Click += new EventHandler(this.OpenBtn_Click);
            this.panel3.Controls.Add(this.BrowseBtn);
            this.panel3.Controls.Add(this.OpenBtn);
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 124);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.UserInfo);
            this.Controls.Add(this.FileInfo);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IODoneDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "File Transfer";
            this.TopMost = true;
        }
    }
}
