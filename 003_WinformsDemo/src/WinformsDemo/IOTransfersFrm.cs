/*
 * Shows one IOProgressPanel filling a centered window kept off the taskbar.
 */
using BRAROTIA.BraveNor;
using BRAROTIA.Winforms;
using System.Windows.Forms;

namespace WinformsDemo
{
	public partial class IOTransfersFrm : Form
	{
		public IOTransfersFrm()
		{
			InitializeComponent();
		}
	}
}
