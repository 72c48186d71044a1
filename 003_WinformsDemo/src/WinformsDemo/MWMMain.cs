using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Pipes;
using System.Text;
using braveNor;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using BRAROTIA.License;
using BRAROTIA.BraveNor;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BRAROTIA.BraveNor.Proxy;
using BRAROTIA.Winforms;
using Timer = System.Windows.Forms.Timer;

namespace WinformsDemo
{
    public partial class MWMMain : Form
    {
        BRAROTIA.Winforms.MWMLicenseManager _licenseManager = new BRAROTIA.Winforms.MWMLicenseManager();
        
        public MWMLicenseManager LicenseManager
        {
            get
            {
                return _licenseManager;
            }
            set
            {
                _licenseManager = value;
            }
        }

        public DateTime StartTime { get; set; }

        public MWMMain()
        {

            LicenseManager.LoadLicense();
            InitializeComponent();
            connectedUsersPanel.UsersList.Columns[3].Width = -2;
            ioProgressPanel.IOList.Columns[3].Width = -2;

        }

        public void AddText(StringBuilder sb, string caption, string value)
        {

            if (sb.Length > 1)
            {
                sb.Append(",");
            }
            sb.Append(caption + " " + value);
        }

        public void UpdateLicenseText()
        {


            var sb = new StringBuilder();

            if (LicenseManager.License.Expired)
            {
                LicenseText.ForeColor = Color.Red;
                LicenseText.Text = braveNor.Properties.Resources.LicenseHasExpired;
            }
            else
            {
                sb.Append(LicenseManager.License.LicenseDescription);

                var license = LicenseManager.License;
                if (license.MaximumRunFrequency != null)
                {
                    AddText(sb, "Frequency of run:", string.Format("{0} of {1} used", license.LicenseUsage.RunFrequency, license.MaximumRunFrequency.ToString()));
                }

                if (license.MaximumDailySession != null)
                {
                    AddText(sb, "Daily sessions:", string.Format("{0} of {1} used", license.LicenseUsage.Today.Sessions, license.MaximumDailySession.ToString()));
                    sb.AppendLine("");
                }

                if (license.MaximumWeeklySession != null)
                {
                    AddText(sb, "Weekly sessions:", string.Format("{0} of {1} used", license.LicenseUsage.ThisWeek.Sessions, license.MaximumWeeklySession.ToString()));
                }

                if (license.MaximumMonthlySession != null)
                {
                    AddText(sb, "Monthly sessions:", string.Format("{0} of {1} ", license.LicenseUsage.ThisMonth.Sessions, license.MaximumMonthlySession.ToString()));
                }

                if (license.MaximumDailyTime != null)
                {
                    AddText(sb, "Time in a day:", string.Format("{0}M of {1}M ", (int)license.LicenseUsage.Today.UsageInMinutes, license.MaximumDailyTime.ToString()));
                }

                if (license.MaximumWeeklyTime != null)
                {
                    AddText(sb, "Time in a week:", string.Format("{0}M of {1}M ", (int)license.LicenseUsage.ThisWeek.UsageInMinutes, license.MaximumWeeklyTime.ToString()));
                }

                if (license.MaximumMonthlyTime != null)
                {
                    AddText(sb, "Time in a month:", string.Format("{0}M of {1}M ", (int)license.LicenseUsage.ThisMonth.UsageInMinutes, license.MaximumMonthlyTime.ToString()));
                }


                if (license.MaximumRunTimeSessions != null)
                {
                    AddText(sb, "RunTime Sessions:", string.Format("{0} of {1} ", (license.LicenseUsage.RunTimeSessions), license.MaximumRunTimeSessions.ToString()));

                }

                LicenseManager.LoadSettings(_braveNorServer1);

                LicenseText.ForeColor = Color.Blue;
                if (LicenseManager.License.ValidUntil != null)
                {
                    TimeSpan timeSpan = (TimeSpan)(LicenseManager.License.ValidUntil - DateTime.Now);
                    AddText(sb, "", string.Format(" Valid until {0} {1} Days", LicenseManager.License.ValidUntil.Value.Date.ToString(), (int)(timeSpan).TotalDays));
                }

                LicenseText.Text = sb.ToString();

            }
        }

        public void StartPipeServer()
        {
            PipeServer = new NamedPipeServerStream("BRAVENOR", PipeDirection.InOut, 1);
            PipeWorker = new BackgroundWorker();
            PipeWorker.DoWork += OnPipeWorker;
            PipeWorker.RunWorkerAsync(PipeServer);
        }

