using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Session context that also carries the user profile.
    /// </summary>
    public class UserProfileContext : ChannelSessionContextBase
    {
        public UserProfile UserProfile { get; set; }
    }
}
