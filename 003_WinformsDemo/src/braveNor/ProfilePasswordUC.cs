/*
 * Shows user ID and password boxes. The password box is enabled only while Enabled is checked, and
 * turns red with white text while it is enabled but empty or whitespace.
 */
using System;
using System.Windows.Forms;
using braveNor;
using BRAROTIA.BraveNor;

namespace braveNor
{
	public partial class ProfilePasswordUC : UserControl
	{
		public ProfilePasswordUC()
		{
			InitializeComponent();
		}

		public Profile Profile { get; set; }

		private void PasswordEdt_TextChanged(object sender, EventArgs e)
		{
			if (EnabledEdt.Checked && string.IsNullOrWhiteSpace(PasswordEdt.Text))
			{
				PasswordEdt.BackColor = System.Drawing.Color.Red;
				PasswordEdt.ForeColor = System.Drawing.Color.White;
			}
			else
			{
				PasswordEdt.BackColor = System.Drawing.SystemColors.Window;
				PasswordEdt.ForeColor = System.Drawing.SystemColors.WindowText;
			}
		}

		private void EnabledEdt_CheckedChanged(object sender, EventArgs e)
		{
			PasswordEdt.Enabled = EnabledEdt.Checked;
			// Nulls are passed because the handler ignores its arguments, and rerunning it
			// recolours the password box for the new checked state.
			PasswordEdt_TextChanged(null, null);
		}
	}
}