        private void OnPipeWorker(object sender, DoWorkEventArgs e)
        {
            while (!((BackgroundWorker)sender).CancellationPending)
            {
                var pipeServer = (NamedPipeServerStream)e.Argument;
                pipeServer.WaitForConnection();

                if (pipeServer.ReadMode == PipeTransmissionMode.Byte)
                {
                    using (var ss = new StringStream())
                    {
                        pipeServer.CopyTo(ss);
                        LoadLicense = ss.StringData;
                        BeginInvoke(new DoLoadLicense(this.DoLoadLicense));
                    }
                }
                pipeServer.Disconnect();

            }
        }

        public BackgroundWorker PipeWorker { get; set; }
        public NamedPipeServerStream PipeServer { get; set; }

        #region  File Menu Click Handlers

        private void Form1_Load(object sender, EventArgs e)
        {
            _braveNorServer1.ChannelTcpClient = tcpClient1;
            _braveNorServer1.ProxyTcpClient = tcpClient2;
            permissionRequestDialog1.Server = _braveNorServer1;
            settingsDialog1.Server = _braveNorServer1;
            ioDoneDialog1.Server = _braveNorServer1;
            ioRequestDialog1.Server = _braveNorServer1;
            confirmAuthenticationDialog1.Server = _braveNorServer1;
            _braveNorServer1.IgnoreBandwidthLimitation = true;
            _braveNorServer1.DefaultPermissions = ClientAccessPermissions.FullInteract;
            _braveNorServer1.PermissionsHigh = _braveNorServer1.DefaultPermissions;
            _braveNorServer1.PermissionsToConfirm = _braveNorServer1.DefaultPermissions;
            _braveNorServer1.Password = "";

            Profile viewer_profile = new Profile();
            viewer_profile.PermissionsHigh = ClientAccessPermissions.None;
            viewer_profile.DefaultPermissions = ClientAccessPermissions.None;
            viewer_profile.PermissionsToConfirm = _braveNorServer1.PermissionsToConfirm;
            viewer_profile.UserName = "Viewer";
            viewer_profile.Name = "Viewer";
            viewer_profile.Enabled = false;
            _braveNorServer1.Files.Add(new FileMetaData() { Name = "Documents", PhysicalPath = "[DOCUMENTS]" });
            _braveNorServer1.Files.Add(new FileMetaData() { Name = "Pictures", PhysicalPath = "[PICTURES]" });
            _braveNorServer1.Files.Add(new FileMetaData() { Name = "Download", PhysicalPath = "[DOWNLOADS]" });
            _braveNorServer1.Files.Add(new FileMetaData() { Name = "Music", PhysicalPath = "[MUSIC]" });
            _braveNorServer1.Files.Add(new FileMetaData() { Name = "Desktop", PhysicalPath = "[DESKTOP]" });

            _braveNorServer1.Profiles.Add("Viewer", viewer_profile);



            Profile support_default_profile = new Profile();
            support_default_profile.PermissionsHigh = _braveNorServer1.DefaultPermissions;
            support_default_profile.DefaultPermissions = _braveNorServer1.DefaultPermissions;
            support_default_profile.PermissionsToConfirm = _braveNorServer1.PermissionsToConfirm;
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Default", PhysicalPath = "[DEFAULT]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Documents", PhysicalPath = "[DOCUMENTS]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Pictures", PhysicalPath = "[PICTURES]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Download", PhysicalPath = "[DOWNLOADS]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Music", PhysicalPath = "[MUSIC]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Desktop", PhysicalPath = "[DESKTOP]" });
            support_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Drives", PhysicalPath = "[DRIVES]" });
            support_default_profile.UserName = "Support";
            support_default_profile.Name = "Support";
            support_default_profile.Enabled = false;
            _braveNorServer1.Profiles.Add("Support", support_default_profile);




            Profile student_default_profile = new Profile();
            student_default_profile.PermissionsHigh = _braveNorServer1.DefaultPermissions;
            student_default_profile.DefaultPermissions = _braveNorServer1.DefaultPermissions;
            student_default_profile.PermissionsToConfirm = _braveNorServer1.PermissionsToConfirm;
            student_default_profile.DefaultFolders.Add(new ProfileFolder() { Name = "Default", PhysicalPath = "[DEFAULT]" });
            student_default_profile.UserName = "Student";
            student_default_profile.Name = "Student";

            student_default_profile.Enabled = false;
            _braveNorServer1.Profiles.Add("Student", student_default_profile);

            if (!LicenseManager.LoadSettings(_braveNorServer1))
            {
                if (ShowFirstTimeDialog())
                {
                    LicenseManager.SaveSettings(_braveNorServer1);
                }
                else
                {
                    notifyIcon1.Visible = false;
                    Environment.Exit(4);
                }

            }

            LicenseManager.LoadLicense();

            UpdateLicenseText();

            _braveNorServer1.License = _licenseManager.License;

            _braveNorServer1.LicenseAddRun();
            StartPipeServer();

            if(!String.IsNullOrEmpty(LoadLicense))
            {
                LicenseText_Click(null,null);
            }
           
        }

