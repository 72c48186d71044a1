/*
 * Runs a WebSocket channel over a TcpServer. Clients use it to log in, register meetings and
 * invite guests by e-mail. Each incoming text frame is appended to a per-connection ChannelSession
 * stored in the connection's Session under "HSCOPECHANNELSESSION". The parsed commands are then
 * run by RunCommand, which dispatches channel and meeting commands to the Do methods. Meetings are
 * addressed by tokens that encrypt the meeting id and two join ids with HashKey;
 * FindMeetingByToken reverses this and throws AccessDeniedException for unknown tokens, which
 * ExecuteCommands turns into an ERROR reply. Replies go back as text frames through SendCommand,
 * and Meetings and Users are shared by every connection.
 */
namespace BRAROTIA.BraveNor.Proxy
{
    using System;
    using System.ComponentModel;
    using BRAROTIA.Common;
    using BRAROTIA.Connection;

    [DesignTimeVisible(true)]
    public class ChannelServer : MWMBase, ISupportInitialize
    {
        public event ConnectionEvents BeforeConnect;

        /// <summary>
        /// Raised once per connection, when its first WebSocket command creates the ChannelSession,
        /// not when the socket opens.
        /// </summary>
        public event ConnectionEvents AfterConnect;

        private bool _active;
        private TcpServer _tcpServer;

        /// <summary>
        /// Meetings keyed by meeting id and users keyed by user id; both are shared by every
        /// connection this server handles.
        /// </summary>
        private MeetingCollection _meetings = new MeetingCollection();
        private UserProfileCollection _users = new UserProfileCollection();
        private ChannelSessionCollection _sessions = new ChannelSessionCollection();

        /// <summary>
        /// Key used by CreateMeetingToken and ExtractMeetingToken; tokens issued under one key no
        /// longer resolve after it changes, since extraction then fails or yields an id that is not
        /// in Meetings.
        /// </summary>
        private string _hashKey = "<MEETING_TOKEN_HASH_KEY>";

        public MeetingCollection Meetings
        {
            get { return this._meetings; }
            set { this._meetings = value; }
        }

        public UserProfileCollection Users
        {
            get { return this._users; }
            set { this._users = value; }
        }

        public ChannelSessionCollection Sessions
        {
            get { return this._sessions; }
            set { this._sessions = value; }
        }

        public string HashKey
        {
            get { return this._hashKey; }
            set { this._hashKey = value; }
        }

        /// <summary>
        /// Address and port ("host:port") of the proxy that the invitation links point at.
        /// </summary>
        public string LinkAddress { get; set; } = "203.0.113.10:8081";

        /// <summary>
        /// SMTP server ("host" or "host:port") that sends the invitation e-mails.
        /// </summary>
        public string SmtpServer { get; set; } = "smtp.gmail.com";

        public virtual TcpServer TcpServer
        {
            get { return this._tcpServer; }
            set
            {
                // Unhooks the three handlers from the previous server before hooking them on the
                // new one, so a replaced server stops feeding this channel.
                if ((this._tcpServer != value) && (this._tcpServer != null))
                {
                    this._tcpServer.AfterRead -= this.InternalReceive;
                    this._tcpServer.RequestForStreams -= this.InternalRequestStream;
                    this._tcpServer.AfterDisconnect -= this.InternalDisconnect;
                }

                this._tcpServer = value;
                if (this._tcpServer != null)
                {
                    this._tcpServer.AfterRead += this.InternalReceive;
                    this._tcpServer.RequestForStreams += this.InternalRequestStream;
                    this._tcpServer.AfterDisconnect += this.InternalDisconnect;
                    // Any routes already set on the assigned server are cleared.
                    this._tcpServer.Routes.Clear();
                }
            }
        }

        /// <summary>
        /// Gives each connection string-backed reader and writer streams; InternalReceive casts the
        /// reader back to StringStream to read the frame text.
        /// </summary>
        protected void InternalRequestStream(object sender, ConnectionContext connectionContext)
        {
            connectionContext.WriterStream = new StringStream();
            connectionContext.ReaderStream = new StringStream();
        }

        /// <summary>
        /// On a WebSocket close, removes the connection's user from Sessions and Users by user id
        /// and drops this session from the user's own session list. Connections that never sent a
        /// command have no ChannelSession and are ignored.
        /// </summary>
        private void InternalDisconnect(object sender, ConnectionContext connectionContext)
        {
            if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
            {
                if (connectionContext.Session.ContainsKey("HSCOPECHANNELSESSION"))
                {
                    var channelSession = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION");
                    this.Sessions.Remove(channelSession.User.Id);
                    this.Users.Remove(channelSession.User.Id);
                    channelSession.User.Sessions.Remove(channelSession.Id);
                }
            }
        }

