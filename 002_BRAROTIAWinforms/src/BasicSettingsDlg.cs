using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.Winforms.Properties;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// The server settings: port, SSL, bandwidth, the default login and the profiles. It edits a
    /// copy of the server's ProfilesContainer; OK writes it back to the server.
    /// </summary>
    public class BasicSettingsDlg : Form
    {
        private NumericUpDown PortEdt;
        private CheckBox SslCheck;
        private TextBox CertificateEdt;
        private Button CertificateBtn;
        private TextBox CertificatePasswordEdt;
        private NumericUpDown BandwidthEdt;
        private CheckBox NoLimitCheck;
        private TextBox UserNameEdt;
        private TextBox PasswordEdt;
        private CheckBox UseProfilesCheck;
        private ListView ProfilesList;
        private TextBox ProfileUserNameEdt;
        private TextBox ProfilePasswordEdt;
        private CheckBox ProfileEnabledCheck;
        private Button AddBtn;
        private Button EditBtn;
        private Button DeleteBtn;
        private Button OkBtn;
        private Button CancelBtn;
        private OpenFileDialog OpenCertificate;

        private ProfilesContainer _settings;

        public BasicSettingsDlg()
        {
            InitializeComponent();
        }

        public BraveNorServer Server { get; set; }

        /// <summary>
        /// The profile whose password and Enabled the fields edit.
        /// </summary>
        private Profile SelectedProfile
        {
            get { return ProfilesList.SelectedItems.Count == 0 ? null : (Profile)ProfilesList.SelectedItems[0].Tag; }
        }

        public void SetValues(BraveNorServer server)
        {
            Server = server;
            // A JSON copy, so Cancel leaves the server's profiles as they were.
            _settings = JsonComponentUtil.LoadFromJson<ProfilesContainer>(JsonComponentUtil.GetJsonFrom<ProfilesContainer>(MWMLicenseManager.GetSettings(server)));
            PortEdt.Value = _settings.Port;
            SslCheck.Checked = _settings.UseSSL;
            CertificateEdt.Text = _settings.SSLCertificate;
            CertificatePasswordEdt.Text = _settings.SSLPassword;
            BandwidthEdt.Value = _settings.MaximumBandWidth;
            NoLimitCheck.Checked = _settings.NoBandwidthLimitation;
            UserNameEdt.Text = _settings.DefaultProfile.UserName;
            PasswordEdt.Text = _settings.DefaultProfile.Password;
            UseProfilesCheck.Checked = _settings.UseProfiles;
            ProfilesList.Items.Clear();
            foreach (var profile in _settings.Profiles)
                AddRow(profile);
        }

        private ListViewItem AddRow(Profile profile)
        {
            var item = ProfilesList.Items.Add(profile.UserName);
            item.SubItems.Add(profile.Enabled ? "Yes" : "No");
            item.Tag = profile;
            return item;
        }

        private void ProfilesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            var profile = SelectedProfile;
            EditBtn.Enabled = DeleteBtn.Enabled = ProfileEnabledCheck.Enabled = profile != null;
            if (profile == null)
                return;
            ProfileUserNameEdt.Text = profile.UserName;
            ProfilePasswordEdt.Text = profile.Password;
            ProfileEnabledCheck.Checked = profile.Enabled;
        }

        private void ProfilePasswordEdt_TextChanged(object sender, EventArgs e)
        {
            if (SelectedProfile != null)
                SelectedProfile.Password = ProfilePasswordEdt.Text;
        }

        private void ProfileEnabledCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedProfile == null)
                return;
            SelectedProfile.Enabled = ProfileEnabledCheck.Checked;
            ProfilesList.SelectedItems[0].SubItems[1].Text = ProfileEnabledCheck.Checked ? "Yes" : "No";
        }

        /// <summary>
        /// A new enabled profile under the typed user name, made unique; it is selected, so the
        /// password typed next is its own.
        /// </summary>
        private void AddBtn_Click(object sender, EventArgs e)
        {
            var userName = _settings.GetUserName(ProfileUserNameEdt.Text.Trim() == "" ? "User" : ProfileUserNameEdt.Text.Trim());
            var profile = new Profile { Name = userName, UserName = userName, Password = "", Enabled = true };
            _settings.Profiles.Add(profile);
            AddRow(profile).Selected = true;
            ProfilePasswordEdt.Focus();
        }

        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            if (SelectedProfile == null)
                return;
            _settings.Profiles.Remove(SelectedProfile);
            ProfilesList.Items.Remove(ProfilesList.SelectedItems[0]);
        }

        /// <summary>
        /// Permissions, confirmations and default folders of the selected profile, in SettingsDlg.
        /// </summary>
        private void EditBtn_Click(object sender, EventArgs e)
        {
            if (SelectedProfile == null)
                return;
            using (var dlg = new SettingsDlg())
            {
                dlg.SetValues(Server, SelectedProfile);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                _settings.Profiles[_settings.Profiles.IndexOf(SelectedProfile)] = dlg.CurrentProfile;
                ProfilesList.SelectedItems[0].Tag = dlg.CurrentProfile;
            }
        }

        private void CertificateBtn_Click(object sender, EventArgs e)
        {
            if (OpenCertificate.ShowDialog(this) == DialogResult.OK)
                CertificateEdt.Text = OpenCertificate.FileName;
        }

        private void NoLimitCheck_CheckedChanged(object sender, EventArgs e)
        {
            BandwidthEdt.Enabled = !NoLimitCheck.Checked;
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            _settings.Port = (ushort)PortEdt.Value;
            _settings.UseSSL = SslCheck.Checked;
            _settings.SSLCertificate = CertificateEdt.Text;
            _settings.SSLPassword = CertificatePasswordEdt.Text;
            _settings.MaximumBandWidth = (int)BandwidthEdt.Value;
            _settings.NoBandwidthLimitation = NoLimitCheck.Checked;
            _settings.DefaultProfile.UserName = UserNameEdt.Text;
            _settings.DefaultProfile.Password = PasswordEdt.Text;
            _settings.UseProfiles = UseProfilesCheck.Checked;
            try
            {
                // The certificate loads as the TcpServer will load it, before anything is applied.
                if (_settings.SSLCertificate != "" && _settings.SSLPassword != "")
                    new X509Certificate2(_settings.SSLCertificate, _settings.SSLPassword).Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Certificate");
                return;
            }
            MWMLicenseManager.ApplySettings(Server, _settings);
            DialogResult = DialogResult.OK;
        }

        private static Label NewLabel(string text, int x, int y)
        {
            return new Label { Location = new Point(x, y), Text = text, AutoSize = true };
        }

        private static Button NewButton(string name, string text, Image image, int x, int y)
        {
            return new Button { Name = name, Location = new Point(x, y), Size = new Size(72, 52), Text = text, Image = image, TextImageRelation = TextImageRelation.ImageAboveText };
        }

        private void InitializeComponent()
        {
            this.PortEdt = new NumericUpDown { Name = "PortEdt", Location = new Point(150, 12), Maximum = 65535, Minimum = 1, Value = 1 };
            this.SslCheck = new CheckBox { Name = "SslCheck", Location = new Point(70, 20), Text = "Use SSL", AutoSize = true };
            this.CertificateEdt = new TextBox { Name = "CertificateEdt", Location = new Point(200, 45), Size = new Size(250, 20) };
            this.CertificateBtn = new Button { Name = "CertificateBtn", Location = new Point(455, 44), Size = new Size(30, 22), Text = "..." };
            this.CertificatePasswordEdt = new TextBox { Name = "CertificatePasswordEdt", Location = new Point(200, 71), Size = new Size(250, 20), PasswordChar = '*' };
            this.BandwidthEdt = new NumericUpDown { Name = "BandwidthEdt", Location = new Point(150, 152), Maximum = 1000000 };
            this.NoLimitCheck = new CheckBox { Name = "NoLimitCheck", Location = new Point(290, 153), Text = "No limit", AutoSize = true };
            this.UserNameEdt = new TextBox { Name = "UserNameEdt", Location = new Point(160, 19), Size = new Size(200, 20) };
            this.PasswordEdt = new TextBox { Name = "PasswordEdt", Location = new Point(160, 47), Size = new Size(200, 20), PasswordChar = '*' };
            this.UseProfilesCheck = new CheckBox { Name = "UseProfilesCheck", Location = new Point(12, 272), Text = "Use profiles", AutoSize = true };
            this.ProfilesList = new ListView { Name = "ProfilesList", Location = new Point(10, 20), Size = new Size(240, 160), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
            this.ProfileUserNameEdt = new TextBox { Name = "ProfileUserNameEdt", Location = new Point(258, 36), Size = new Size(226, 20) };
            this.ProfilePasswordEdt = new TextBox { Name = "ProfilePasswordEdt", Location = new Point(258, 78), Size = new Size(226, 20), PasswordChar = '*' };
            this.ProfileEnabledCheck = new CheckBox { Name = "ProfileEnabledCheck", Location = new Point(258, 104), Text = "Enabled", AutoSize = true, Enabled = false };
            this.AddBtn = NewButton("AddBtn", "Add", Resources._1439231579_add_user, 258, 128);
            this.EditBtn = NewButton("EditBtn", "Edit", Resources._1439230915_edit_property, 335, 128);
            this.DeleteBtn = NewButton("DeleteBtn", "Delete", Resources._1439231598_icon_trash_a, 412, 128);
            this.EditBtn.Enabled = this.DeleteBtn.Enabled = false;
            this.OkBtn = new Button { Name = "OkBtn", Location = new Point(352, 505), Text = "OK" };
            this.CancelBtn = new Button { Name = "CancelBtn", Location = new Point(433, 505), Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.OpenCertificate = new OpenFileDialog { Filter = "Certificates (*.pfx)|*.pfx|All files (*.*)|*.*", Title = "SSL certificate" };
            this.ProfilesList.Columns.Add("User name", 150);
            this.ProfilesList.Columns.Add("Enabled", 80);

            this.ProfilesList.SelectedIndexChanged += new EventHandler(this.ProfilesList_SelectedIndexChanged);
            this.ProfilesList.DoubleClick += new EventHandler(this.EditBtn_Click);
            this.ProfilePasswordEdt.TextChanged += new EventHandler(this.ProfilePasswordEdt_TextChanged);
            this.ProfileEnabledCheck.CheckedChanged += new EventHandler(this.ProfileEnabledCheck_CheckedChanged);
            this.AddBtn.Click += new EventHandler(this.AddBtn_Click);
            this.EditBtn.Click += new EventHandler(this.EditBtn_Click);
            this.DeleteBtn.Click += new EventHandler(this.DeleteBtn_Click);
            this.CertificateBtn.Click += new EventHandler(this.CertificateBtn_Click);
            this.NoLimitCheck.CheckedChanged += new EventHandler(this.NoLimitCheck_CheckedChanged);
            this.OkBtn.Click += new EventHandler(this.OkBtn_Click);

            var sslGroup = new GroupBox { Location = new Point(12, 40), Size = new Size(496, 102), Text = "SSL" };
            sslGroup.Controls.Add(new PictureBox { Location = new Point(10, 20), Size = new Size(48, 48), Image = Resources.Security_Security_Ssl_icon_48 });
            sslGroup.Controls.Add(NewLabel("Certificate (.pfx)", 70, 48));
            sslGroup.Controls.Add(NewLabel("Certificate password", 70, 74));
            sslGroup.Controls.AddRange(new Control[] { SslCheck, CertificateEdt, CertificateBtn, CertificatePasswordEdt });

            var loginGroup = new GroupBox { Location = new Point(12, 182), Size = new Size(496, 80), Text = "Default login" };
            loginGroup.Controls.Add(new PictureBox { Location = new Point(10, 20), Size = new Size(32, 32), Image = Resources._1439232011_lock });
            loginGroup.Controls.Add(NewLabel("User name", 70, 22));
            loginGroup.Controls.Add(NewLabel("Password", 70, 50));
            loginGroup.Controls.AddRange(new Control[] { UserNameEdt, PasswordEdt });

            var profilesGroup = new GroupBox { Location = new Point(12, 296), Size = new Size(496, 196), Text = "Profiles" };
            profilesGroup.Controls.Add(NewLabel("User name", 258, 20));
            profilesGroup.Controls.Add(NewLabel("Password", 258, 62));
            profilesGroup.Controls.AddRange(new Control[] { ProfilesList, ProfileUserNameEdt, ProfilePasswordEdt, ProfileEnabledCheck, AddBtn, EditBtn, DeleteBtn });

            this.Controls.Add(NewLabel("Port", 12, 14));
            this.Controls.Add(NewLabel("Bandwidth (Kbit/s)", 12, 154));
            this.Controls.AddRange(new Control[] { PortEdt, sslGroup, BandwidthEdt, NoLimitCheck, loginGroup, UseProfilesCheck, profilesGroup, OkBtn, CancelBtn });
            this.AcceptButton = this.OkBtn;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new Size(520, 540);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BasicSettingsDlg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Settings";
        }
    }
}
