using System;

namespace BRAROTIA.Exceptions
{
	public abstract class ExceptionBase : Exception
	{
		protected ExceptionBase (String value)
			: base (value)
		{	
		}
	}
}
