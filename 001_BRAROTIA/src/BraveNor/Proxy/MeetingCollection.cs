/*
 * Thread-safe sorted list of meetings, keyed by the meeting id string.
 */
namespace BRAROTIA.BraveNor.Proxy
{
    public class MeetingCollection : ThreadSafeSortedList<string, Meeting>
    {
    }
}
