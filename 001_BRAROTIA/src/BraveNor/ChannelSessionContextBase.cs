using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Base for contexts that pair a channel client session with an IgnoreDefaults flag.
    /// </summary>
    public class ChannelSessionContextBase
    {
        public ChannelClientSession Session { get; set; }

        public bool IgnoreDefaults { get; set; }
    }
}