        public bool ShowFirstTimeDialog()
        {
            using (var frmWizard = new RunForFirstTime())
            {
                frmWizard.SetValue(_braveNorServer1);
                if (frmWizard.ShowDialog() == DialogResult.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

        private void hScopeServer1_AfterClose(object sender)
        {
            OpenServer.Text = "Start Server";
            OpenPic.Visible = true;
            ClosePic.Visible = false;
            ConnectedUsers.Visible = false;

        }

        private void hScopeServer1_AfterOpen(object sender)
        {
            OpenServer.Text = "Stop Server";
            OpenPic.Visible = false;
            ClosePic.Visible = true;
            StartTime = DateTime.Now;

        }

        int tickCount;

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (_braveNorServer1.Active)
            {
                TimeSpan diffResult = DateTime.Now.Subtract(StartTime);

                UPTime.Text = "Up time: " + string.Format("{0}:{1}:{2}:{3}", diffResult.Days, diffResult.Hours, diffResult.Minutes, diffResult.Seconds);

                ConnectedUsers.Visible = _braveNorServer1.Sessions.Count > 0;

                ConnectedUsers.Text = _braveNorServer1.Sessions.Count.ToString();

            }
            else
            {

                UPTime.Text = "Disconnected";
                ConnectedUsers.Text = "";

            }

            tickCount++;

            if ((tickCount % 60) == 0)
            {
                _braveNorServer1.LicenseCheckSessionTime();
            }


        }



        #endregion

        private void button1_Click(object sender, EventArgs e)
        {


        }

        private void button2_Click(object sender, EventArgs e)
        {
            WebSocketContent wsc = new WebSocketContent();
            Random r = new Random(10000);
            StringStream s = new StringStream();
            
            for (int i = 0; i < 50; i++)
            {
                StringStream ws = new StringStream();
                ws.SetLength(r.Next(50000));
                
                s.Position = s.Length;
                wsc.RenderToStream(s, ws.Length, ws, true, WebSocketOpcodes.Text,WebSocketCompression.Deflate);
                
        
            }
          


            StringStream receive = new StringStream();
            s.Position = 0;
            var readBytes = 1L;

            do
            {
                receive.Position = receive.Length;
                StreamUtility.CopyToStream(s, receive, (int)s.Position, (int)s.Position + r.Next(1244) + 10);
                readBytes = receive.Length;
                wsc.AddValue(receive);
      
            } while (readBytes != 0);

            this.Text = wsc.Frames.Count.ToString();

        }

        private void ShowLinkForm(InvitationContext invitationContext)
        {
            using (var frmLinkResult = new InvitationResultFrm())
            {
                frmLinkResult.SetValue(invitationContext.Invitation);
                frmLinkResult.ShowDialog();

            }
        }

        private void hScopeServer1_InvitationAccepted(InvitationContext invitationContext)
        {
            if (InvokeRequired)
            {
                Action<MWMMain> action = (sender) =>
                {
                    ShowLinkForm(invitationContext);
                };

                BeginInvoke(action, this);

            }


        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            Text = InputHandler.VKeyToScancode(91).ToString();
        }



        #region "Drag File to tool"

        private void button1_DragEnter(object sender, DragEventArgs e)
        {

        }

        #endregion

        private void HScopeMain_Resize(object sender, EventArgs e)
        {


        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }

        private void HScopeMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!ExitFromApplication && e.CloseReason != CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
                this.Hide();


            }
        }



        #region "Form Button Handlers"

        private void OpenOnlineUsers(object sender, EventArgs e)
        {
            LinksText.Visible = false;
            connectedUsersPanel.Visible = !connectedUsersPanel.Visible;
            ioProgressPanel.Visible = false;

        }

