namespace braveNor
{
	partial class ProfilePasswordUC
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.UsernameEdt = new System.Windows.Forms.TextBox();
			this.PasswordEdt = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ProfileLbl = new System.Windows.Forms.Label();
			this.EnabledEdt = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(94, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "User ID";
			// 
			// UsernameEdt
			// 
			this.UsernameEdt.Location = new System.Drawing.Point(143, 2);
			this.UsernameEdt.Name = "UsernameEdt";
			this.UsernameEdt.Size = new System.Drawing.Size(100, 20);
			this.UsernameEdt.TabIndex = 1;
			// 
			// PasswordEdt
			// 
			this.PasswordEdt.BackColor = System.Drawing.SystemColors.Window;
			this.PasswordEdt.Enabled = false;
			this.PasswordEdt.ForeColor = System.Drawing.SystemColors.WindowText;
			this.PasswordEdt.Location = new System.Drawing.Point(308, 2);
			this.PasswordEdt.Name = "PasswordEdt";
			this.PasswordEdt.PasswordChar = '*';
			this.PasswordEdt.Size = new System.Drawing.Size(100, 20);
			this.PasswordEdt.TabIndex = 3;
			this.PasswordEdt.TextChanged += new System.EventHandler(this.PasswordEdt_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(249, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(53, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Password";
			// 
			// ProfileLbl
			// 
			this.ProfileLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ProfileLbl.Location = new System.Drawing.Point(3, 3);
			this.ProfileLbl.Name = "ProfileLbl";
			this.ProfileLbl.Size = new System.Drawing.Size(93, 20);
			this.ProfileLbl.TabIndex = 4;
			this.ProfileLbl.Text = "User ID";
			// 
			// EnabledEdt
			// 
			this.EnabledEdt.AutoSize = true;
			this.EnabledEdt.Location = new System.Drawing.Point(414, 4);
			this.EnabledEdt.Name = "EnabledEdt";
			this.EnabledEdt.Size = new System.Drawing.Size(65, 17);
			this.EnabledEdt.TabIndex = 5;
			this.EnabledEdt.Text = "Enabled";
			this.EnabledEdt.UseVisualStyleBackColor = true;
			this.EnabledEdt.CheckedChanged += new System.EventHandler(this.EnabledEdt_CheckedChanged);
			// 
			// ProfilePasswordUC
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.EnabledEdt);
			this.Controls.Add(this.ProfileLbl);
			this.Controls.Add(this.PasswordEdt);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.UsernameEdt);
			this.Controls.Add(this.label1);
			this.Name = "ProfilePasswordUC";
			this.Size = new System.Drawing.Size(490, 29);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.TextBox UsernameEdt;
		public System.Windows.Forms.TextBox PasswordEdt;
		public System.Windows.Forms.Label ProfileLbl;
		public System.Windows.Forms.CheckBox EnabledEdt;
	}
}
