using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor.Proxy
{
    public class HScopeIdBase
    {
        public string Id { get; set; }
        public bool Authenticated { get; set; }
    }
    public class UserProfile : HScopeIdBase
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        private SessionCollection _sessions = new SessionCollection();

        public SessionCollection Sessions
        {
            get { return _sessions; }
            set { _sessions = value; }
        }

        private MeetingCollection _meetings = new MeetingCollection();

        public MeetingCollection Meetings
        {
            get { return _meetings; }
            set { _meetings = value; }
        }
    }
}
