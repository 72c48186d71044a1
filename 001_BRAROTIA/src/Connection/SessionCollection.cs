using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.Connection
{
    public class SessionCollection: ThreadSafeSortedList<string, object>
    {
        public T Get<T>(string name)
        {
            // A stored value of another type throws InvalidCastException.
            return (T)this[name];
        }
    }
}
