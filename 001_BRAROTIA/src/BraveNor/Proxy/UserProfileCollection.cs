using BRAROTIA.Common;

namespace BRAROTIA.BraveNor.Proxy
{
    public class UserProfileCollection : ThreadSafeSortedList<string, UserProfile>
    {
        public UserProfileCollection()
        {
        }
    }
}
