/*
 * Proxy-side state for one connection: the owning ProxyServer and the meeting details decoded from
 * a token. It also holds links to a peer and a temporary peer session, a join id, and flags for
 * host role and start.
 */
namespace BRAROTIA.BraveNor.Proxy
{
    using BRAROTIA.Connection;

    public class ProxySession : ChannelSessionBase
    {
        public ProxySession(ConnectionContext connectionContext, ProxyServer parent, ExtractedMeeting meetingInfo) : base(connectionContext)
        {
            this.Parent = parent;
            this.MeetingInfo = meetingInfo;
        }

        public ProxySession Peer { get; set; }

        public ProxyServer Parent { get; set; }

        public bool Started { get; set; }

        public ProxySession TempPeer { get; set; }

        public string JoinId { get; set; }

        public ExtractedMeeting MeetingInfo { get; set; }

        public bool IsHost { get; set; }
    }
}
