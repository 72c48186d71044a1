/*
 * Channel session context that carries one Meeting alongside the base context.
 */
namespace BRAROTIA.BraveNor
{
    using BRAROTIA.BraveNor.Proxy;

    public class MeetingContext : ChannelSessionContextBase
    {
        public Meeting Meeting { get; set; }
    }
}
