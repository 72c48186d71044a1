namespace BRAROTIA.BraveNor
{
    public class ChannelContextBase
    {
    }
}
