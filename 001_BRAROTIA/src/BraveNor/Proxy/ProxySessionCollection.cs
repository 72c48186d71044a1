/*
 * Thread-safe sorted list of proxy sessions keyed by a string.
 */
namespace BRAROTIA.BraveNor.Proxy
{
    public class ProxySessionCollection : ThreadSafeSortedList<string, ProxySession>
    {
    }
}
