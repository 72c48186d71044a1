namespace BRAROTIA.BraveNor.Proxy
{
    /// <summary>
    /// Meeting id plus the join ids for the host and guest peers.
    /// </summary>
    public class ExtractedMeeting
    {
        public string MeetingId { get; set; }
        public string JoinIdHostPeer { get; set; }
        public string JoinIdGuestPeer { get; set; }
    }
}
