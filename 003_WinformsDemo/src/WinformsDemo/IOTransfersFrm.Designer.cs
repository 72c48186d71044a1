namespace WinformsDemo
{
	partial class IOTransfersFrm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ioProgressPanel1 = new BRAROTIA.Winforms.IOProgressPanel();
			this.SuspendLayout();
			// 
			// ioProgressPanel1
			// 
			this.ioProgressPanel1.BottomPanel = null;
			this.ioProgressPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ioProgressPanel1.Location = new System.Drawing.Point(0, 0);
			this.ioProgressPanel1.Name = "ioProgressPanel1";
			this.ioProgressPanel1.Server = null;
			this.ioProgressPanel1.Size = new System.Drawing.Size(414, 221);
			this.ioProgressPanel1.TabIndex = 1;
			this.ioProgressPanel1.Text = "ioProgressPanel1";
			// 
			// IOTransfersFrm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(414, 221);
			this.Controls.Add(this.ioProgressPanel1);
			this.Name = "IOTransfersFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "IO Transfers";
			this.ResumeLayout(false);
		}

		#endregion

		public BRAROTIA.Winforms.IOProgressPanel ioProgressPanel1;
	}
}
