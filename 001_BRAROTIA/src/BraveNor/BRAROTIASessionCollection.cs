using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
	public class BRAROTIASessionCollection : ThreadSafeList<BRAROTIASession>
	{
		public BRAROTIASessionCollection()
		{
		}
	}
}