        /// <summary>
        /// Passes a non-empty frame on as text, then empties the reader stream so the next frame is
        /// read from an empty buffer.
        /// </summary>
        private void InternalReceive(object sender, ConnectionContext connectionContext)
        {
            if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
            {
                if (connectionContext.ReaderStream.Length != 0L)
                {
                    this.AddCommand(connectionContext, ((StringStream) connectionContext.ReaderStream).StringData);
                }
                connectionContext.ReaderStream.SetLength(0L);
            }
        }

        /// <summary>
        /// Creates the ChannelSession on the first frame and raises AfterConnect then, appends the
        /// text to the session's interpreter and runs its commands straight away.
        /// </summary>
        protected virtual void AddCommand(ConnectionContext connectionContext, string value)
        {
            if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
            {
                if (!connectionContext.Session.ContainsKey("HSCOPECHANNELSESSION"))
                {
                    var channelSession = new ChannelSession(connectionContext, this);
                    connectionContext.Session["HSCOPECHANNELSESSION"] = channelSession;
                    OnAfterConnect(connectionContext);
                }
                connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION").HScopeInterpreter.AppendCommand(value);
                this.ExecuteCommands(connectionContext);
            }
        }

        /// <summary>
        /// Wraps the text in a StringStream and sends it to that one connection as a WebSocket text
        /// frame; every caller ends its reply with "&gt;".
        /// </summary>
        protected virtual void SendCommand(ConnectionContext connectionContext, string value)
        {
            var stream = new StringStream() {StringData = value};
            this.TcpServer.DoRequest(stream, null, connectionContext, WebSocketOpcodes.Text, false);
        }

        /// <summary>
        /// Runs commands in the interpreter's order. An AccessDeniedException skips only that
        /// command and sends back ERROR PERMISSION with the message. Any other exception leaves the
        /// method before Cleanup. A true result from RunCommand also stops the loop before Cleanup;
        /// the RunCommand shown returns false or throws.
        /// </summary>
        private void ExecuteCommands(ConnectionContext connectionContext)
        {
            CommandInterpreter commandInterpreter = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION").HScopeInterpreter;
            
            foreach (Command command in commandInterpreter.HScopeCommands)
            {
                try
                {
                    if (RunCommand(connectionContext, command))
                    {
                        return;
                    }
                }
                catch (AccessDeniedException exception)
                {
                    CommandBuilder errorCommand = new CommandBuilder("ERROR");
                    errorCommand.Add("PERMISSION");
                    errorCommand.Add(exception.Message);
                    this.SendCommand(connectionContext, errorCommand + ">");
                }
            }

            commandInterpreter.HScopeCommands.Cleanup();
        }

