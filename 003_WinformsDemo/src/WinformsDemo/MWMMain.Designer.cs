namespace WinformsDemo
{
    partial class MWMMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MWMMain));
            BRAROTIA.BraveNor.ChannelClientSessionCollection channelClientSessionCollection1 = new BRAROTIA.BraveNor.ChannelClientSessionCollection();
            BRAROTIA.BraveNor.FileMetaData fileMetaData1 = new BRAROTIA.BraveNor.FileMetaData();
            BRAROTIA.BraveNor.FileMetaData fileMetaData2 = new BRAROTIA.BraveNor.FileMetaData();
            BRAROTIA.BraveNor.FileMetaData fileMetaData3 = new BRAROTIA.BraveNor.FileMetaData();
            BRAROTIA.BraveNor.IOCollection ioCollection1 = new BRAROTIA.BraveNor.IOCollection();
            BRAROTIA.BraveNor.Proxy.MeetingCollection meetingCollection1 = new BRAROTIA.BraveNor.Proxy.MeetingCollection();
            BRAROTIA.BraveNor.BRAROTIASessionCollection mwmSessionCollection1 = new BRAROTIA.BraveNor.BRAROTIASessionCollection();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenServer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.onlineUsersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transferToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inviteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licenseAndActivationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.InvitePic = new System.Windows.Forms.PictureBox();
            this.LicensePic = new System.Windows.Forms.PictureBox();
            this.OnlineUsersPic = new System.Windows.Forms.PictureBox();
            this.OpenPic = new System.Windows.Forms.PictureBox();
            this.ClosePic = new System.Windows.Forms.PictureBox();
            this.SettingsPic = new System.Windows.Forms.PictureBox();
            this.IOPic = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._braveNorServer1 = new BRAROTIA.BraveNor.BraveNorServer();
            this.tcpServer1 = new BRAROTIA.Connection.TcpServer();
            this.tcpClient1 = new BRAROTIA.Connection.TcpClient();
            this.tcpServer2 = new BRAROTIA.Connection.TcpServer();
            this.tcpClient2 = new BRAROTIA.Connection.TcpClient();
            this.tcpServer3 = new BRAROTIA.Connection.TcpServer();
            this.permissionRequestDialog1 = new BRAROTIA.Winforms.PermissionRequestDialog();
            this.ioRequestDialog1 = new BRAROTIA.Winforms.IORequestDialog();
            this.confirmAuthenticationDialog1 = new BRAROTIA.Winforms.ConfirmAuthenticationDialog();
            this.ioDoneDialog1 = new BRAROTIA.Winforms.IODoneDialog();
            this.settingsDialog1 = new BRAROTIA.Winforms.SettingsDialog();
            this.panel2 = new System.Windows.Forms.Panel();
            this.LinksText = new System.Windows.Forms.TextBox();
            this.ioProgressPanel = new BRAROTIA.Winforms.IOProgressPanel();
            this.connectedUsersPanel = new BRAROTIA.Winforms.ConnectedUsersPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.LicenseText = new System.Windows.Forms.Label();
            this.shapeLabel1 = new BRAROTIA.Winforms.ShapeLabel();
            this.UPTime = new System.Windows.Forms.Label();
            this.ConnectedUsers = new BRAROTIA.Winforms.ShapeLabel();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InvitePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicensePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnlineUsersPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpenPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClosePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IOPic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._braveNorServer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpClient1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpClient2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer3)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "braveNor Lan Edition";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showToolStripMenuItem,
            this.OpenServer,
            this.toolStripMenuItem1,
            this.onlineUsersToolStripMenuItem,
            this.transferToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.inviteToolStripMenuItem,
            this.licenseAndActivationToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem,
            this.toolStripMenuItem3,
            this.aboutToolStripMenuItem1});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(287, 220);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // showToolStripMenuItem
            // 
            this.showToolStripMenuItem.Name = "showToolStripMenuItem";
            this.showToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.showToolStripMenuItem.Text = "Show";
            this.showToolStripMenuItem.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
            // 
            // OpenServer
            // 
            this.OpenServer.Name = "OpenServer";
            this.OpenServer.Size = new System.Drawing.Size(286, 22);
            this.OpenServer.Text = "Start Server";
            this.OpenServer.Click += new System.EventHandler(this.Open);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(283, 6);
            // 
            // onlineUsersToolStripMenuItem
            // 
            this.onlineUsersToolStripMenuItem.Name = "onlineUsersToolStripMenuItem";
            this.onlineUsersToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.onlineUsersToolStripMenuItem.Text = "Online Users";
            this.onlineUsersToolStripMenuItem.Click += new System.EventHandler(this.OpenOnlineUsers);
            // 
            // transferToolStripMenuItem
            // 
            this.transferToolStripMenuItem.Name = "transferToolStripMenuItem";
            this.transferToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.transferToolStripMenuItem.Text = "File Transfers";
            this.transferToolStripMenuItem.Click += new System.EventHandler(this.OpenTransferList);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.OpenSettings);
            // 
            // inviteToolStripMenuItem
            // 
            this.inviteToolStripMenuItem.Name = "inviteToolStripMenuItem";
            this.inviteToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.inviteToolStripMenuItem.Text = "Links";
            this.inviteToolStripMenuItem.Click += new System.EventHandler(this.OpenInviteForm);
            // 
            // licenseAndActivationToolStripMenuItem
            // 
            this.licenseAndActivationToolStripMenuItem.Name = "licenseAndActivationToolStripMenuItem";
            this.licenseAndActivationToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.licenseAndActivationToolStripMenuItem.Text = "Purchase a license or active the software";
            this.licenseAndActivationToolStripMenuItem.Click += new System.EventHandler(this.LicenseText_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(283, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(286, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(283, 6);
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            this.aboutToolStripMenuItem1.Size = new System.Drawing.Size(286, 22);
            this.aboutToolStripMenuItem1.Text = "About";
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.ShowAbout);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip1
            // 
            this.toolTip1.StripAmpersands = true;
            // 
            // InvitePic
            // 
            this.InvitePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.InvitePic.Image = global::braveNor.Properties.Resources._1440251339_circle_info_more_information_detail;
            this.InvitePic.Location = new System.Drawing.Point(281, 226);
            this.InvitePic.Name = "InvitePic";
            this.InvitePic.Size = new System.Drawing.Size(48, 48);
            this.InvitePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.InvitePic.TabIndex = 20;
            this.InvitePic.TabStop = false;
            this.toolTip1.SetToolTip(this.InvitePic, "Links");
            this.InvitePic.Click += new System.EventHandler(this.OpenInviteForm);
            // 
            // LicensePic
            // 
            this.LicensePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LicensePic.Image = global::braveNor.Properties.Resources._1438867249_cloud_key_lock;
            this.LicensePic.Location = new System.Drawing.Point(214, 226);
            this.LicensePic.Name = "LicensePic";
            this.LicensePic.Size = new System.Drawing.Size(48, 48);
            this.LicensePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.LicensePic.TabIndex = 19;
            this.LicensePic.TabStop = false;
            this.toolTip1.SetToolTip(this.LicensePic, "Purchase a license or active the software");
            this.LicensePic.Click += new System.EventHandler(this.LicenseText_Click);
            // 
            // OnlineUsersPic
            // 
            this.OnlineUsersPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OnlineUsersPic.Image = global::braveNor.Properties.Resources._1438866730_users_basic_black;
            this.OnlineUsersPic.Location = new System.Drawing.Point(21, 226);
            this.OnlineUsersPic.Name = "OnlineUsersPic";
            this.OnlineUsersPic.Size = new System.Drawing.Size(48, 48);
            this.OnlineUsersPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.OnlineUsersPic.TabIndex = 16;
            this.OnlineUsersPic.TabStop = false;
            this.toolTip1.SetToolTip(this.OnlineUsersPic, "Online Users");
            this.OnlineUsersPic.Click += new System.EventHandler(this.OpenOnlineUsers);
            // 
            // OpenPic
            // 
            this.OpenPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.OpenPic.Image = global::braveNor.Properties.Resources._1438866335_ic_play_circle_outline_48px;
            this.OpenPic.Location = new System.Drawing.Point(111, 66);
            this.OpenPic.Name = "OpenPic";
            this.OpenPic.Size = new System.Drawing.Size(128, 128);
            this.OpenPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.OpenPic.TabIndex = 15;
            this.OpenPic.TabStop = false;
            this.toolTip1.SetToolTip(this.OpenPic, "Start Server");
            this.OpenPic.Click += new System.EventHandler(this.Open);
            // 
            // ClosePic
            // 
            this.ClosePic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ClosePic.Image = global::braveNor.Properties.Resources._1438866320_ic_pause_circle_outline_48px;
            this.ClosePic.Location = new System.Drawing.Point(111, 66);
            this.ClosePic.Name = "ClosePic";
            this.ClosePic.Size = new System.Drawing.Size(128, 128);
            this.ClosePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.ClosePic.TabIndex = 14;
            this.ClosePic.TabStop = false;
            this.toolTip1.SetToolTip(this.ClosePic, "Stop Server");
            this.ClosePic.Click += new System.EventHandler(this.Open);
            // 
            // SettingsPic
            // 
            this.SettingsPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SettingsPic.Image = global::braveNor.Properties.Resources._1438867093_settings;
            this.SettingsPic.Location = new System.Drawing.Point(149, 226);
            this.SettingsPic.Name = "SettingsPic";
            this.SettingsPic.Size = new System.Drawing.Size(48, 48);
            this.SettingsPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.SettingsPic.TabIndex = 29;
            this.SettingsPic.TabStop = false;
            this.toolTip1.SetToolTip(this.SettingsPic, "Settings");
            this.SettingsPic.Click += new System.EventHandler(this.OpenSettings);
            // 
            // IOPic
            // 
            this.IOPic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.IOPic.Image = global::braveNor.Properties.Resources._1438866599_icon_ios7_cloud_transfer_outline;
            this.IOPic.Location = new System.Drawing.Point(85, 226);
            this.IOPic.Name = "IOPic";
            this.IOPic.Size = new System.Drawing.Size(48, 48);
            this.IOPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.IOPic.TabIndex = 28;
            this.IOPic.TabStop = false;
            this.toolTip1.SetToolTip(this.IOPic, "File Transfers");
            this.IOPic.Click += new System.EventHandler(this.OpenTransferList);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::braveNor.Properties.Resources.braveNor_small_transp;
            this.pictureBox1.Location = new System.Drawing.Point(12, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(343, 81);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.ShowAbout);
            // 
            // _braveNorServer1
            // 
            this._braveNorServer1.Active = false;
            this._braveNorServer1.BandWidthInKbits = 1024;
            channelClientSessionCollection1.LockObject = resources.GetObject("channelClientSessionCollection1.LockObject");
            this._braveNorServer1.Channels = channelClientSessionCollection1;
            this._braveNorServer1.ChannelTcpClient = null;
            fileMetaData1.AccessedDateTime = new System.DateTime(0L);
            fileMetaData1.CreationDateTime = new System.DateTime(0L);
            fileMetaData1.MetaDataType = BRAROTIA.BraveNor.MetaDataType.File;
            fileMetaData1.ModifiedDateTime = new System.DateTime(0L);
            fileMetaData1.Name = "Default";
            fileMetaData1.Permissions = null;
            fileMetaData1.PhysicalPath = "[DEFAULT]";
            fileMetaData1.Size = 0L;
            fileMetaData1.Transfers = null;
            this._braveNorServer1.DefaultFolder = fileMetaData1;
            this._braveNorServer1.DefaultPermissions = BRAROTIA.BraveNor.ClientAccessPermissions.View;
            this._braveNorServer1.DefaultProfileEnabled = true;
            fileMetaData2.AccessedDateTime = new System.DateTime(0L);
            fileMetaData2.CreationDateTime = new System.DateTime(0L);
            fileMetaData2.MetaDataType = BRAROTIA.BraveNor.MetaDataType.Folder;
            fileMetaData2.ModifiedDateTime = new System.DateTime(0L);
            fileMetaData2.Name = "Local Drives";
            fileMetaData2.Permissions = null;
            fileMetaData2.PhysicalPath = "[DRIVES]";
            fileMetaData2.Size = 0L;
            fileMetaData2.Transfers = null;
            fileMetaData3.AccessedDateTime = new System.DateTime(0L);
            fileMetaData3.CreationDateTime = new System.DateTime(0L);
            fileMetaData3.MetaDataType = BRAROTIA.BraveNor.MetaDataType.Folder;
            fileMetaData3.ModifiedDateTime = new System.DateTime(0L);
            fileMetaData3.Name = "Default";
            fileMetaData3.Permissions = null;
            fileMetaData3.PhysicalPath = "[DEFAULT]";
            fileMetaData3.Size = 0L;
            fileMetaData3.Transfers = null;
            this._braveNorServer1.Files.Add(fileMetaData2);
            this._braveNorServer1.Files.Add(fileMetaData3);
            this._braveNorServer1.Format = BRAROTIA.BraveNor.CaptureFormat.Jpeg;
            this._braveNorServer1.HashKey = "YOUR_HASH_KEY";
            this._braveNorServer1.IgnoreBandwidthLimitation = false;
            ioCollection1.LockObject = resources.GetObject("ioCollection1.LockObject");
            ioCollection1.Parent = null;
            this._braveNorServer1.IO = ioCollection1;
            this._braveNorServer1.License = null;
            meetingCollection1.LockObject = resources.GetObject("meetingCollection1.LockObject");
            this._braveNorServer1.Meetings = meetingCollection1;
            this._braveNorServer1.Password = "Admin";
            this._braveNorServer1.PermissionsHigh = BRAROTIA.BraveNor.ClientAccessPermissions.ControlDesktop;
            this._braveNorServer1.PermissionsToConfirm = BRAROTIA.BraveNor.ClientAccessPermissions.None;
            this._braveNorServer1.ProfileFileName = null;
            this._braveNorServer1.Profiles.LockObject = resources.GetObject("resource.LockObject");
            this._braveNorServer1.ProxyTcpClient = null;
            this._braveNorServer1.Quality = 2;
            mwmSessionCollection1.LockObject = resources.GetObject("mwmSessionCollection1.LockObject");
            this._braveNorServer1.Sessions = mwmSessionCollection1;
            this._braveNorServer1.TcpServer = this.tcpServer1;
            this._braveNorServer1.TransferTypes = BRAROTIA.BraveNor.FileTransferTypes.DirectBytesStream;
            this._braveNorServer1.UseProfiles = false;
            this._braveNorServer1.Username = "Admin";
            this._braveNorServer1.UsersManager = null;
            this._braveNorServer1.BeforeGetClipboard += new BRAROTIA.BraveNor.BeforeClipboardEvent(this._braveNorServer1_BeforeGetClipboard);
            this._braveNorServer1.BeforeSetClipboard += new BRAROTIA.BraveNor.BeforeClipboardEvent(this._braveNorServer1_BeforeSetClipboard);
            this._braveNorServer1.IOProgress += new BRAROTIA.BraveNor.IOEvent(this._braveNorServer1_IOProgress);
            this._braveNorServer1.IOStateChanged += new BRAROTIA.BraveNor.IOItemEvent(this._braveNorServer1_IOStateChanged);
            this._braveNorServer1.LicenseError += new BRAROTIA.BraveNor.LicenseErrorEvent(this._braveNorServer1_LicenseError);
            this._braveNorServer1.LicenseStateChanged += new BRAROTIA.BraveNor.DefaultEvent(this._braveNorServer1_LicenseStateChanged);
            this._braveNorServer1.InvitationAccepted += new BRAROTIA.BraveNor.AfterInvitationEvent(this.hScopeServer1_InvitationAccepted);
            this._braveNorServer1.SessionStateChanged += new BRAROTIA.BraveNor.AfterSessionEvent(this._braveNorServer1_SessionStateChanged);
            this._braveNorServer1.AfterOpen += new BRAROTIA.BraveNor.DefaultEvent(this.hScopeServer1_AfterOpen);
            this._braveNorServer1.AfterClose += new BRAROTIA.BraveNor.DefaultEvent(this.hScopeServer1_AfterClose);
            // 
            // tcpServer1
            // 
            this.tcpServer1.AcceptedTrustedOnly = false;
            this.tcpServer1.Active = false;
            this.tcpServer1.BufferSize = 8092;
            this.tcpServer1.Closing = false;
            this.tcpServer1.Compressions = BRAROTIA.Connection.CompressionMethods.Deflate | BRAROTIA.Connection.CompressionMethods.GZip;
            this.tcpServer1.Connected = true;
            this.tcpServer1.ConnectionProtocol = BRAROTIA.Connection.ConnectionProtocol.Http;
            this.tcpServer1.DenyUnTrustedList = true;
            this.tcpServer1.Initializing = false;
            this.tcpServer1.LiveConnection = false;
            this.tcpServer1.Port = 16500;
            this.tcpServer1.SslCertificate = "";
            this.tcpServer1.SslCertificatePassword = "";
            this.tcpServer1.SslProtocol = System.Security.Authentication.SslProtocols.None;
            this.tcpServer1.TimeOut = 60000;
            this.tcpServer1.WebSocketCompression = BRAROTIA.Connection.WebSocketCompression.Deflate;
            this.tcpServer1.WebSocketPath = "/websocket";
            // 
            // tcpClient1
            // 
            this.tcpClient1.AcceptedTrustedOnly = false;
            this.tcpClient1.Active = false;
            this.tcpClient1.BufferSize = 8092;
            this.tcpClient1.Closing = false;
            this.tcpClient1.Compressions = BRAROTIA.Connection.CompressionMethods.Deflate | BRAROTIA.Connection.CompressionMethods.GZip;
            this.tcpClient1.Connected = false;
            this.tcpClient1.ConnectionProtocol = BRAROTIA.Connection.ConnectionProtocol.Socket;
            this.tcpClient1.DenyUnTrustedList = true;
            this.tcpClient1.Initializing = false;
            this.tcpClient1.LiveConnection = false;
            this.tcpClient1.SslCertificate = null;
            this.tcpClient1.SslCertificatePassword = null;
            this.tcpClient1.SslProtocol = System.Security.Authentication.SslProtocols.None;
            this.tcpClient1.TimeOut = 5000;
            this.tcpClient1.WebSocketCompression = BRAROTIA.Connection.WebSocketCompression.Deflate;
            // 
            // tcpServer2
            // 
            this.tcpServer2.AcceptedTrustedOnly = false;
            this.tcpServer2.Active = false;
            this.tcpServer2.BufferSize = 8092;
            this.tcpServer2.Closing = false;
            this.tcpServer2.Compressions = BRAROTIA.Connection.CompressionMethods.Deflate | BRAROTIA.Connection.CompressionMethods.GZip;
            this.tcpServer2.Connected = false;
            this.tcpServer2.ConnectionProtocol = BRAROTIA.Connection.ConnectionProtocol.Http;
            this.tcpServer2.DenyUnTrustedList = true;
            this.tcpServer2.Initializing = false;
            this.tcpServer2.LiveConnection = false;
            this.tcpServer2.Port = 8080;
            this.tcpServer2.SslCertificate = null;
            this.tcpServer2.SslCertificatePassword = null;
            this.tcpServer2.SslProtocol = System.Security.Authentication.SslProtocols.None;
            this.tcpServer2.TimeOut = 5000;
            this.tcpServer2.WebSocketCompression = BRAROTIA.Connection.WebSocketCompression.Deflate;
            this.tcpServer2.WebSocketPath = "/websocket";
            // 
            // tcpClient2
            // 
            this.tcpClient2.AcceptedTrustedOnly = false;
            this.tcpClient2.Active = false;
            this.tcpClient2.BufferSize = 8092;
            this.tcpClient2.Closing = false;
            this.tcpClient2.Compressions = BRAROTIA.Connection.CompressionMethods.Deflate | BRAROTIA.Connection.CompressionMethods.GZip;
            this.tcpClient2.Connected = false;
            this.tcpClient2.ConnectionProtocol = BRAROTIA.Connection.ConnectionProtocol.Socket;
            this.tcpClient2.DenyUnTrustedList = true;
            this.tcpClient2.Initializing = false;
            this.tcpClient2.LiveConnection = false;
            this.tcpClient2.SslCertificate = null;
            this.tcpClient2.SslCertificatePassword = null;
            this.tcpClient2.SslProtocol = System.Security.Authentication.SslProtocols.None;
            this.tcpClient2.TimeOut = 5000;
            this.tcpClient2.WebSocketCompression = BRAROTIA.Connection.WebSocketCompression.Deflate;
            // 
            // tcpServer3
            // 
            this.tcpServer3.AcceptedTrustedOnly = false;
            this.tcpServer3.Active = false;
            this.tcpServer3.BufferSize = 8092;
            this.tcpServer3.Closing = false;
            this.tcpServer3.Compressions = BRAROTIA.Connection.CompressionMethods.Deflate | BRAROTIA.Connection.CompressionMethods.GZip;
            this.tcpServer3.Connected = false;
            this.tcpServer3.ConnectionProtocol = BRAROTIA.Connection.ConnectionProtocol.Http;
            this.tcpServer3.DenyUnTrustedList = true;
            this.tcpServer3.Initializing = false;
            this.tcpServer3.LiveConnection = false;
            this.tcpServer3.Port = 8081;
            this.tcpServer3.SslCertificate = null;
            this.tcpServer3.SslCertificatePassword = null;
            this.tcpServer3.SslProtocol = System.Security.Authentication.SslProtocols.None;
            this.tcpServer3.TimeOut = 5000;
            this.tcpServer3.WebSocketCompression = BRAROTIA.Connection.WebSocketCompression.Deflate;
            this.tcpServer3.WebSocketPath = "/websocket";
            // 
            // permissionRequestDialog1
            // 
            this.permissionRequestDialog1.Server = null;
            this.permissionRequestDialog1.Text = "User {0} on {1} requested the following permissions";
            // 
            // ioRequestDialog1
            // 
            this.ioRequestDialog1.Server = null;
            this.ioRequestDialog1.Text = "User {0} on {1} requesting to {2} the following file";
            // 
            // confirmAuthenticationDialog1
            // 
            this.confirmAuthenticationDialog1.Server = null;
            this.confirmAuthenticationDialog1.Text = "User {0} on {1} requesting to authorize to your computer";
            // 
            // ioDoneDialog1
            // 
            this.ioDoneDialog1.Server = null;
            this.ioDoneDialog1.Text = "File Transfer has completed";
            // 
            // settingsDialog1
            // 
            this.settingsDialog1.Server = null;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.LinksText);
            this.panel2.Controls.Add(this.ioProgressPanel);
            this.panel2.Controls.Add(this.connectedUsersPanel);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.LicenseText);
            this.panel2.Location = new System.Drawing.Point(12, 280);
            this.panel2.MinimumSize = new System.Drawing.Size(332, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(332, 369);
            this.panel2.TabIndex = 26;
            // 
            // LinksText
            // 
            this.LinksText.BackColor = System.Drawing.Color.White;
            this.LinksText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LinksText.Dock = System.Windows.Forms.DockStyle.Top;
            this.LinksText.Location = new System.Drawing.Point(0, 283);
            this.LinksText.Multiline = true;
            this.LinksText.Name = "LinksText";
            this.LinksText.ReadOnly = true;
            this.LinksText.Size = new System.Drawing.Size(332, 86);
            this.LinksText.TabIndex = 27;
            this.LinksText.Visible = false;
            // 
            // ioProgressPanel
            // 
            this.ioProgressPanel.BottomPanel = null;
            this.ioProgressPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ioProgressPanel.IOList.Location = new System.Drawing.Point(0, 0);
            this.ioProgressPanel.IOList.Name = "IOList";
            this.ioProgressPanel.IOList.TabIndex = 0;
            this.ioProgressPanel.IOList.UseCompatibleStateImageBehavior = false;
            this.ioProgressPanel.Location = new System.Drawing.Point(0, 153);
            this.ioProgressPanel.Name = "ioProgressPanel";
            this.ioProgressPanel.Server = this._braveNorServer1;
            this.ioProgressPanel.Size = new System.Drawing.Size(332, 130);
            this.ioProgressPanel.TabIndex = 26;
            this.ioProgressPanel.Text = "ioProgressPanel1";
            this.ioProgressPanel.Visible = false;
            // 
            // connectedUsersPanel
            // 
            this.connectedUsersPanel.BottomPanel = null;
            this.connectedUsersPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.connectedUsersPanel.IOButton = null;
            this.connectedUsersPanel.Location = new System.Drawing.Point(0, 23);
            this.connectedUsersPanel.Name = "connectedUsersPanel";
            this.connectedUsersPanel.Server = this._braveNorServer1;
            this.connectedUsersPanel.Size = new System.Drawing.Size(332, 130);
            this.connectedUsersPanel.TabIndex = 25;
            this.connectedUsersPanel.Text = "connectedUsersPanel1";
            this.connectedUsersPanel.UsersList.Location = new System.Drawing.Point(0, 0);
            this.connectedUsersPanel.UsersList.Name = "UsersList";
            this.connectedUsersPanel.UsersList.TabIndex = 0;
            this.connectedUsersPanel.UsersList.UseCompatibleStateImageBehavior = false;
            this.connectedUsersPanel.Visible = false;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 13);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(332, 10);
            this.panel3.TabIndex = 28;
            // 
            // LicenseText
            // 
            this.LicenseText.AutoEllipsis = true;
            this.LicenseText.AutoSize = true;
            this.LicenseText.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.LicenseText.Dock = System.Windows.Forms.DockStyle.Top;
            this.LicenseText.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.LicenseText.Location = new System.Drawing.Point(0, 0);
            this.LicenseText.MaximumSize = new System.Drawing.Size(332, 0);
            this.LicenseText.MinimumSize = new System.Drawing.Size(332, 0);
            this.LicenseText.Name = "LicenseText";
            this.LicenseText.Size = new System.Drawing.Size(332, 13);
            this.LicenseText.TabIndex = 24;
            this.LicenseText.UseMnemonic = false;
            this.LicenseText.Click += new System.EventHandler(this.LicenseText_Click);
            // 
            // shapeLabel1
            // 
            this.shapeLabel1.BackgroundGradientColor1 = System.Drawing.Color.Red;
            this.shapeLabel1.BackgroundGradientColor2 = System.Drawing.Color.Red;
            this.shapeLabel1.BorderColor = System.Drawing.Color.Red;
            this.shapeLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.shapeLabel1.ForeColor = System.Drawing.Color.White;
            this.shapeLabel1.Location = new System.Drawing.Point(120, 209);
            this.shapeLabel1.Name = "shapeLabel1";
            this.shapeLabel1.Radius = 50;
            this.shapeLabel1.Size = new System.Drawing.Size(26, 24);
            this.shapeLabel1.TabIndex = 31;
            this.shapeLabel1.Text = "0";
            this.shapeLabel1.Visible = false;
            // 
            // UPTime
            // 
            this.UPTime.Location = new System.Drawing.Point(108, 190);
            this.UPTime.Name = "UPTime";
            this.UPTime.Size = new System.Drawing.Size(131, 16);
            this.UPTime.TabIndex = 27;
            this.UPTime.Text = "    ";
            this.UPTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ConnectedUsers
            // 
            this.ConnectedUsers.BackgroundGradientColor1 = System.Drawing.Color.Red;
            this.ConnectedUsers.BackgroundGradientColor2 = System.Drawing.Color.Red;
            this.ConnectedUsers.BorderColor = System.Drawing.Color.Red;
            this.ConnectedUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConnectedUsers.ForeColor = System.Drawing.Color.White;
            this.ConnectedUsers.Location = new System.Drawing.Point(57, 209);
            this.ConnectedUsers.Name = "ConnectedUsers";
            this.ConnectedUsers.Radius = 50;
            this.ConnectedUsers.Size = new System.Drawing.Size(26, 24);
            this.ConnectedUsers.TabIndex = 30;
            this.ConnectedUsers.Text = "0";
            this.ConnectedUsers.Visible = false;
            // 
            // MWMMain
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(356, 427);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.shapeLabel1);
            this.Controls.Add(this.UPTime);
            this.Controls.Add(this.ConnectedUsers);
            this.Controls.Add(this.SettingsPic);
            this.Controls.Add(this.IOPic);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.InvitePic);
            this.Controls.Add(this.LicensePic);
            this.Controls.Add(this.OnlineUsersPic);
            this.Controls.Add(this.OpenPic);
            this.Controls.Add(this.ClosePic);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MWMMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "braveNor 1.2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HScopeMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MWMMain_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.HScopeMain_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InvitePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LicensePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OnlineUsersPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.OpenPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClosePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SettingsPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IOPic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._braveNorServer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpClient1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpClient2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tcpServer3)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BRAROTIA.Connection.TcpServer _tcpServer1;
        private BRAROTIA.Connection.TcpClient _tcpClient1;
        private System.Windows.Forms.Panel panel1;
        private BRAROTIA.Connection.TcpClient tcpClient1;
        private BRAROTIA.Winforms.PermissionRequestDialog permissionRequestDialog1;
        private BRAROTIA.BraveNor.BraveNorServer _braveNorServer1;
        private BRAROTIA.Winforms.IORequestDialog ioRequestDialog1;
        private BRAROTIA.Winforms.ConfirmAuthenticationDialog confirmAuthenticationDialog1;
        private BRAROTIA.Winforms.IODoneDialog ioDoneDialog1;
        private BRAROTIA.Winforms.SettingsDialog settingsDialog1;
        private System.Windows.Forms.Timer timer1;
        public BRAROTIA.Connection.TcpServer tcpServer1;
        private BRAROTIA.Connection.TcpServer tcpServer2;
        private BRAROTIA.Connection.TcpServer tcpServer3;
        private BRAROTIA.Connection.TcpClient tcpClient2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem OpenServer;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem inviteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem onlineUsersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transferToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox ClosePic;
        private System.Windows.Forms.PictureBox OpenPic;
        private System.Windows.Forms.PictureBox OnlineUsersPic;
        private System.Windows.Forms.PictureBox LicensePic;
        private System.Windows.Forms.PictureBox InvitePic;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem licenseAndActivationToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox LinksText;
        public BRAROTIA.Winforms.IOProgressPanel ioProgressPanel;
        public BRAROTIA.Winforms.ConnectedUsersPanel connectedUsersPanel;
        private System.Windows.Forms.Label LicenseText;
        private BRAROTIA.Winforms.ShapeLabel shapeLabel1;
        private System.Windows.Forms.Label UPTime;
        private BRAROTIA.Winforms.ShapeLabel ConnectedUsers;
        private System.Windows.Forms.PictureBox SettingsPic;
        private System.Windows.Forms.PictureBox IOPic;
        private System.Windows.Forms.Panel panel3;
    }
}
