using System;
using System.Drawing;
using System.Security.Authentication;
using System.Windows.Forms;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// The server settings: port, SSL, bandwidth and the profiles. OK writes the port, SSL,
    /// bandwidth and UseProfiles back to the server.
    /// </summary>
    public class BasicSettingsDlg : Form
    {
        private NumericUpDown PortEdt;
        private CheckBox SslCheck;
        private NumericUpDown BandwidthEdt;
        private CheckBox UseProfilesCheck;
        private ListBox ProfilesList;
        private Button OkBtn;
        private Button CancelBtn;

        public BasicSettingsDlg()
        {
            InitializeComponent();
        }

        public BraveNorServer Server { get; set; }

        public void SetValues(BraveNorServer server)
        {
            Server = server;
            PortEdt.Value = server.TcpServer.Port;
            SslCheck.Checked = server.TcpServer.SslProtocol != SslProtocols.None;
            BandwidthEdt.Value = server.BandWidthInKbits;
            UseProfilesCheck.Checked = server.UseProfiles;
            ProfilesList.Items.Clear();
            lock (server.Profiles.LockObject)
                for (var i = 0; i < server.Profiles.Count; i++)
                    ProfilesList.Items.Add(server.Profiles[i].UserName + (server.Profiles[i].Enabled ? "" : " (disabled)"));
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            Server.TcpServer.Port = (ushort)PortEdt.Value;
            Server.TcpServer.SslProtocol = SslCheck.Checked ? SslProtocols.Tls : SslProtocols.None;
            Server.BandWidthInKbits = (int)BandwidthEdt.Value;
            Server.UseProfiles = UseProfilesCheck.Checked;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.PortEdt = new NumericUpDown { Location = new Point(130, 12), Maximum = 65535, Minimum = 1, Value = 1 };
            this.SslCheck = new CheckBox { Location = new Point(130, 40), Text = "Use SSL", AutoSize = true };
            this.BandwidthEdt = new NumericUpDown { Location = new Point(130, 66), Maximum = 1000000 };
            this.UseProfilesCheck = new CheckBox { Location = new Point(130, 94), Text = "Use profiles", AutoSize = true };
            this.ProfilesList = new ListBox { Location = new Point(130, 120), Size = new Size(200, 80) };
            this.OkBtn = new Button { Location = new Point(174, 212), Text = "OK" };
            this.CancelBtn = new Button { Location = new Point(255, 212), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);
            this.Controls.Add(new Label { Location = new Point(12, 14), Text = "Port", AutoSize = true });
            this.Controls.Add(new Label { Location = new Point(12, 68), Text = "Bandwidth (Kbit/s)", AutoSize = true });
            this.Controls.Add(new Label { Location = new Point(12, 120), Text = "Profiles", AutoSize = true });
            this.Controls.AddRange(new Control[] { PortEdt, SslCheck, BandwidthEdt, UseProfilesCheck, ProfilesList, OkBtn, CancelBtn });
            this.AcceptButton = this.OkBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(344, 247);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BasicSettingsDlg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Settings";
        }
    }
}
