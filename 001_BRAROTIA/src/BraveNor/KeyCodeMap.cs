using System.Collections.Generic;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// Links a BRAROTIAKeyCode to the text it produces with no modifier, Shift, Fn or Caps Lock,
	/// and to its scan code.
	/// </summary>
	public class KeyCodeMap
	{
		public BRAROTIAKeyCode BrarotiaKeyCode
		{
			get;
			set;
		}

		public string KeyChar
		{
			get;
			set;
		}

		public string KeyCharShift
		{
			get;
			set;
		}

		public string KeyFnCharFn
		{
			get;
			set;
		}

		public string KeyCharCaps
		{
			get;
			set;
		}

		/// <summary>
		/// Starts as an empty list; the setter may replace it with null.
		/// </summary>
		private List<string> _extraKeys = new List<string>();
		public List<string> ExtraKeys 
		{
			get
			{
				return this._extraKeys;
			}
			set
			{
				this._extraKeys = value;
			}
		}

		public int KeyScanCode
		{
			get;
			set;
		}
	}
}
