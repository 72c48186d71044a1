using System;
using System.Drawing;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace braveNor
{
    /// <summary>
    /// The first-run wizard: a user name, password and enabled flag for each of the Viewer,
    /// Support and Student profiles. OK writes them into the server's profiles.
    /// </summary>
    public class RunForFirstTime : Form
    {
        private static readonly string[] ProfileNames = { "Viewer", "Support", "Student" };

        private Label InfoLbl;
        private FlowLayoutPanel RowsPanel;
        private Button OkBtn;
        private Button CancelBtn;

        public RunForFirstTime()
        {
            InitializeComponent();
        }

        public BraveNorServer Server { get; set; }

        public void SetValue(BraveNorServer server)
        {
            Server = server;
            foreach (var name in ProfileNames)
            {
                var row = new ProfilePasswordUC { Profile = server.Profiles[name] };
                row.ProfileLbl.Text = row.Profile.Name;
                row.UsernameEdt.Text = row.Profile.UserName;
                row.PasswordEdt.Text = row.Profile.Password;
                row.EnabledEdt.Checked = row.Profile.Enabled;
                RowsPanel.Controls.Add(row);
            }
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            foreach (ProfilePasswordUC row in RowsPanel.Controls)
            {
                row.Profile.UserName = row.UsernameEdt.Text;
                row.Profile.Password = row.PasswordEdt.Text;
                row.Profile.Enabled = row.EnabledEdt.Checked;
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.InfoLbl = new Label { Dock = DockStyle.Top, Height = 44, Padding = new Padding(8), Text = "Welcome. Set a password for each profile that may connect to this computer, and enable the ones to use." };
            this.RowsPanel = new FlowLayoutPanel { Dock = DockStyle.Top, FlowDirection = FlowDirection.TopDown, Height = 110, WrapContents = false };
            this.OkBtn = new Button { Location = new Point(352, 165), Text = "OK" };
            this.CancelBtn = new Button { Location = new Point(433, 165), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            this.Controls.AddRange(new Control[] { OkBtn, CancelBtn, RowsPanel, InfoLbl });
            this.AcceptButton = this.OkBtn;
            this.CancelButton = this.CancelBtn;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 200);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RunForFirstTime";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "braveNor - First Run";
            this.ResumeLayout(false);
        }
    }
}
