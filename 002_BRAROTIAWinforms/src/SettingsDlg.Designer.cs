namespace BRAROTIA.Winforms
{
    partial class SettingsDlg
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsDlg));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.HighDownload = new System.Windows.Forms.CheckBox();
            this.HighUpload = new System.Windows.Forms.CheckBox();
            this.HighList = new System.Windows.Forms.CheckBox();
            this.HighMouse = new System.Windows.Forms.CheckBox();
            this.HighKeyboard = new System.Windows.Forms.CheckBox();
            this.DefaultIODownload = new System.Windows.Forms.CheckBox();
            this.DefaultIOUpload = new System.Windows.Forms.CheckBox();
            this.DefaultIOList = new System.Windows.Forms.CheckBox();
            this.DefaultMouse = new System.Windows.Forms.CheckBox();
            this.DefaultKeyboard = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.ConfirmIODownload = new System.Windows.Forms.CheckBox();
            this.ConfirmIOUpload = new System.Windows.Forms.CheckBox();
            this.ConfirmIOList = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ConfirmIOCompleted = new System.Windows.Forms.CheckBox();
            this.ConfirmNewConnection = new System.Windows.Forms.CheckBox();
            this.ConfirmMouse = new System.Windows.Forms.CheckBox();
            this.ConfirmKeyboard = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.FolderRemoveBtn = new System.Windows.Forms.Button();
            this.FolderAddBtn = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.FolderPhysicalPath = new System.Windows.Forms.ComboBox();
            this.FolderName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BrowseFolderBtn = new System.Windows.Forms.Button();
            this.DefaultFoldersList = new System.Windows.Forms.ListView();
            this.DFolderName = new System.Windows.Forms.ColumnHeader();
            this.PhysicalAddress = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.DefaultGetClipboard = new System.Windows.Forms.CheckBox();
            this.DefaultSetClipboard = new System.Windows.Forms.CheckBox();
            this.HighGetClipboard = new System.Windows.Forms.CheckBox();
            this.HighSetClipboard = new System.Windows.Forms.CheckBox();
            this.ConfirmGetClipboard = new System.Windows.Forms.CheckBox();
            this.ConfirmSetClipboard = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(424, 248);
            this.tabControl1.TabIndex = 12;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_TabIndexChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.HighGetClipboard);
            this.tabPage2.Controls.Add(this.HighSetClipboard);
            this.tabPage2.Controls.Add(this.DefaultGetClipboard);
            this.tabPage2.Controls.Add(this.DefaultSetClipboard);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.HighDownload);
            this.tabPage2.Controls.Add(this.HighUpload);
            this.tabPage2.Controls.Add(this.HighList);
            this.tabPage2.Controls.Add(this.HighMouse);
            this.tabPage2.Controls.Add(this.HighKeyboard);
            this.tabPage2.Controls.Add(this.DefaultIODownload);
            this.tabPage2.Controls.Add(this.DefaultIOUpload);
            this.tabPage2.Controls.Add(this.DefaultIOList);
            this.tabPage2.Controls.Add(this.DefaultMouse);
            this.tabPage2.Controls.Add(this.DefaultKeyboard);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(416, 222);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Permissions";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.tabPage2.Click += new System.EventHandler(this.tabPage2_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(15, 90);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(103, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Permissions High";
            // 
            // HighDownload
            // 
            this.HighDownload.AutoSize = true;
            this.HighDownload.Location = new System.Drawing.Point(218, 140);
            this.HighDownload.Name = "HighDownload";
            this.HighDownload.Size = new System.Drawing.Size(74, 17);
            this.HighDownload.TabIndex = 13;
            this.HighDownload.Text = "Download";
            this.HighDownload.UseVisualStyleBackColor = true;
            // 
            // HighUpload
            // 
            this.HighUpload.AutoSize = true;
            this.HighUpload.Location = new System.Drawing.Point(118, 140);
            this.HighUpload.Name = "HighUpload";
            this.HighUpload.Size = new System.Drawing.Size(60, 17);
            this.HighUpload.TabIndex = 12;
            this.HighUpload.Text = "Upload";
            this.HighUpload.UseVisualStyleBackColor = true;
            // 
            // HighList
            // 
            this.HighList.AutoSize = true;
            this.HighList.Location = new System.Drawing.Point(18, 140);
            this.HighList.Name = "HighList";
            this.HighList.Size = new System.Drawing.Size(42, 17);
            this.HighList.TabIndex = 11;
            this.HighList.Text = "List";
            this.HighList.UseVisualStyleBackColor = true;
            // 
            // HighMouse
            // 
            this.HighMouse.AutoSize = true;
            this.HighMouse.Location = new System.Drawing.Point(118, 117);
            this.HighMouse.Name = "HighMouse";
            this.HighMouse.Size = new System.Drawing.Size(58, 17);
            this.HighMouse.TabIndex = 8;
            this.HighMouse.Text = "Mouse";
            this.HighMouse.UseVisualStyleBackColor = true;
            // 
            // HighKeyboard
            // 
            this.HighKeyboard.AutoSize = true;
            this.HighKeyboard.Location = new System.Drawing.Point(18, 117);
            this.HighKeyboard.Name = "HighKeyboard";
            this.HighKeyboard.Size = new System.Drawing.Size(71, 17);
            this.HighKeyboard.TabIndex = 7;
            this.HighKeyboard.Text = "Keyboard";
            this.HighKeyboard.UseVisualStyleBackColor = true;
            // 
            // DefaultIODownload
            // 
            this.DefaultIODownload.AutoSize = true;
            this.DefaultIODownload.Location = new System.Drawing.Point(218, 62);
            this.DefaultIODownload.Name = "DefaultIODownload";
            this.DefaultIODownload.Size = new System.Drawing.Size(74, 17);
            this.DefaultIODownload.TabIndex = 6;
            this.DefaultIODownload.Text = "Download";
            this.DefaultIODownload.UseVisualStyleBackColor = true;
            // 
            // DefaultIOUpload
            // 
            this.DefaultIOUpload.AutoSize = true;
            this.DefaultIOUpload.Location = new System.Drawing.Point(118, 62);
            this.DefaultIOUpload.Name = "DefaultIOUpload";
            this.DefaultIOUpload.Size = new System.Drawing.Size(60, 17);
            this.DefaultIOUpload.TabIndex = 5;
            this.DefaultIOUpload.Text = "Upload";
            this.DefaultIOUpload.UseVisualStyleBackColor = true;
            // 
            // DefaultIOList
            // 
            this.DefaultIOList.AutoSize = true;
            this.DefaultIOList.Location = new System.Drawing.Point(18, 62);
            this.DefaultIOList.Name = "DefaultIOList";
            this.DefaultIOList.Size = new System.Drawing.Size(42, 17);
            this.DefaultIOList.TabIndex = 4;
            this.DefaultIOList.Text = "List";
            this.DefaultIOList.UseVisualStyleBackColor = true;
            // 
            // DefaultMouse
            // 
            this.DefaultMouse.AutoSize = true;
            this.DefaultMouse.Location = new System.Drawing.Point(118, 39);
            this.DefaultMouse.Name = "DefaultMouse";
            this.DefaultMouse.Size = new System.Drawing.Size(58, 17);
            this.DefaultMouse.TabIndex = 1;
            this.DefaultMouse.Text = "Mouse";
            this.DefaultMouse.UseVisualStyleBackColor = true;
            // 
            // DefaultKeyboard
            // 
            this.DefaultKeyboard.AutoSize = true;
            this.DefaultKeyboard.Location = new System.Drawing.Point(18, 39);
            this.DefaultKeyboard.Name = "DefaultKeyboard";
            this.DefaultKeyboard.Size = new System.Drawing.Size(71, 17);
            this.DefaultKeyboard.TabIndex = 0;
            this.DefaultKeyboard.Text = "Keyboard";
            this.DefaultKeyboard.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(15, 14);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(118, 13);
            this.label7.TabIndex = 19;
            this.label7.Text = "Default Permissions";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ConfirmGetClipboard);
            this.tabPage3.Controls.Add(this.ConfirmSetClipboard);
            this.tabPage3.Controls.Add(this.ConfirmIODownload);
            this.tabPage3.Controls.Add(this.ConfirmIOUpload);
            this.tabPage3.Controls.Add(this.ConfirmIOList);
            this.tabPage3.Controls.Add(this.label2);
            this.tabPage3.Controls.Add(this.ConfirmIOCompleted);
            this.tabPage3.Controls.Add(this.ConfirmNewConnection);
            this.tabPage3.Controls.Add(this.ConfirmMouse);
            this.tabPage3.Controls.Add(this.ConfirmKeyboard);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(416, 222);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Dialogs";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Click += new System.EventHandler(this.tabPage3_Click);
            // 
            // ConfirmIODownload
            // 
            this.ConfirmIODownload.AutoSize = true;
            this.ConfirmIODownload.Location = new System.Drawing.Point(219, 59);
            this.ConfirmIODownload.Name = "ConfirmIODownload";
            this.ConfirmIODownload.Size = new System.Drawing.Size(66, 17);
            this.ConfirmIODownload.TabIndex = 6;
            this.ConfirmIODownload.Text = "Receive";
            this.ConfirmIODownload.UseVisualStyleBackColor = true;
            // 
            // ConfirmIOUpload
            // 
            this.ConfirmIOUpload.AutoSize = true;
            this.ConfirmIOUpload.Location = new System.Drawing.Point(119, 59);
            this.ConfirmIOUpload.Name = "ConfirmIOUpload";
            this.ConfirmIOUpload.Size = new System.Drawing.Size(51, 17);
            this.ConfirmIOUpload.TabIndex = 5;
            this.ConfirmIOUpload.Text = "Send";
            this.ConfirmIOUpload.UseVisualStyleBackColor = true;
            // 
            // ConfirmIOList
            // 
            this.ConfirmIOList.AutoSize = true;
            this.ConfirmIOList.Location = new System.Drawing.Point(19, 59);
            this.ConfirmIOList.Name = "ConfirmIOList";
            this.ConfirmIOList.Size = new System.Drawing.Size(42, 17);
            this.ConfirmIOList.TabIndex = 4;
            this.ConfirmIOList.Text = "List";
            this.ConfirmIOList.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(16, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(300, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Show confirmation dialog for the following requests:";
            // 
            // ConfirmIOCompleted
            // 
            this.ConfirmIOCompleted.AutoSize = true;
            this.ConfirmIOCompleted.Location = new System.Drawing.Point(19, 105);
            this.ConfirmIOCompleted.Name = "ConfirmIOCompleted";
            this.ConfirmIOCompleted.Size = new System.Drawing.Size(90, 17);
            this.ConfirmIOCompleted.TabIndex = 8;
            this.ConfirmIOCompleted.Text = "IO Completed";
            this.ConfirmIOCompleted.UseVisualStyleBackColor = true;
            // 
            // ConfirmNewConnection
            // 
            this.ConfirmNewConnection.AutoSize = true;
            this.ConfirmNewConnection.Location = new System.Drawing.Point(19, 82);
            this.ConfirmNewConnection.Name = "ConfirmNewConnection";
            this.ConfirmNewConnection.Size = new System.Drawing.Size(105, 17);
            this.ConfirmNewConnection.TabIndex = 7;
            this.ConfirmNewConnection.Text = "New Connection";
            this.ConfirmNewConnection.UseVisualStyleBackColor = true;
            // 
            // ConfirmMouse
            // 
            this.ConfirmMouse.AutoSize = true;
            this.ConfirmMouse.Location = new System.Drawing.Point(119, 36);
            this.ConfirmMouse.Name = "ConfirmMouse";
            this.ConfirmMouse.Size = new System.Drawing.Size(58, 17);
            this.ConfirmMouse.TabIndex = 1;
            this.ConfirmMouse.Text = "Mouse";
            this.ConfirmMouse.UseVisualStyleBackColor = true;
            // 
            // ConfirmKeyboard
            // 
            this.ConfirmKeyboard.AutoSize = true;
            this.ConfirmKeyboard.Location = new System.Drawing.Point(19, 36);
            this.ConfirmKeyboard.Name = "ConfirmKeyboard";
            this.ConfirmKeyboard.Size = new System.Drawing.Size(71, 17);
            this.ConfirmKeyboard.TabIndex = 0;
            this.ConfirmKeyboard.Text = "Keyboard";
            this.ConfirmKeyboard.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.FolderRemoveBtn);
            this.tabPage4.Controls.Add(this.FolderAddBtn);
            this.tabPage4.Controls.Add(this.label3);
            this.tabPage4.Controls.Add(this.FolderPhysicalPath);
            this.tabPage4.Controls.Add(this.FolderName);
            this.tabPage4.Controls.Add(this.label1);
            this.tabPage4.Controls.Add(this.BrowseFolderBtn);
            this.tabPage4.Controls.Add(this.DefaultFoldersList);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(416, 222);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Default Folders";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // FolderRemoveBtn
            // 
            this.FolderRemoveBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.FolderRemoveBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.FolderRemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FolderRemoveBtn.Location = new System.Drawing.Point(41, 128);
            this.FolderRemoveBtn.Name = "FolderRemoveBtn";
            this.FolderRemoveBtn.Size = new System.Drawing.Size(25, 23);
            this.FolderRemoveBtn.TabIndex = 2;
            this.FolderRemoveBtn.Text = "-";
            this.FolderRemoveBtn.UseVisualStyleBackColor = true;
            this.FolderRemoveBtn.Click += new System.EventHandler(this.FolderRemoveBtn_Click);
            // 
            // FolderAddBtn
            // 
            this.FolderAddBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.FolderAddBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.FolderAddBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FolderAddBtn.Location = new System.Drawing.Point(11, 128);
            this.FolderAddBtn.Name = "FolderAddBtn";
            this.FolderAddBtn.Size = new System.Drawing.Size(24, 23);
            this.FolderAddBtn.TabIndex = 1;
            this.FolderAddBtn.Text = "+";
            this.FolderAddBtn.UseVisualStyleBackColor = true;
            this.FolderAddBtn.Click += new System.EventHandler(this.FolderAddBtn_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 197);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Physical Path";
            // 
            // FolderPhysicalPath
            // 
            this.FolderPhysicalPath.FormattingEnabled = true;
            this.FolderPhysicalPath.Items.AddRange(new object[] {
            "[DRIVES]",
            "[DEFAULT]",
            "[DOCUMENTS]",
            "[PICTURES]",
            "[MUSIC]",
            "[DESKTOP]",
            "[DOWNLOADS]"});
            this.FolderPhysicalPath.Location = new System.Drawing.Point(89, 192);
            this.FolderPhysicalPath.Name = "FolderPhysicalPath";
            this.FolderPhysicalPath.Size = new System.Drawing.Size(258, 21);
            this.FolderPhysicalPath.TabIndex = 4;
            // 
            // FolderName
            // 
            this.FolderName.FormattingEnabled = true;
            this.FolderName.Items.AddRange(new object[] {
            "Drives",
            "Default",
            "Favorites"});
            this.FolderName.Location = new System.Drawing.Point(89, 164);
            this.FolderName.Name = "FolderName";
            this.FolderName.Size = new System.Drawing.Size(295, 21);
            this.FolderName.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 167);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Folder Name";
            // 
            // BrowseFolderBtn
            // 
            this.BrowseFolderBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.BrowseFolderBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.BrowseFolderBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BrowseFolderBtn.Location = new System.Drawing.Point(353, 191);
            this.BrowseFolderBtn.Name = "BrowseFolderBtn";
            this.BrowseFolderBtn.Size = new System.Drawing.Size(31, 23);
            this.BrowseFolderBtn.TabIndex = 5;
            this.BrowseFolderBtn.Text = "...";
            this.BrowseFolderBtn.UseVisualStyleBackColor = true;
            this.BrowseFolderBtn.Click += new System.EventHandler(this.BrowseFolderBtn_Click);
            // 
            // DefaultFoldersList
            // 
            this.DefaultFoldersList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.DFolderName,
            this.PhysicalAddress});
            this.DefaultFoldersList.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.DefaultFoldersList.Dock = System.Windows.Forms.DockStyle.Top;
            this.DefaultFoldersList.FullRowSelect = true;
            this.DefaultFoldersList.Location = new System.Drawing.Point(3, 3);
            this.DefaultFoldersList.MultiSelect = false;
            this.DefaultFoldersList.Name = "DefaultFoldersList";
            this.DefaultFoldersList.Size = new System.Drawing.Size(410, 119);
            this.DefaultFoldersList.TabIndex = 0;
            this.DefaultFoldersList.UseCompatibleStateImageBehavior = false;
            this.DefaultFoldersList.View = System.Windows.Forms.View.Details;
            this.DefaultFoldersList.SelectedIndexChanged += new System.EventHandler(this.DefaultFoldersList_SelectedIndexChanged);
            // 
            // DFolderName
            // 
            this.DFolderName.Text = "Name";
            this.DFolderName.Width = 150;
            // 
            // PhysicalAddress
            // 
            this.PhysicalAddress.Text = "Physical Address";
            this.PhysicalAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.PhysicalAddress.Width = 150;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 248);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(424, 44);
            this.panel1.TabIndex = 13;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint_1);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox4.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228563_cross;
            this.pictureBox4.Location = new System.Drawing.Point(344, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Padding = new System.Windows.Forms.Padding(4);
            this.pictureBox4.Size = new System.Drawing.Size(40, 44);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox4.TabIndex = 1;
            this.pictureBox4.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox4, "Cancel");
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox3.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228568_tick;
            this.pictureBox3.Location = new System.Drawing.Point(384, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Padding = new System.Windows.Forms.Padding(4);
            this.pictureBox3.Size = new System.Drawing.Size(40, 44);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox3, "Apply And Close");
            this.pictureBox3.Click += new System.EventHandler(this.pictureBox3_Click);
            // 
            // DefaultGetClipboard
            // 
            this.DefaultGetClipboard.AutoSize = true;
            this.DefaultGetClipboard.Location = new System.Drawing.Point(318, 39);
            this.DefaultGetClipboard.Name = "DefaultGetClipboard";
            this.DefaultGetClipboard.Size = new System.Drawing.Size(90, 17);
            this.DefaultGetClipboard.TabIndex = 3;
            this.DefaultGetClipboard.Text = "Get Clipboard";
            this.DefaultGetClipboard.UseVisualStyleBackColor = true;
            // 
            // DefaultSetClipboard
            // 
            this.DefaultSetClipboard.AutoSize = true;
            this.DefaultSetClipboard.Location = new System.Drawing.Point(218, 39);
            this.DefaultSetClipboard.Name = "DefaultSetClipboard";
            this.DefaultSetClipboard.Size = new System.Drawing.Size(89, 17);
            this.DefaultSetClipboard.TabIndex = 2;
            this.DefaultSetClipboard.Text = "Set Clipboard";
            this.DefaultSetClipboard.UseVisualStyleBackColor = true;
            // 
            // HighGetClipboard
            // 
            this.HighGetClipboard.AutoSize = true;
            this.HighGetClipboard.Location = new System.Drawing.Point(318, 117);
            this.HighGetClipboard.Name = "HighGetClipboard";
            this.HighGetClipboard.Size = new System.Drawing.Size(90, 17);
            this.HighGetClipboard.TabIndex = 10;
            this.HighGetClipboard.Text = "Get Clipboard";
            this.HighGetClipboard.UseVisualStyleBackColor = true;
            // 
            // HighSetClipboard
            // 
            this.HighSetClipboard.AutoSize = true;
            this.HighSetClipboard.Location = new System.Drawing.Point(218, 117);
            this.HighSetClipboard.Name = "HighSetClipboard";
            this.HighSetClipboard.Size = new System.Drawing.Size(89, 17);
            this.HighSetClipboard.TabIndex = 9;
            this.HighSetClipboard.Text = "Set Clipboard";
            this.HighSetClipboard.UseVisualStyleBackColor = true;
            // 
            // ConfirmGetClipboard
            // 
            this.ConfirmGetClipboard.AutoSize = true;
            this.ConfirmGetClipboard.Location = new System.Drawing.Point(319, 36);
            this.ConfirmGetClipboard.Name = "ConfirmGetClipboard";
            this.ConfirmGetClipboard.Size = new System.Drawing.Size(90, 17);
            this.ConfirmGetClipboard.TabIndex = 3;
            this.ConfirmGetClipboard.Text = "Get Clipboard";
            this.ConfirmGetClipboard.UseVisualStyleBackColor = true;
            // 
            // ConfirmSetClipboard
            // 
            this.ConfirmSetClipboard.AutoSize = true;
            this.ConfirmSetClipboard.Location = new System.Drawing.Point(219, 36);
            this.ConfirmSetClipboard.Name = "ConfirmSetClipboard";
            this.ConfirmSetClipboard.Size = new System.Drawing.Size(89, 17);
            this.ConfirmSetClipboard.TabIndex = 2;
            this.ConfirmSetClipboard.Text = "Set Clipboard";
            this.ConfirmSetClipboard.UseVisualStyleBackColor = true;
            // 
            // SettingsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(424, 287);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SettingsDlg_KeyPress);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.CheckBox ConfirmIOCompleted;
        private System.Windows.Forms.CheckBox ConfirmNewConnection;
        private System.Windows.Forms.CheckBox ConfirmMouse;
        private System.Windows.Forms.CheckBox ConfirmKeyboard;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox FolderPhysicalPath;
        private System.Windows.Forms.ComboBox FolderName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button BrowseFolderBtn;
        private System.Windows.Forms.ListView DefaultFoldersList;
        private System.Windows.Forms.ColumnHeader DFolderName;
        private System.Windows.Forms.ColumnHeader PhysicalAddress;
        private System.Windows.Forms.CheckBox ConfirmIODownload;
        private System.Windows.Forms.CheckBox ConfirmIOUpload;
        private System.Windows.Forms.CheckBox ConfirmIOList;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox HighDownload;
        private System.Windows.Forms.CheckBox HighUpload;
        private System.Windows.Forms.CheckBox HighList;
        private System.Windows.Forms.CheckBox HighMouse;
        private System.Windows.Forms.CheckBox HighKeyboard;
        private System.Windows.Forms.CheckBox DefaultIODownload;
        private System.Windows.Forms.CheckBox DefaultIOUpload;
        private System.Windows.Forms.CheckBox DefaultIOList;
        private System.Windows.Forms.CheckBox DefaultMouse;
        private System.Windows.Forms.CheckBox DefaultKeyboard;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button FolderRemoveBtn;
        private System.Windows.Forms.Button FolderAddBtn;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.CheckBox HighGetClipboard;
        private System.Windows.Forms.CheckBox HighSetClipboard;
        private System.Windows.Forms.CheckBox DefaultGetClipboard;
        private System.Windows.Forms.CheckBox DefaultSetClipboard;
        private System.Windows.Forms.CheckBox ConfirmGetClipboard;
        private System.Windows.Forms.CheckBox ConfirmSetClipboard;
    }
}
