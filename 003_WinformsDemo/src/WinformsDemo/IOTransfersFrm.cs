using MWM;
using MWM.File;
using BRAROTIA.BraveNor;
using MWM.Trace;
using BRAROTIA.Winforms;
using System.Windows.Forms;
using MWMWinformsExtension;

namespace WinformsDemo
{
	public partial class IOTransfersFrm : Form
	{
		public IOTransfersFrm()
		{
			// The designer leaves the panel's Server and BottomPanel null.
			InitializeComponent();
		}
	}
}
