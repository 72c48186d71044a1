using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
	public class ClipboardContext : MWMContextBase
	{
		#region Properties

        public string ClipboardTypeString { get; set; }

		public object Value { get; set; }

		#endregion
	}
}
