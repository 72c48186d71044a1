using BRAROTIA.BraveNor;

namespace BRAROTIA.BraveNor.Proxy
{
    /// <summary>
    /// Channel context for a meeting proxy connection.
    /// </summary>
    public class MeetingContext : ChannelContextBase
    {
    }
}
