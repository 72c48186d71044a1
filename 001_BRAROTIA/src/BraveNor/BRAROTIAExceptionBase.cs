using BRAROTIA.Exceptions;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// Base for this module's exceptions; only the message is passed on.
	/// </summary>
	public class BRAROTIAExceptionBase : ExceptionBase
	{
		public BRAROTIAExceptionBase(string value)
			: base(value) { }
	}
}
