using BRAROTIA.Common;

namespace BRAROTIA.BraveNor.Proxy
{
	public class ChannelSessionCollection : ThreadSafeSortedList<string, ChannelSession>
	{
		public ChannelSessionCollection()
		{
		}
	}
}
