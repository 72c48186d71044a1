/*
 * Carries one meeting's name, time span, identifiers, client id, token and text, together with the
 * users and invitations attached to it.
 */
namespace BRAROTIA.BraveNor.Proxy
{
    using System;

    public class Meeting : HScopeIdBase
    {
        public string MeetingName { get; set; }

        /// <summary>
        /// No check ties StartTime to EndTime; an end before the start is accepted.
        /// </summary>
        public System.DateTime StartTime { get; set; }
        public System.DateTime EndTime { get; set; }
        public string MeetingId { get; set; }
        public UserProfileCollection Users
        {

            get { return _users; }
            set { _users = value; }
        }
        public string ClientId { get; set; }
        public string Token{ get;set;}
        public InvitationCollection Invitations
        {
            get { return _invitations; }
            set { _invitations = value; }

        }

        /// <summary>
        /// Both collections are created with each Meeting, so Users and Invitations start empty
        /// rather than null, and their setters replace the whole collection.
        /// </summary>
        private InvitationCollection _invitations = new InvitationCollection();
        private UserProfileCollection _users = new UserProfileCollection();

        public string Text { get; set; }
    }
}
