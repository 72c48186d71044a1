namespace BRAROTIA.BraveNor.Proxy
{
    public class UserProfileContext : ChannelContextBase
    {
    }
}