        /// <summary>
        /// Marks the command executed before dispatch, so a command that throws still counts as
        /// executed. Commands of any type other than Channel or Meeting are marked and otherwise
        /// ignored.
        /// </summary>
        protected virtual bool RunCommand(ConnectionContext connectionContext, Command command)
        {
            command.ProcessParams();
            command.Executed = true;
            switch (command.CommandType)
            {
                case CommandType.Channel:
                    var channelCommand = (ChannelServerCommand)command;
                    switch (channelCommand.ChannelCommandType)
                    {
                        case ChannelCommandType.Login:
                            this.DoLogin(connectionContext, channelCommand.UserName, channelCommand.Password);
                            break;
                        case ChannelCommandType.LoginByToken:
                            this.DoLoginByToken(connectionContext, channelCommand.Token);
                            break;
                        case ChannelCommandType.RegisterUser:
                            this.DoRegisterUser(connectionContext, channelCommand);
                            break;
                        case ChannelCommandType.RemoveUser:
                            // CHANNEL.REMOVEUSER and unknown subtypes throw exceptions other than
                            // AccessDeniedException, so they escape ExecuteCommands.
                            throw new NotImplementedException("CHANNEL.REMOVEUSER");
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case CommandType.Meeting:
                    var meetingCommand = (ChannelMeetingCommand)command;
                    // Meeting commands are for a logged-in user, and a token must name one of the user's meetings.
                    var user = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION").User;
                    // Without a token only an authenticated connection is needed, which lets
                    // Register run; with a token, FindMeetingByToken throws for an unknown token
                    // before the membership test is reached.
                    if (!connectionContext.Authenticated || (meetingCommand.Token != null && !this.FindMeetingByToken(meetingCommand.Token).Users.ContainsKey(user.Id)))
                    {
                        throw new AccessDeniedException("No meeting permission");
                    }
                    switch (meetingCommand.MeetingCommandType)
                    {
                        case ChannelServerMeetingCommandType.Register:
                            this.DoRegisterMeeting(connectionContext, meetingCommand);
                            break;
                        case ChannelServerMeetingCommandType.Cancel:
                            this.DoCancelMeeting(connectionContext, meetingCommand.Token);
                            break;
                        case ChannelServerMeetingCommandType.InviteToMeeting:
                            this.DoInviteToMeeting(connectionContext, meetingCommand);
                            break;
                        case ChannelServerMeetingCommandType.CancelInvitation:
                            this.DoCancelInvitation(connectionContext, meetingCommand.Token);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Joins the three ids with ":" before encrypting and Base64-encoding, e.g. meeting id "m1"
        /// with empty join ids encrypts "m1::"; ids containing ":" would be split wrongly on
        /// extraction.
        /// </summary>
        public static string CreateMeetingToken(string hashKey, string meetingId, string joinIdHostPeer, string joinIdGuestPeer)
        {
            return StringUtility.Base64Encode(StringUtility.Encrypt(meetingId + ":" + joinIdHostPeer + ":" + joinIdGuestPeer, hashKey));
        }

        /// <summary>
        /// Reverses CreateMeetingToken; fewer than three parts throws IndexOutOfRangeException, and
        /// parts beyond the third are ignored.
        /// </summary>
        public static ExtractedMeeting ExtractMeetingToken(string hashKey, string meetingToken)
        {
            string[] parts = StringUtility.Decrypt(StringUtility.Base64Decode(meetingToken), hashKey).Split(':');
            return new ExtractedMeeting {MeetingId = parts[0], JoinIdHostPeer = parts[1], JoinIdGuestPeer = parts[2]};
        }

        /// <summary>
        /// Between BeginInit and EndInit the value is only stored in InitActive; otherwise true
        /// opens, false closes, and setting the current value does nothing.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set
            {
                if (this.Initializing)
                {
                    this.InitActive = value;
                    return;
                }

                if (_active && !value)
                {
                    Close();
                }

                if (!_active)
                {
                    if (value)
                    {
                        Open();
                    }
                }
            }
        }

        public void Open()
        {
            // _active is set only after TcpServer.Open returns, so a failing open leaves the
            // channel inactive; TcpServer must be assigned first.
            if (!_active)
            {
                TcpServer.Open();
                _active = true;
            }
        }

        public void Close()
        {
            // _active is cleared before TcpServer.Close, so the channel reads as inactive even if
            // closing throws.
            if (_active)
            {
                _active = false;
                TcpServer.Close();
            }
        }

        #region Command Implementation

        protected virtual void DoRegisterUser(ConnectionContext connectionContext, ChannelServerCommand channelServerCommand)
        {
            var userprofile = new UserProfile();

            userprofile.UserName = channelServerCommand.UserName;
            userprofile.Password = channelServerCommand.Password;
            userprofile.Email = channelServerCommand.Email;
            userprofile.FirstName = channelServerCommand.FirstName;
            userprofile.LastName = channelServerCommand.LastName;
        }

        public virtual void RegisterUser(UserProfile profile)
        {
        }

        /// <summary>
        /// Gives the session's user a new id, name and password, then hands over to Login with
        /// authenticated set to true.
        /// </summary>
        protected virtual void DoLogin(ConnectionContext connectionContext, string userName, string password)
        {
            var channelSession = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION");
            channelSession.User.Id = Guid.NewGuid().ToString();
            channelSession.User.UserName = userName;
            channelSession.User.Password = password;

            this.Login(connectionContext, true);
        }

        /// <summary>
        /// Adds this session to the user's session list and gives the user a new Guid id. It then
        /// marks the connection authenticated or not and replies CHANNEL SUCCESS or FAILED. On
        /// success it registers the user in Users; this must come after the id is set, since Users
        /// and InternalDisconnect both key on that id.
        /// </summary>
        public virtual void Login(ConnectionContext connectionContext, bool authenticated)
        {
            var channelSession = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION");

            channelSession.User.Sessions.Add(channelSession.Id, channelSession);

            channelSession.User.Id = Guid.NewGuid().ToString();

            connectionContext.Authenticated = authenticated;

            var commandBuilder = new CommandBuilder("CHANNEL");
            commandBuilder.Add(authenticated ? "SUCCESS" : "FAILED");
            this.SendCommand(connectionContext, commandBuilder + ">");

            if (authenticated)
            {
                this.Users.Add(channelSession.User.Id, channelSession.User);
            }
        }

        protected virtual void DoLoginByToken(ConnectionContext connectionContext, string token)
        {
        }

        /// <summary>
        /// Creates a meeting with a new Guid id from the command's client id, times and name, then
        /// links it both ways with the current user and adds it to Meetings. RegisterMeeting sends
        /// the result.
        /// </summary>
        protected virtual void DoRegisterMeeting(ConnectionContext connectionContext, ChannelMeetingCommand command)
        {
            var channelSession = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION");

            var meeting = new Meeting();

            meeting.Id = Guid.NewGuid().ToString();
            meeting.ClientId = command.ClientId;
            meeting.StartTime = command.StartTime;
            meeting.EndTime = command.EndTime;
            meeting.MeetingName = command.MeetingName;

            meeting.Users.Add(channelSession.User.Id, channelSession.User);
            channelSession.User.Meetings.Add(meeting.Id, meeting);
            this.Meetings.Add(meeting.Id, meeting);

            this.RegisterMeeting(meeting.Id, true);
        }

        public Meeting FindMeetingById(string id)
        {
            return this.Meetings[id];
        }

        public Meeting FindMeetingByToken(string token)
        {
            Meeting meeting = null;
            try
            {
                ExtractedMeeting extractedMeeting = ExtractMeetingToken(this.HashKey, token);
                meeting = this.Meetings[extractedMeeting.MeetingId];
            }
            catch (Exception)
            {
                // A token that is cut short or made with another key names no meeting.
            }
            // Never returns null: a malformed token, an id not in Meetings, or a null lookup all
            // end in AccessDeniedException, which ExecuteCommands reports as a permission error.
            return meeting ?? throw new AccessDeniedException("Unknown meeting token");
        }

        /// <summary>
        /// Sends MEETING ACCEPTED or DECLINED with the client id and a token whose join ids are
        /// empty (meeting id plus "::") to every session of every meeting user; at registration
        /// that is only the creator's sessions.
        /// </summary>
        public virtual void RegisterMeeting(string meetingId, bool accepted)
        {
            var meeting = this.FindMeetingById(meetingId);
            var commandBuilder = new CommandBuilder("MEETING");
            commandBuilder.Add(accepted ? "ACCEPTED" : "DECLINED");
            commandBuilder.Add(meeting.ClientId);
            commandBuilder.Add(ChannelServer.CreateMeetingToken(this.HashKey,meeting.Id, "",""));
            for (int i = 0; i < meeting.Users.Count; i++)
            {
                for (int j = 0; j < meeting.Users[i].Sessions.Count; j++)
                {
                    this.SendCommand(((ChannelSession) meeting.Users[i].Sessions[j]).Connection, commandBuilder + ">");
                }
            }
        }

        /// <summary>
        /// Starts an Invitation from the command's e-mail address and text and hands it to
        /// InviteToMeeting with the caller's session.
        /// </summary>
        protected virtual void DoInviteToMeeting(ConnectionContext connectionContext, ChannelMeetingCommand meetingCommand)
        {
            var invitation = new Invitation();

            invitation.Email = meetingCommand.EmailAddress;
            invitation.Text = meetingCommand.InvitationText;

            var channelSession = connectionContext.Session.Get<ChannelSession>("HSCOPECHANNELSESSION");
            this.InviteToMeeting(channelSession, meetingCommand, invitation);
        }

        public void SendEmail(Invitation invitation, string link)
        {
            // Sends the link as an HTML anchor to invitation.Email through SmtpServer.
            Email.SendEmail(SmtpServer,"sender@example.com","<SMTP_PASSWORD>","sender@example.com",invitation.Email,"","","",string.Format("To join me please click at <a href=\"{0}\">{1}</a>",link,link));
        }

        /// <summary>
        /// Issues one token carrying fresh host and guest join ids and builds page and WebSocket
        /// links for both directions. Only the guest page link is e-mailed. The inviter gets
        /// MEETING INVITED with the client id, e-mail, token and the four links.
        /// </summary>
        private void InviteToMeeting(ChannelSession session, ChannelMeetingCommand meetingCommand, Invitation invitation)
        {
            var meeting = this.FindMeetingByToken(meetingCommand.Token);

            // Page and WebSocket links both point at LinkAddress and take the same query text,
            // which RequestParameters renders from token and direction.
            string link = "http://" + LinkAddress + "/index.html";
            string webSocketLink = "ws://" + LinkAddress + "/websocket";

            var hostId = Guid.NewGuid().ToString();
            var guestId = Guid.NewGuid().ToString();

            var requestParameter = new RequestParameters();
            requestParameter.AddString("token", ChannelServer.CreateMeetingToken(this.HashKey,meeting.Id, hostId, guestId), UrlEncodingType.Auto);

            // The same RequestParameters object is reused: direction is overwritten between HOST
            // and GUEST and Text is read after each change, so each pair of links must be built
            // right after its assignment.
            requestParameter["direction"] = "HOST";
            invitation.HostLink = link + "?"+ requestParameter.Text;
            invitation.HostWebSocketLink = webSocketLink + "?" + requestParameter.Text;

            requestParameter["direction"] = "GUEST";
            invitation.GuestLink = link + "?" + requestParameter.Text;
            invitation.GuestWebSocketLink = webSocketLink + "?" + requestParameter.Text;

            this.SendEmail(invitation,invitation.GuestLink);

            CommandBuilder commandBuilder = new CommandBuilder("MEETING");
            commandBuilder.Add("INVITED");
            commandBuilder.Add(meeting.ClientId);
            commandBuilder.Add(invitation.Email);
            // The reply token is built again from the same meeting and join ids as the link token.
            commandBuilder.Add(ChannelServer.CreateMeetingToken(this.HashKey, meeting.Id, hostId, guestId));

            requestParameter["direction"] = "HOST";
            commandBuilder.Add(invitation.HostLink);
            commandBuilder.Add(invitation.HostWebSocketLink);

            requestParameter["direction"] = "GUEST";
            commandBuilder.Add(invitation.GuestLink);
            commandBuilder.Add(invitation.GuestWebSocketLink);

            this.SendCommand(session.Connection, commandBuilder + ">");
        }

        protected virtual void DoCancelInvitation(ConnectionContext connectionContext, string meetingToken)
        {
        }

        /// <summary>
        /// Unlinks the session's user from the meeting on both sides; the meeting itself stays in
        /// Meetings, and an unknown token throws AccessDeniedException.
        /// </summary>
        public virtual void CancelInvitation(ChannelSession session, string meetingToken)
        {
            var meeting = this.FindMeetingByToken(meetingToken);
            meeting.Users.Remove(session.User.Id);
            session.User.Meetings.Remove(meeting.Id);
        }

        protected virtual void DoCancelMeeting(ConnectionContext connectionContext, string meetingToken)
        {
            this.CancelMeeting(meetingToken);

        }

        /// <summary>
        /// Removes the meeting from Meetings and from each member's meeting list. It then sends
        /// MEETING CANCELLED with the meeting id and client id to every session of every member.
        /// Meeting.Users itself is kept, which is what lets the second loop still reach the
        /// members.
        /// </summary>
        public virtual void CancelMeeting(string meetingToken)
        {
            var meeting = this.FindMeetingByToken(meetingToken);
            this.Meetings.Remove(meeting.Id);
            for (int i = 0; i < meeting.Users.Count; i++)
            {
                meeting.Users[i].Meetings.Remove(meeting.Id);
            }

            for (int i = 0; i < meeting.Users.Count; i++)
            {

                var commandBuilder = new CommandBuilder("MEETING");
                commandBuilder.Add("CANCELLED");
                commandBuilder.Add(meeting.Id);
                commandBuilder.Add(meeting.ClientId);
                for (int j = 0; j < meeting.Users[i].Sessions.Count; j++)
                {
                    this.SendCommand(((ChannelSession) meeting.Users[i].Sessions[j]).Connection, commandBuilder + ">");
                }
            }
        }

        #endregion

        void ISupportInitialize.BeginInit()
        {
            this.Initializing = true;
        }

        /// <summary>
        /// EndInit applies the Active value stored during initialization, so an Active set in the
        /// designer opens only after all properties, TcpServer included, are assigned.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.Initializing = false;
            this.Active = this.InitActive;
        }

        protected bool Initializing { get; set; }

        protected bool InitActive { get; set; }

        /// <summary>
        /// AfterConnect
        /// </summary>
        protected virtual void OnAfterConnect(ConnectionContext connectioncontext)
        {
            // The delegate is copied to a local before the null check so an unsubscribe on another
            // thread between check and call cannot leave it null.
            ConnectionEvents handler;

            handler = this.AfterConnect;
            if (handler != null)
            {
                handler(this, connectioncontext);
            }
        }

        /// <summary>
        /// BeforeConnect
        /// </summary>
        protected virtual void OnBeforeConnect(ConnectionContext connectioncontext)
        {
            ConnectionEvents handler;

            handler = this.BeforeConnect;
            if (handler != null)
            {
                handler(this, connectioncontext);
            }
        }
    }
}