        private void OpenInviteForm(object sender, EventArgs e)
        {
            LinksText.Visible = !LinksText.Visible;
            connectedUsersPanel.Visible = false;
            ioProgressPanel.Visible = false;
            if (!LinksText.Visible)
            {
                return;
            }
            if (!NetworkTools.NetworkIsAvailable())
            {
                LinksText.Text = @"Not connected to network";
                return;
            }

            LinksText.Text = @"Please wait ...";


            var sb = new StringBuilder();


            LinksText.Refresh();
            sb.AppendLine("Local Link:");
            sb.Append(tcpServer1.SslProtocol != System.Security.Authentication.SslProtocols.None ? "https://" : "http://");
            sb.AppendLine(NetworkTools.LocalIPAddress() + ":" + tcpServer1.Port.ToString());
            sb.AppendLine("Local DNS Link:");
            sb.Append(tcpServer1.SslProtocol != System.Security.Authentication.SslProtocols.None ? "https://" : "http://");
            sb.AppendLine(NetworkTools.GetHostName() + ":" + tcpServer1.Port.ToString());
            LinksText.Text = sb.ToString();

        }

        private void Open(object sender, EventArgs e)
        {

            try
            {
                _braveNorServer1.Active = !_braveNorServer1.Active;
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to Start Server , please check your Windows firewall settings or check if other program using local port " + tcpServer1.Port.ToString());
            }

        }

        private void OpenTransferList(object sender, EventArgs e)
        {

            LinksText.Visible = false;
            connectedUsersPanel.Visible = false;
            ioProgressPanel.Visible = !ioProgressPanel.Visible;

        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExitFromApplication = true;
            // Closing the main window ends Application.Run; under Mono, Application.Exit raises
            // no FormClosed, where the usage is saved.
            Close();
        }

        #endregion

        public bool ExitFromApplication { get; set; }

        public string LoadLicense { get; set; }

        private void OpenSettings(object sender, EventArgs e)
        {

            settingsDialog1.Execute();
            LicenseManager.SaveSettings(_braveNorServer1);
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            Show();
            this.BringToFront();
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {

        }


        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            Show();
            this.BringToFront();

        }

        private void ShowAbout(object sender, EventArgs e)
        {
            using (var frm_about = new AboutFrm())
            {
                frm_about.ShowDialog();
            }

        }

        private void LicenseText_Click(object sender, EventArgs e)
        {
            try
            {
                using (var frmLicense = new LicenseInfo())
                {
                    frmLicense.SetParent(this);
                    frmLicense.UpdateLicenseText(LicenseManager.License);
                    if (!string.IsNullOrEmpty(LoadLicense))
                    {
                        frmLicense.LoadLicenseFromFile(LoadLicense);
                        LoadLicense = "";
                    }

                    frmLicense.ShowDialog();

                }
            }
            finally
            {
                LicenseManager.SaveUsage();
            }
        }

        private void ConnectedUsers_Click(object sender, EventArgs e)
        {

        }

        private void _braveNorServer1_IOProgress(object sender, IOContext ioContext)
        {

        }

