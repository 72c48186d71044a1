/*
 * Asks the local user to accept or deny one file transfer request and passes the choice back to
 * the session's server. SetValue fills three labels from an IO request. For an upload whose target
 * path already exists, it also shows the Overwrite box. The tick and cross images, or the Enter
 * and Escape keys, then hand that same IO to AcceptIO or CancelIO on the session's parent server.
 * ValueProvided records that a choice was sent, so closing the window any other way cancels the
 * request exactly once. SetValue must run before any button or key is used, because every handler
 * reads the IO property it sets.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BRAROTIA.Common;
using BRAROTIA.BraveNor;

namespace BRAROTIA.Winforms
{
    public class FileRequestDlg : Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set to true by accept or deny just before Close. FormClosed reads it: false means the
        /// window was closed without a choice, so the request is cancelled there instead of being
        /// left waiting.
        /// </summary>
        protected bool ValueProvided;

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label FileInfo;
        private System.Windows.Forms.Label UserInfo;
        private System.Windows.Forms.Label Target;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox checkBox8;
        /// <summary>
        /// Hidden by the designer and shown only by SetValue for an upload whose PhysicalAddress
        /// already exists. AcceptBtn_Click reads it only in that same case.
        /// </summary>
        private System.Windows.Forms.CheckBox OverwriteCheck;
        private System.Windows.Forms.PictureBox DenyBtn;
        private System.Windows.Forms.PictureBox AcceptBtn;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Gets or sets the io.
        /// </summary>
        /// <value>
        /// The io.
        /// </value>
        protected IO IO { get; set; }

        public FileRequestDlg ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// text is a composite format string: {0} receives the session user name, {1} the IP
        /// address, and {2} "UPLOAD", "DOWNLOAD" or an empty string for any other direction. A
        /// placeholder above {2} makes String.Format throw.
        /// </summary>
        public void SetValue (IO io, string text)
        {
            IO = io;
            UserInfo.Text = String.Format(text, io.Session.UserName, io.Session.IPAddress, io.Direction == IODirection.Upload ? "UPLOAD" : io.Direction == IODirection.Download ? "DOWNLOAD" : "");
            // Describes the file as the request's metadata gives it: name, modified time and a
            // size formatted by Utility.BytesToSize.
            FileInfo.Text = io.FileMetaData.Name + " " + io.FileMetaData.ModifiedDateTime + "  " + Utility.BytesToSize(io.FileMetaData.Size);

            // Upload is checked against the local disk, and Download only shows the path. None
            // leaves Target at its designer text "TargetFile". Any other value throws after
            // UserInfo and FileInfo have already been filled.
            switch (io.Direction)
            {
                case IODirection.Upload:
                    // An upload is written to PhysicalAddress. When a file is already there, its
                    // last write time and size are shown so the user can compare them with the
                    // incoming file on the line above before choosing Overwrite.
                    if (File.Exists(io.PhysicalAddress))
                    {
                        OverwriteCheck.Visible = true;
                        // Here FileInfo is the System.IO type, not the label field of the same
                        // name, because new only looks up types.
                        var targetFile = new FileInfo(io.PhysicalAddress);
                        Target.Text = "Already exists " + io.PhysicalAddress + " " + targetFile.LastWriteTime + " " + Utility.BytesToSize(targetFile.Length);
                    }
                    else
                        Target.Text = io.PhysicalAddress;
                    break;
                case IODirection.Download:
                    Target.Text = io.PhysicalAddress;

                    break;
                case IODirection.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        private void panel2_Paint (object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Any renaming happens before AcceptIO, so the server receives the final path. With
        /// Overwrite checked, the existing file's path is passed on unchanged.
        /// </summary>
        private void AcceptBtn_Click(object sender, EventArgs e)
        {
            // An existing file is replaced by an upload only when Overwrite is checked. Otherwise
            // the request is moved to a free numbered name.
            if (IO.Direction == IODirection.Upload && File.Exists(IO.PhysicalAddress) && !OverwriteCheck.Checked)
            {
                // Cuts at the file name's last dot, so "C:\data\report.v2.txt" gives noExt
                // "C:\data\report.v2" and ext ".txt", and the first candidate is
                // "C:\data\report.v2_1.txt"; a dot in a folder name is left alone.
                string ext = Path.GetExtension(IO.PhysicalAddress);
                // Without an extension, ext is empty and noExt is the whole path, so
                // "C:\data\report" gives the first candidate "C:\data\report_1".
                string noExt = IO.PhysicalAddress.Substring(0, IO.PhysicalAddress.Length - ext.Length);
                // Tries suffixes upward from 1 and keeps the first that is free. If report_1.txt
                // and report_2.txt exist, the checks run 1 taken, 2 taken, 3 free, so
                // PhysicalAddress becomes report_3.txt and the loop ends.
                bool exist = true;
                int i = 1;
                while (exist)
                {
                    exist = File.Exists(noExt + "_" + i + ext);
                    if (!exist)
                        IO.PhysicalAddress = noExt + "_" + i + ext;
                    i++;
                }
            }
            ((BraveNorServer) IO.Session.Parent).AcceptIO(IO);
            // Must be set before Close, because Close raises FormClosed, which would otherwise
            // call CancelIO on the request just accepted.
            ValueProvided = true;
            Close();
        }

        /// <summary>
        /// Cancels at once and marks the choice as made, so FormClosed does not send a second
        /// CancelIO for the same IO.
        /// </summary>
        private void DenyBtn_Click (object sender, EventArgs e)
        {
            ((BraveNorServer) IO.Session.Parent).CancelIO(IO);
            ValueProvided = true;
            Close();
        }

        /// <summary>
        /// Runs on every way the window closes: the buttons, the keys, the title bar or an outside
        /// Close. A close with no choice made becomes a denial.
        /// </summary>
        private void FileRequestDlg_FormClosed (object sender, FormClosedEventArgs e)
        {
            if (!ValueProvided)
                ((BraveNorServer) IO.Session.Parent).CancelIO(IO);

            // The form disposes itself here, so it cannot be shown again after closing.
            Dispose();
        }

        /// <summary>
        /// Receives keys typed while a child control has focus only because KeyPreview is set in
        /// InitializeComponent. The handlers are called with null sender and args, which they do
        /// not read.
        /// </summary>
        private void FileRequestDlg_KeyPress (object sender, KeyPressEventArgs e)
        {
            // Enter arrives as a carriage return and accepts, including any renaming of an
            // existing upload target.
            if (e.KeyChar == '\r')
                AcceptBtn_Click(null, null);

            // 27 is the Escape character, which denies the request.
            if (e.KeyChar == 27)
                DenyBtn_Click(null, null);

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true on an explicit Dispose call. Only then are the managed components
            // in the designer container released before the base Form cleans up.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            // Builds two white panels docked to the top. panel2 is 99 pixels high and holds the
            // icon and the three labels. panel3 sits at y 99 and holds the checkboxes and the two
            // image buttons.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileRequestDlg));
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Target = new System.Windows.Forms.Label();
            this.FileInfo = new System.Windows.Forms.Label();
            this.UserInfo = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.OverwriteCheck = new System.Windows.Forms.CheckBox();
            this.DenyBtn = new System.Windows.Forms.PictureBox();
            this.AcceptBtn = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcceptBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.Target);
            this.panel2.Controls.Add(this.FileInfo);
            this.panel2.Controls.Add(this.UserInfo);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(428, 99);
            this.panel2.TabIndex = 1;
            this.panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BRAROTIA.Winforms.Properties.Resources.siteicon_64;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // Target
            // 
            this.Target.Location = new System.Drawing.Point(70, 66);
            this.Target.Name = "Target";
            this.Target.Size = new System.Drawing.Size(355, 30);
            this.Target.TabIndex = 13;
            this.Target.Text = "TargetFile";
            // 
            // FileInfo
            // 
            this.FileInfo.Location = new System.Drawing.Point(70, 38);
            this.FileInfo.Name = "FileInfo";
            this.FileInfo.Size = new System.Drawing.Size(355, 28);
            this.FileInfo.TabIndex = 12;
            this.FileInfo.Text = "FileInfo";
            // 
            // UserInfo
            // 
            this.UserInfo.Location = new System.Drawing.Point(70, 9);
            this.UserInfo.Name = "UserInfo";
            this.UserInfo.Size = new System.Drawing.Size(358, 29);
            this.UserInfo.TabIndex = 11;
            this.UserInfo.Text = "UserInfo";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.checkBox8);
            this.panel3.Controls.Add(this.OverwriteCheck);
            this.panel3.Controls.Add(this.DenyBtn);
            this.panel3.Controls.Add(this.AcceptBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 99);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(428, 44);
            this.panel3.TabIndex = 14;
            // 
            // checkBox8
            // 
            this.checkBox8.AutoSize = true;
            this.checkBox8.Location = new System.Drawing.Point(12, 14);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(133, 17);
            this.checkBox8.TabIndex = 13;
            this.checkBox8.Text = "Apply for next requests";
            this.checkBox8.UseVisualStyleBackColor = true;
            this.checkBox8.Visible = false;
            // 
            // OverwriteCheck
            // 
            this.OverwriteCheck.AutoSize = true;
            this.OverwriteCheck.Location = new System.Drawing.Point(179, 14);
            this.OverwriteCheck.Name = "OverwriteCheck";
            this.OverwriteCheck.Size = new System.Drawing.Size(71, 17);
            this.OverwriteCheck.TabIndex = 12;
            this.OverwriteCheck.Text = "Overwrite";
            this.OverwriteCheck.UseVisualStyleBackColor = true;
            this.OverwriteCheck.Visible = false;
            // 
            // DenyBtn
            // 
            this.DenyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            // Both image buttons dock to the right edge of panel3, so their order comes from
            // docking, not from the Location values.
            this.DenyBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.DenyBtn.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228563_cross;
            this.DenyBtn.Location = new System.Drawing.Point(348, 0);
            this.DenyBtn.Name = "DenyBtn";
            this.DenyBtn.Padding = new System.Windows.Forms.Padding(4);
            this.DenyBtn.Size = new System.Drawing.Size(40, 44);
            this.DenyBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DenyBtn.TabIndex = 1;
            this.DenyBtn.TabStop = false;
            this.DenyBtn.Click += new System.EventHandler(this.DenyBtn_Click);
            // 
            // AcceptBtn
            // 
            this.AcceptBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            // AcceptBtn ends up rightmost at x 388, with DenyBtn to its left at x 348.
            this.AcceptBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.AcceptBtn.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228568_tick;
            this.AcceptBtn.Location = new System.Drawing.Point(388, 0);
            this.AcceptBtn.Name = "AcceptBtn";
            this.AcceptBtn.Padding = new System.Windows.Forms.Padding(4);
            this.AcceptBtn.Size = new System.Drawing.Size(40, 44);
            this.AcceptBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.AcceptBtn.TabIndex = 0;
            this.AcceptBtn.TabStop = false;
            // These PictureBoxes have TabStop off, so they act as buttons only through Click and
            // the Enter and Escape handling in KeyPress.
            this.AcceptBtn.Click += new System.EventHandler(this.AcceptBtn_Click);
            // 
            // FileRequestDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // AutoSize lets the form grow beyond its 428 by 141 client size if the docked panels
            // need more room.
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(428, 141);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            // Required for FileRequestDlg_KeyPress: the form sees key presses before its child
            // controls do.
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileRequestDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "File Dialog";
            // Keeps the prompt above other windows, and ShowInTaskbar false keeps it off the
            // taskbar, so the request is answered from the dialog itself.
            this.TopMost = true;
            // Wires the handler that cancels unanswered requests and disposes the form.
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FileRequestDlg_FormClosed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FileRequestDlg_KeyPress);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcceptBtn)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
