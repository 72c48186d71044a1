/*
 * Shows a license's details in a dialog and lets the user request or import a license key tied to
 * an email address and this machine's CPU id. UpdateLicenseText stores a license in License, fills
 * the email box and builds a text summary of its limits and usage. The file and clipboard imports
 * check the email, expand the key with LicenseCheck.ExpandLicense against the CPU id and that
 * email, keep the previous usage record, then redraw the summary. The request handlers build a
 * LicenseInfo holding only the email and CPU id and export it to a file, the clipboard, an email
 * draft or a purchase form. OK copies License into MainForm's license manager and saves it, so
 * SetParent and UpdateLicenseText must run before OK or any import or request is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using System.IO;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using BRAROTIA.License;
using braveNor;
using braveNor.Properties;
using Process = System.Diagnostics.Process;


namespace WinformsDemo
{
    /// <summary>
    /// InitializeComponent makes this a fixed-size, topmost dialog with KeyPreview on, so
    /// LicenseInfo_KeyPress sees Enter and Escape before the focused control does.
    /// </summary>
    public class LicenseInfo : Form
    {
        public LicenseInfo()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Stores the form that OkBtn_Click writes back to; until this is called MainForm is null
        /// and OkBtn_Click would fail on it.
        /// </summary>
        public void SetParent(MWMMain mainForm)
        {
            MainForm = mainForm;
        }

        public MWMMain MainForm { get; set; }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Appends caption and value with no line break, and only when value has text, so a null or
        /// empty field drops its caption too; e.g. FirstName "Ann", MiddleName null, LastName "Lee"
        /// gives "Licensed To:Ann  Lee".
        /// </summary>
        public void AddText(StringBuilder sb, string caption, string value)
        {
            if (!string.IsNullOrEmpty(value))
                sb.Append(caption + value);
        }

        /// <summary>
        /// The license being shown; imports replace it, OkBtn_Click saves it, and the request
        /// handlers write the email into its LicenseUsage.
        /// </summary>
        public BRAROTIA.License.LicenseInfo License { get; set; }

        public void UpdateLicenseText(BRAROTIA.License.LicenseInfo licenseInfo)
        {
            License = licenseInfo;
            // For the default profile the email comes from the usage record and stays editable;
            // otherwise the license's own email is shown read-only, so later imports must use that
            // address.
            EmailEdt.Text = License.IsDefaultProfile
                ? License.LicenseUsage.EmailAddress
                : License.EmailAddress;

            EmailEdt.ReadOnly = !License.IsDefaultProfile;
            var sb = new StringBuilder();

            sb.AppendLine(licenseInfo.LicenseDescription ?? "");
            // A null ValidUntil is shown as a permanent license; an empty caption makes AddText
            // append the text alone.
            if (licenseInfo.ValidUntil != null)
                AddText(sb, "Valid Until ", licenseInfo.ValidUntil.ToString());
            else
                AddText(sb, "", "Permanent License");
            sb.AppendLine("");

            sb.Append("Licensed To:");
            AddText(sb, "", licenseInfo.FirstName);
            AddText(sb, "  ", licenseInfo.MiddleName);
            AddText(sb, "  ", licenseInfo.LastName);
            sb.AppendLine("");

            AddText(sb, "Company:", licenseInfo.CompanyName);
            AddText(sb, "  ", licenseInfo.BusinessSector);
            AddText(sb, "  ", licenseInfo.Profession);
            sb.AppendLine("");

            // Each limit block appears only when its maximum is set, written as "limit, count
            // used"; e.g. MaximumRunFrequency 10 with RunFrequency 3 gives "Maximum frequency of
            // run:10, 3 used".
            if (licenseInfo.MaximumSessions != null)
            {
                AddText(sb, "Maximum sessions:",
                        (licenseInfo.MaximumSessions.ToString() +
                         " , " + licenseInfo.LicenseUsage.AvailableSessions + " used"));
                sb.AppendLine("");
            }


            AddText(sb, "TLS Secure Connection:", licenseInfo.UseSsl.ToString());
            sb.AppendLine("");

            if (licenseInfo.MaximumRunFrequency != null)
            {
                AddText(sb, "Maximum frequency of run:",
                        (licenseInfo.MaximumRunFrequency.ToString() +
                         ", " + licenseInfo.LicenseUsage.RunFrequency + " used"));
                sb.AppendLine("");
            }


            if (licenseInfo.MaximumDailySession != null)
            {
                AddText(sb,
                        "Maximum daily sessions:",
                        (licenseInfo.MaximumDailySession.ToString() +
                         ", " + licenseInfo.LicenseUsage.Today.Sessions + " used"));
                sb.AppendLine("");
            }

            if (licenseInfo.MaximumWeeklySession != null)
            {
                AddText(sb, "Maximum weekly sessions:",
                        (licenseInfo.MaximumWeeklySession.ToString() +
                         ", " + licenseInfo.LicenseUsage.ThisWeek.Sessions + " used"));
                sb.AppendLine("");
            }

            if (licenseInfo.MaximumMonthlySession != null)
            {
                AddText(sb,
                        "Maximum monthly sessions:",
                        (licenseInfo.MaximumMonthlySession.ToString() +
                         ", " + licenseInfo.LicenseUsage.ThisMonth.Sessions + " used"));
                sb.AppendLine("");
            }



            // Time limits get an "M" suffix, and the usage minutes are cast to int, which drops
            // any fraction: a limit of 60 with 37.8 minutes used today shows "60M, 37M used".
            if (licenseInfo.MaximumDailyTime != null)
            {
                AddText(sb, "Maximum time in a day:",
                        licenseInfo.MaximumDailyTime.ToString() + "M" +
                        ", " + (int)licenseInfo.LicenseUsage.Today.UsageInMinutes + "M used");
                sb.AppendLine("");
            }


            if (licenseInfo.MaximumWeeklyTime != null)
            {
                AddText(sb, "Maximum time in a week:",
                        licenseInfo.MaximumWeeklyTime.ToString() + "M" +
                        ", " + (int)licenseInfo.LicenseUsage.ThisWeek.UsageInMinutes + "M used");
                sb.AppendLine("");
            }

            if (licenseInfo.MaximumMonthlyTime != null)
            {
                AddText(sb, "Maximum time in a month:",
                        licenseInfo.MaximumMonthlyTime.ToString() + "M" +
                        ", " + (int)licenseInfo.LicenseUsage.ThisMonth.UsageInMinutes + "M used");
                sb.AppendLine("");
            }


            if (licenseInfo.MaximumRunTimeSessions != null)
            {
                AddText(sb, "Maximum RunTime Sessions:",
                        licenseInfo.MaximumRunTimeSessions.ToString() + ", " + licenseInfo.LicenseUsage.RunTimeSessions + " used");
                sb.AppendLine("");
            }

            // The whole summary replaces the read-only LicenseText box in one assignment.
            LicenseText.Text = sb.ToString();

        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }


        private void SendBtn_Click(object sender, EventArgs e)
        {
        }

        private void button3_Click(object sender, EventArgs e)
        {
        }

        private void CloseBtn_Click(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        private void RequestLicense_Click(object sender, EventArgs e)
        {
            // The request form is shown modally and disposed by the using block when it closes.
            using (var frm = new GenerateRequestFrm())
            {
                frm.ShowDialog();
            }
        }


        private void LoadLicense_Click(object sender, EventArgs e)
        {
            // Checking the email first keeps the open-file dialog from appearing while the address
            // is missing or invalid.
            if (!ValidateLicenseFields()) return;

            if (OpenLicense.ShowDialog() == DialogResult.OK)
                LoadLicenseFromFile(OpenLicense.FileName);
           


        }


        /// <summary>
        /// Public entry point, so it repeats the email check itself. The file is opened before the
        /// try, so only failures while expanding or showing the key reach the "no valid license
        /// key" message.
        /// </summary>
        public void LoadLicenseFromFile(string fileName)
        {
            if (!ValidateLicenseFields()) return;

            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // The whole file is copied into a StringStream and its StringData is used as the
                // key text.
                var licenseData = new StringStream();
                fileStream.CopyTo(licenseData);
                try
                {
                    // The current usage counters are saved before ExpandLicense replaces License
                    // and are put back on the new object, so an import keeps the sessions and
                    // minutes already recorded.
                    var usage = License.LicenseUsage;
                    var emailAddress = EmailEdt.Text;

                    if (string.IsNullOrEmpty(emailAddress)) return;

                    // The key is checked against this machine's CPU id and the entered email; any
                    // exception here or while redrawing is caught below and reported as an invalid
                    // key.
                    License = LicenseCheck.ExpandLicense(licenseData.StringData,
                                                         LicenseCheck.GetCpuId(),
                                                         emailAddress);

                    License.LicenseUsage = usage;

                    UpdateLicenseText(License);
                    MessageBox.Show(@"Licensing information has been successfully imported");
                }
                catch
                {
                    MessageBox.Show(@"Sorry, no valid license key was found on the file");
                }
            }
        }

        /// <summary>
        /// Works like LoadLicenseFromFile, but reads the key text from Clipboard.GetText().
        /// </summary>
        private void PasteLicense_Click(object sender, EventArgs e)
        {
            if (!ValidateLicenseFields()) return;

            try
            {
                var usage = License.LicenseUsage;
                var emailAddress = EmailEdt.Text;

                if (string.IsNullOrEmpty(emailAddress)) return;

                License = LicenseCheck.ExpandLicense(Clipboard.GetText(),
                                                     LicenseCheck.GetCpuId(),
                                                     emailAddress);

                License.LicenseUsage = usage;
                UpdateLicenseText(License);

                MessageBox.Show(@"Licensing information has been successfully imported");
            }
            catch
            {   
                MessageBox.Show(@"Sorry, no valid license key was found on the clipboard");
            }
        }

        /// <summary>
        /// Loads the values before calling UpdateLicenseText on the main form so it shows the new
        /// license, then saves License and closes the dialog.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            MainForm.LicenseManager.License.LoadLicenseValues(License);
            MainForm.UpdateLicenseText();
            MainForm.LicenseManager.SaveLicense(License);

            Close();
        }

        /// <summary>
        /// Closes without passing License to the main form.
        /// </summary>
        private void BrowseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Reuses the request form with its code panel hidden as an email prompt; returns the typed
        /// address on OK, otherwise an empty string.
        /// </summary>
        private string GetEmailAddress()
        {
            using (var frm = new GenerateRequestFrm())
            {
                frm.RegCodePanel.Visible = false;
                frm.Text = @"Import License";
                if (frm.ShowDialog()==DialogResult.OK)  
                    return frm.EmailEdt.Text;
            }
            return "";
        }

        private void RegisterOnlinePic_Click(object sender, EventArgs e)
        {
            
            
        }

        private void LicenseInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            // With KeyPreview on, Enter anywhere on the form acts as OK; 27 is the Escape
            // character and closes without saving.
            if (e.KeyChar == '\r') OkBtn_Click(null, null);
            if (e.KeyChar == 27) Close();

        }

        private void LicenseInfo_Load(object sender, EventArgs e)
        {

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            
        }

        private void SaveToDiskPic_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Closes without applying License.
        /// </summary>
        private void DenyBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void CopyRequestPic_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Gate for every import and request path: an empty address or one Email.IsValidEmail
        /// rejects shows a prompt, moves focus to the email box and returns false.
        /// </summary>
        private bool ValidateLicenseFields()
        {
            if (string.IsNullOrEmpty(EmailEdt.Text) || !Email.IsValidEmail(EmailEdt.Text))
            {
                MessageBox.Show(@"Please enter the email address with which you wish to register");
                EmailEdt.Focus();
                return false;
            }

            return true;
        }

        private void SaveToDiskPic_ClickNEW(object sender, EventArgs e)
        {
            // The default file name is the host name plus ".mwmlicreq" and is set before the
            // dialog opens; the && keeps the dialog from opening when the email is invalid.
            SaveRequest.FileName = NetworkTools.GetHostName() + ".mwmlicreq";

            if (ValidateLicenseFields() && (SaveRequest.ShowDialog() == DialogResult.OK))
            {
                using (var outputFile = new FileStream(SaveRequest.FileName, FileMode.Create))
                {
                    var requestData = new StringStream();
                    var licenseInfo = new BRAROTIA.License.LicenseInfo
                    {
                        EmailAddress = EmailEdt.Text,
                        CpuId = LicenseCheck.GetCpuId()
                    };
                    // Position is reset after StringData is set so that CopyTo reads from the
                    // start of the request text.
                    requestData.StringData = LicenseCheck.CreateRequestString(licenseInfo);
                    requestData.Position = 0;
                    requestData.CopyTo(outputFile);
                    // Records the requested email in the current usage record, so License must
                    // already be set.
                    License.LicenseUsage.EmailAddress = EmailEdt.Text;

                    MessageBox.Show(@"Your license request key has been saved to the file, please email it to sales@licensing.example");
                }
            }
        }

        /// <summary>
        /// Puts the same request string as the file export on the clipboard.
        /// </summary>
        private void CopyRequestPic_ClickNEW(object sender, EventArgs e)
        {
            if (ValidateLicenseFields())
            {
                License.LicenseUsage.EmailAddress = EmailEdt.Text;
                Clipboard.SetText(LicenseCheck.CreateRequestString(new BRAROTIA.License.LicenseInfo
                {
                    EmailAddress = EmailEdt.Text,
                    CpuId = LicenseCheck.GetCpuId()
                }));
                MessageBox.Show(@"Your license request key has been copied to the clipboard, please email it to sales@licensing.example");
            }
        }

        /// <summary>
        /// Builds an HTML email with the request attached, saves it as an .eml file and opens it
        /// with the system's handler for that file type.
        /// </summary>
        private void pictureBox1_ClickNEW(object sender, EventArgs e)
        {
            if (ValidateLicenseFields())
            {
                License.LicenseUsage.EmailAddress = EmailEdt.Text;

                var emailMessage = new MailMessage
                {
                    From = new MailAddress(EmailEdt.Text),
                    To = { new MailAddress("sales@licensing.example") },
                    Subject = "Request For License Key",
                    IsBodyHtml = true,
                    Body = "<span style='font-size: 12pt;'>Request For License Key</span>"
                    
                };

                // The attachment reads from requestData, so Email.Save must run inside this using
                // block while the stream is still open.
                using (var requestData = new StringStream())
                {
                    var licenseInfo = new BRAROTIA.License.LicenseInfo
                    {
                        EmailAddress = EmailEdt.Text,
                        CpuId = LicenseCheck.GetCpuId()
                    };
                    requestData.StringData = LicenseCheck.CreateRequestString(licenseInfo);
                    requestData.Position = 0;
                    emailMessage.Attachments.Add(new Attachment(requestData, NetworkTools.GetHostName() + ".mwmlicreq"));

                    // The temp file name is fixed, so each click overwrites the previous draft.
                    var tempMailPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mymessage.eml");
                    Email.Save(emailMessage, tempMailPath, true);
                    try
                    {
                        Process.Start(tempMailPath);
                    }
                    catch (Win32Exception)
                    {
                        // Off Windows a document has no associated program to start; the desktop's opener has.
                        Process.Start("xdg-open", tempMailPath);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a purchase request with only the email and CPU id set, since description and
        /// runtime sessions are null and the type is empty, and passes it to PaymentFrm as
        /// RequestKey before showing it modally.
        /// </summary>
        private void RegisterOnlinePic_ClickNEW(object sender, EventArgs e)
        {
            if (!ValidateLicenseFields()) return;

            using (var frm = new PaymentFrm())
            {
                var licenseInfo = new BRAROTIA.License.LicenseInfo
                {
                    EmailAddress = EmailEdt.Text,
                    CpuId = LicenseCheck.GetCpuId(),
                    LicenseDescription = null,
                    MaximumRunTimeSessions = null,
                    LicenseType = ""
                };

                     frm.RequestKey =   LicenseCheck.CreatePurchaseRequestString(licenseInfo);
                     frm.ShowDialog();
            }
        }

        private void LicenseInfo_Enter(object sender, EventArgs e)
        {
            // Puts the cursor in the email box whenever the form is entered.
            EmailEdt.Focus();

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for the tooltip component; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox LicenseText;
        private System.Windows.Forms.OpenFileDialog OpenLicense;
        private System.Windows.Forms.PictureBox LoadLicense;
        private System.Windows.Forms.PictureBox PasteLicense;
        private System.Windows.Forms.TextBox EmailEdt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox OkBtn;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox RegisterOnlinePic;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox CopyRequestPic;
        private System.Windows.Forms.PictureBox SaveToDiskPic;
        private System.Windows.Forms.SaveFileDialog SaveRequest;
        private System.Windows.Forms.PictureBox DenyBtn;
       
        /// <summary>
        /// Releases the component container only on an explicit dispose, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The icons open the ClickNEW request handlers; OK and Deny sit docked
        /// right in the white bottom panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseInfo));
            this.LicenseText = new System.Windows.Forms.TextBox();
            this.OpenLicense = new System.Windows.Forms.OpenFileDialog();
            this.LoadLicense = new System.Windows.Forms.PictureBox();
            this.PasteLicense = new System.Windows.Forms.PictureBox();
            this.EmailEdt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.DenyBtn = new System.Windows.Forms.PictureBox();
            this.OkBtn = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.RegisterOnlinePic = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.CopyRequestPic = new System.Windows.Forms.PictureBox();
            this.SaveToDiskPic = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SaveRequest = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.LoadLicense)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasteLicense)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RegisterOnlinePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CopyRequestPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveToDiskPic)).BeginInit();
            this.SuspendLayout();
            // 
            // LicenseText
            // 
            this.LicenseText.Location = new System.Drawing.Point(14, 38);
            this.LicenseText.Multiline = true;
            this.LicenseText.Name = "LicenseText";
            this.LicenseText.ReadOnly = true;
            this.LicenseText.Size = new System.Drawing.Size(358, 127);
            this.LicenseText.TabIndex = 1;
            this.LicenseText.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // OpenLicense
            // 
            this.OpenLicense.FileName = "License.mwmlicense";
            this.OpenLicense.Filter = "MWM License File(*.mwmlicense)|*.mwmlicense";
            // 
            // LoadLicense
            // 
            this.LoadLicense.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LoadLicense.Image = Resources.importlicense;
            this.LoadLicense.Location = new System.Drawing.Point(15, 292);
            this.LoadLicense.Name = "LoadLicense";
            this.LoadLicense.Size = new System.Drawing.Size(48, 48);
            this.LoadLicense.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.LoadLicense.TabIndex = 18;
            this.LoadLicense.TabStop = false;
            this.toolTip1.SetToolTip(this.LoadLicense, "Load License From Disk");
            this.LoadLicense.Click += new System.EventHandler(this.LoadLicense_Click);
            // 
            // PasteLicense
            // 
            this.PasteLicense.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PasteLicense.Image = Resources.pastelicense;
            this.PasteLicense.Location = new System.Drawing.Point(79, 292);
            this.PasteLicense.Name = "PasteLicense";
            this.PasteLicense.Size = new System.Drawing.Size(48, 48);
            this.PasteLicense.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PasteLicense.TabIndex = 19;
            this.PasteLicense.TabStop = false;
            this.toolTip1.SetToolTip(this.PasteLicense, "Paste License");
            this.PasteLicense.Click += new System.EventHandler(this.PasteLicense_Click);
            // 
            // EmailEdt
            // 
            this.EmailEdt.Location = new System.Drawing.Point(107, 12);
            this.EmailEdt.Name = "EmailEdt";
            this.EmailEdt.Size = new System.Drawing.Size(265, 20);
            this.EmailEdt.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Registration email";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.DenyBtn);
            this.panel3.Controls.Add(this.OkBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 351);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(380, 41);
            this.panel3.TabIndex = 25;
            // 
            // DenyBtn
            // 
            this.DenyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DenyBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.DenyBtn.Image = Resources._1439228563_cross__1_;
            this.DenyBtn.Location = new System.Drawing.Point(300, 0);
            this.DenyBtn.Name = "DenyBtn";
            this.DenyBtn.Padding = new System.Windows.Forms.Padding(4);
            this.DenyBtn.Size = new System.Drawing.Size(40, 41);
            this.DenyBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DenyBtn.TabIndex = 2;
            this.DenyBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.DenyBtn, "Deny Request");
            this.DenyBtn.Click += new System.EventHandler(this.DenyBtn_Click);
            // 
            // OkBtn
            // 
            this.OkBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OkBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.OkBtn.Image = Resources._1439228568_tick__1_;
            this.OkBtn.Location = new System.Drawing.Point(340, 0);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Padding = new System.Windows.Forms.Padding(4);
            this.OkBtn.Size = new System.Drawing.Size(40, 41);
            this.OkBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.OkBtn.TabIndex = 0;
            this.OkBtn.TabStop = false;
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // RegisterOnlinePic
            // 
            this.RegisterOnlinePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.RegisterOnlinePic.Image = Resources._1439321415_vector_65_07;
            this.RegisterOnlinePic.Location = new System.Drawing.Point(14, 204);
            this.RegisterOnlinePic.Name = "RegisterOnlinePic";
            this.RegisterOnlinePic.Padding = new System.Windows.Forms.Padding(4);
            this.RegisterOnlinePic.Size = new System.Drawing.Size(56, 56);
            this.RegisterOnlinePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.RegisterOnlinePic.TabIndex = 34;
            this.RegisterOnlinePic.TabStop = false;
            this.toolTip1.SetToolTip(this.RegisterOnlinePic, "Purchase a license for THIS machine");
            this.RegisterOnlinePic.Click += new System.EventHandler(this.RegisterOnlinePic_ClickNEW);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = Resources._1_copy;
            this.pictureBox1.Location = new System.Drawing.Point(275, 204);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Padding = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Size = new System.Drawing.Size(56, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 45;
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, "EMail License Request");
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_ClickNEW);
            // 
            // CopyRequestPic
            // 
            this.CopyRequestPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CopyRequestPic.Image = Resources.copy_icon_md_copy;
            this.CopyRequestPic.Location = new System.Drawing.Point(218, 204);
            this.CopyRequestPic.Name = "CopyRequestPic";
            this.CopyRequestPic.Padding = new System.Windows.Forms.Padding(4);
            this.CopyRequestPic.Size = new System.Drawing.Size(51, 56);
            this.CopyRequestPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.CopyRequestPic.TabIndex = 41;
            this.CopyRequestPic.TabStop = false;
            this.toolTip1.SetToolTip(this.CopyRequestPic, "Copy License Request To Clipboard");
            this.CopyRequestPic.Click += new System.EventHandler(this.CopyRequestPic_ClickNEW);
            // 
            // SaveToDiskPic
            // 
            this.SaveToDiskPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SaveToDiskPic.Image = Resources.ExportRequestx;
            this.SaveToDiskPic.Location = new System.Drawing.Point(156, 204);
            this.SaveToDiskPic.Name = "SaveToDiskPic";
            this.SaveToDiskPic.Padding = new System.Windows.Forms.Padding(4);
            this.SaveToDiskPic.Size = new System.Drawing.Size(56, 56);
            this.SaveToDiskPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.SaveToDiskPic.TabIndex = 40;
            this.SaveToDiskPic.TabStop = false;
            this.toolTip1.SetToolTip(this.SaveToDiskPic, "Save License Request To Disk");
            this.SaveToDiskPic.Click += new System.EventHandler(this.SaveToDiskPic_ClickNEW);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 266);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 13);
            this.label3.TabIndex = 35;
            this.label3.Text = "Import License Key";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(12, 175);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(108, 13);
            this.label4.TabIndex = 36;
            this.label4.Text = "Purchase License";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(153, 175);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(215, 13);
            this.label6.TabIndex = 43;
            this.label6.Text = "Request License Key After Purchase";
            // 
            // SaveRequest
            // 
            this.SaveRequest.FileName = "Request.mwmlicreq";
            this.SaveRequest.Filter = "braveNor License Request (*.mwmlicreq)|*.mwmlicreq";
            // 
            // LicenseInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(380, 392);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.CopyRequestPic);
            this.Controls.Add(this.SaveToDiskPic);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.RegisterOnlinePic);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.EmailEdt);
            this.Controls.Add(this.PasteLicense);
            this.Controls.Add(this.LoadLicense);
            this.Controls.Add(this.LicenseText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "braveNor License";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.LicenseInfo_Load);
            this.Enter += new System.EventHandler(this.LicenseInfo_Enter);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LicenseInfo_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.LoadLicense)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasteLicense)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RegisterOnlinePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CopyRequestPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveToDiskPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
