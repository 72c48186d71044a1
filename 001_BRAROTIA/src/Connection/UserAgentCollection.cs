using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.Connection
{
	/// <summary>
	/// User agent details keyed by user agent string.
	/// </summary>
	public class UserAgentCollection : ThreadSafeSortedList<string, UserAgentInfo>
	{
	}
}
