/*
 * Channel session context that carries the Meeting and Invitation alongside the base context.
 */
namespace BRAROTIA.BraveNor
{
    using BRAROTIA.BraveNor.Proxy;

    public class InvitationContext : ChannelSessionContextBase
    {
        public Meeting Meeting { get; set; }

        public Invitation Invitation { get; set; }
    }
}
