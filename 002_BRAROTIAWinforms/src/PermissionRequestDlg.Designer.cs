namespace BRAROTIA.Winforms
{
    partial class PermissionRequestDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionRequestDlg));
            this.panel3 = new System.Windows.Forms.Panel();
            this.DenyBtn = new System.Windows.Forms.PictureBox();
            this.AcceptBtn = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.uploadCheck = new System.Windows.Forms.CheckBox();
            this.downloadCheck = new System.Windows.Forms.CheckBox();
            this.listCheck = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Info = new System.Windows.Forms.Label();
            this.touchCheck = new System.Windows.Forms.CheckBox();
            this.mouseCheck = new System.Windows.Forms.CheckBox();
            this.keyboardCheck = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.GetClipboardCheck = new System.Windows.Forms.CheckBox();
            this.SetClipboardCheck = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcceptBtn)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.Controls.Add(this.DenyBtn);
            this.panel3.Controls.Add(this.AcceptBtn);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 260);
            this.panel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(714, 63);
            this.panel3.TabIndex = 21;
            // 
            // DenyBtn
            // 
            this.DenyBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DenyBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.DenyBtn.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228563_cross;
            this.DenyBtn.Location = new System.Drawing.Point(626, 0);
            this.DenyBtn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.DenyBtn.Name = "DenyBtn";
            this.DenyBtn.Padding = new System.Windows.Forms.Padding(6);
            this.DenyBtn.Size = new System.Drawing.Size(44, 63);
            this.DenyBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.DenyBtn.TabIndex = 1;
            this.DenyBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.DenyBtn, "Deny Request");
            this.DenyBtn.Click += new System.EventHandler(this.denyBtn_Click);
            // 
            // AcceptBtn
            // 
            this.AcceptBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.AcceptBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.AcceptBtn.Image = global::BRAROTIA.Winforms.Properties.Resources._1439228568_tick;
            this.AcceptBtn.Location = new System.Drawing.Point(670, 0);
            this.AcceptBtn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.AcceptBtn.Name = "AcceptBtn";
            this.AcceptBtn.Padding = new System.Windows.Forms.Padding(6);
            this.AcceptBtn.Size = new System.Drawing.Size(44, 63);
            this.AcceptBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.AcceptBtn.TabIndex = 0;
            this.AcceptBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.AcceptBtn, "Accept Request");
            this.AcceptBtn.Click += new System.EventHandler(this.acceptBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(100, 166);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "IO ";
            // 
            // uploadCheck
            // 
            this.uploadCheck.AutoSize = true;
            this.uploadCheck.Location = new System.Drawing.Point(328, 206);
            this.uploadCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.uploadCheck.Name = "uploadCheck";
            this.uploadCheck.Size = new System.Drawing.Size(66, 24);
            this.uploadCheck.TabIndex = 7;
            this.uploadCheck.Text = "Send";
            this.uploadCheck.UseVisualStyleBackColor = true;
            // 
            // downloadCheck
            // 
            this.downloadCheck.AutoSize = true;
            this.downloadCheck.Location = new System.Drawing.Point(212, 206);
            this.downloadCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.downloadCheck.Name = "downloadCheck";
            this.downloadCheck.Size = new System.Drawing.Size(85, 24);
            this.downloadCheck.TabIndex = 6;
            this.downloadCheck.Text = "Receive";
            this.downloadCheck.UseVisualStyleBackColor = true;
            // 
            // listCheck
            // 
            this.listCheck.AutoSize = true;
            this.listCheck.Location = new System.Drawing.Point(105, 206);
            this.listCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listCheck.Name = "listCheck";
            this.listCheck.Size = new System.Drawing.Size(81, 24);
            this.listCheck.TabIndex = 5;
            this.listCheck.Text = "Browse";
            this.listCheck.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Info);
            this.panel1.Location = new System.Drawing.Point(105, 25);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(604, 50);
            this.panel1.TabIndex = 25;
            // 
            // Info
            // 
            this.Info.AutoSize = true;
            this.Info.Location = new System.Drawing.Point(4, 15);
            this.Info.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Info.Name = "Info";
            this.Info.Size = new System.Drawing.Size(0, 20);
            this.Info.TabIndex = 0;
            // 
            // touchCheck
            // 
            this.touchCheck.AutoSize = true;
            this.touchCheck.Location = new System.Drawing.Point(328, 122);
            this.touchCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.touchCheck.Name = "touchCheck";
            this.touchCheck.Size = new System.Drawing.Size(72, 24);
            this.touchCheck.TabIndex = 2;
            this.touchCheck.Text = "Touch";
            this.touchCheck.UseVisualStyleBackColor = true;
            this.touchCheck.Visible = false;
            // 
            // mouseCheck
            // 
            this.mouseCheck.AutoSize = true;
            this.mouseCheck.Location = new System.Drawing.Point(212, 122);
            this.mouseCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.mouseCheck.Name = "mouseCheck";
            this.mouseCheck.Size = new System.Drawing.Size(76, 24);
            this.mouseCheck.TabIndex = 1;
            this.mouseCheck.Text = "Mouse";
            this.mouseCheck.UseVisualStyleBackColor = true;
            // 
            // keyboardCheck
            // 
            this.keyboardCheck.AutoSize = true;
            this.keyboardCheck.Location = new System.Drawing.Point(105, 122);
            this.keyboardCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.keyboardCheck.Name = "keyboardCheck";
            this.keyboardCheck.Size = new System.Drawing.Size(95, 24);
            this.keyboardCheck.TabIndex = 0;
            this.keyboardCheck.Text = "Keyboard";
            this.keyboardCheck.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(100, 80);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "Input";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BRAROTIA.Winforms.Properties.Resources.siteicon_64;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 30;
            this.pictureBox1.TabStop = false;
            // 
            // GetClipboardCheck
            // 
            this.GetClipboardCheck.AutoSize = true;
            this.GetClipboardCheck.Location = new System.Drawing.Point(479, 122);
            this.GetClipboardCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.GetClipboardCheck.Name = "GetClipboardCheck";
            this.GetClipboardCheck.Size = new System.Drawing.Size(126, 24);
            this.GetClipboardCheck.TabIndex = 4;
            this.GetClipboardCheck.Text = "Get Clipboard";
            this.GetClipboardCheck.UseVisualStyleBackColor = true;
            // 
            // SetClipboardCheck
            // 
            this.SetClipboardCheck.AutoSize = true;
            this.SetClipboardCheck.Location = new System.Drawing.Point(328, 122);
            this.SetClipboardCheck.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.SetClipboardCheck.Name = "SetClipboardCheck";
            this.SetClipboardCheck.Size = new System.Drawing.Size(124, 24);
            this.SetClipboardCheck.TabIndex = 3;
            this.SetClipboardCheck.Text = "Set Clipboard";
            this.SetClipboardCheck.UseVisualStyleBackColor = true;
            // 
            // PermissionRequestDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(714, 323);
            this.Controls.Add(this.GetClipboardCheck);
            this.Controls.Add(this.SetClipboardCheck);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.uploadCheck);
            this.Controls.Add(this.downloadCheck);
            this.Controls.Add(this.listCheck);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.touchCheck);
            this.Controls.Add(this.mouseCheck);
            this.Controls.Add(this.keyboardCheck);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PermissionRequestDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Request Permission";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PermissionRequestDlg_FormClosed);
            this.Load += new System.EventHandler(this.PermissionRequestDlg_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PermissionRequestDlg_KeyPress);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DenyBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AcceptBtn)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox DenyBtn;
        private System.Windows.Forms.PictureBox AcceptBtn;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox uploadCheck;
        private System.Windows.Forms.CheckBox downloadCheck;
        private System.Windows.Forms.CheckBox listCheck;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Info;
        private System.Windows.Forms.CheckBox touchCheck;
        private System.Windows.Forms.CheckBox mouseCheck;
        private System.Windows.Forms.CheckBox keyboardCheck;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox GetClipboardCheck;
        private System.Windows.Forms.CheckBox SetClipboardCheck;
    }
}