        private void _braveNorServer1_IOStateChanged(object sender, IOItemContext ioItemContext)
        {
            // Through the shown form: under Mono the hidden badge answers InvokeRequired false off
            // the UI thread, and showing it there gives it a handle on the server's thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    UpdateIoNumber();

                }));
            }
            else
            {
                UpdateIoNumber();
            }
        }

        private void UpdateIoNumber()
        {
            var availableTransfers = _braveNorServer1.AvailableTransfers;
            if (availableTransfers == 0)
            {
                shapeLabel1.Visible = false;
                return;
            }
            shapeLabel1.Visible = true;
            shapeLabel1.Text = availableTransfers.ToString();
        }

        private void ioProgressPanel_Click(object sender, EventArgs e)
        {

        }
        #region License Errors

        public void AddLicenseErrors(LicenseIssueCollection licenseIssues)
        {
            var licenseIssuesList = licenseIssues.ToList();


            for (int i = 0; i < licenseIssuesList.Count; i++)
            {
                var licenseErrorUc = new LicenseErrorUC();
                licenseErrorUc.Parent = LicenseErrorFrm.IssuePanel;
                licenseErrorUc.Dock = DockStyle.Top;
                switch (licenseIssuesList[i].Issue)
                {

                    case MWMLicenseIssue.MaximumLicenseSessions:
                        licenseErrorUc.Label.Text = String.Format("Maximum Sessions : {0} of {1}", licenseIssuesList[i].Value1, licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumRunTimeSessions:
                        licenseErrorUc.Label.Text = String.Format("Maximum Run Time Sessions : {0} of {1}", licenseIssuesList[i].Value1, licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumDailySessions:
                        licenseErrorUc.Label.Text = String.Format("Maximum Sessions For Today: {0} of {1}", licenseIssuesList[i].Value1, licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumWeeklySessions:
                        licenseErrorUc.Label.Text = String.Format("Maximum Sessions In This Week: {0} of {1}", licenseIssuesList[i].Value1, licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumMonthlySessions:
                        licenseErrorUc.Label.Text = String.Format("Maximum Sessions In This Month: {0} of {1}", licenseIssuesList[i].Value1, licenseIssuesList[i].Value2);
                        break;

                    case MWMLicenseIssue.MaximumDailySessionTime:
                        licenseErrorUc.Label.Text = String.Format("Maximum Session Time For Today: {0}M  of {1}M",
                            Math.Round((double)licenseIssuesList[i].Value1), (int)licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumWeeklySessionsTime:
                        licenseErrorUc.Label.Text = String.Format("Maximum Session Time In This Week: {0}M  of {1} M ",
                        Math.Round((double)licenseIssuesList[i].Value1), (int)licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.MaximumMonthlySessionsTime:
                        licenseErrorUc.Label.Text = String.Format("Maximum Session Time In This Month: {0} M of {1} M ",
                             Math.Round((double)licenseIssuesList[i].Value1), (int)licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.NotHavingSslPermission:
                        licenseErrorUc.Label.Text = "SSL Security Support";
                        break;
                    case MWMLicenseIssue.LicenseExpired:
                        licenseErrorUc.Label.Text = String.Format("License Expired, It was valid till {0}", licenseIssuesList[i].Value2);
                        break;
                    case MWMLicenseIssue.NotHavingManageProfilesPermission:
                        licenseErrorUc.Label.Text = "Manage Profiles";
                        break;
                    case MWMLicenseIssue.NotHavingManageFoldersPermission:
                        licenseErrorUc.Label.Text = "Manage Folders";
                        break;
                    case MWMLicenseIssue.MaximumRunFrequency:
                        licenseErrorUc.Label.Text = "Maximum Run Frequency";
                        break;
                    case MWMLicenseIssue.MaximumDailyRunFrequency:
                        licenseErrorUc.Label.Text = "Maximum Daily Run Frequency";
                        break;
                    case MWMLicenseIssue.MaximumWeeklyRunFrequency:
                        licenseErrorUc.Label.Text = "Maximum Weekly Run Frequency";
                        break;
                    case MWMLicenseIssue.MaximumMonthlyRunFrequency:
                        licenseErrorUc.Label.Text = "Maximum Monthly Run Frequency";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            LicenseManager.License.LicenseUsage.Issues.Clear();
        }

        public void DoLoadLicense()
        {
            LicenseText_Click(null, null);
        }

        public void ShowLicenseError(LicenseIssueCollection licenseIssues)
        {
            if (LicenseErrorFrm == null)
            {
                LicenseErrorFrm = new LicenseErrorFrm();
                try
                {

                    AddLicenseErrors(licenseIssues);
                    LicenseErrorFrm.LicenseInfo = LicenseManager.License;

                    if (LicenseErrorFrm.ShowDialog() == DialogResult.OK)
                    {
                        LicenseText_Click(null, null);
                    }

                }
                finally
                {
                    LicenseErrorFrm.Dispose();
                    LicenseErrorFrm = null;
                }
            }
            else
            {

                AddLicenseErrors(licenseIssues);

            }
        }

        private void _braveNorServer1_LicenseError(object sender, object licenseErrorObject, ref bool handled)
        {
            Invoke(new ShowLicenseError(ShowLicenseError), (LicenseIssueCollection)licenseErrorObject);
        }

        public braveNor.LicenseErrorFrm LicenseErrorFrm;


        #endregion



        private void LinksText_TextChanged(object sender, EventArgs e)
        {

        }

        private void MWMMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Under Mono the container does not dispose the tray icon, and a visible one
            // crashes the runtime's shutdown.
            notifyIcon1.Visible = false;
            LicenseManager.SaveUsage();
        }

        private void _braveNorServer1_SessionStateChanged(object sender, BRAROTIASession session)
        {

        }

        private void _braveNorServer1_LicenseStateChanged(object sender)
        {
            BeginInvoke(new DoLoadLicense(UpdateLicenseText));
        }

        private void _braveNorServer1_BeforeSetClipboard(object sender, ClipboardContext clipboardContext, ref bool handled)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    Clipboard.SetText((string)clipboardContext.Value);

                }));
            }
            else
            {
                Clipboard.SetText((string)clipboardContext.Value);
            }
            handled = true;
        }

        private void _braveNorServer1_BeforeGetClipboard(object sender, ClipboardContext clipboardContext, ref bool handled)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    clipboardContext.Value = Clipboard.GetText();

                }));
            }
            else
            {
                clipboardContext.Value = Clipboard.GetText();
            }
            handled = true;
        }




    }


}
