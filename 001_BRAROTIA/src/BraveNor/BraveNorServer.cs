using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BRAROTIA.BraveNor.Proxy;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using BRAROTIA.License;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// The desktop server: serves the web client on its TcpServer, logs sessions in over the
    /// WebSocket and runs their commands. Connected objects (panels and dialogs) are called back
    /// through IConnectedUsers, IIOProgress, IPermissionRequest and the dialog interfaces.
    /// </summary>
    [DesignTimeVisible(true)]
    public partial class BraveNorServer : BraveNorBase, ISupportInitialize
    {
        /// <summary>
        /// This key holds the BRAROTIASession in the connection's session store. Its presence marks
        /// a WebSocket that already has a session.
        /// </summary>
        internal const string SessionKey = "BRAROTIASESSION";

        private bool _active;
        private bool _initializing;
        private bool _initActive;
        private TcpServer _tcpServer;
        private readonly FileMetaDataCollection _files = new FileMetaDataCollection();
        private readonly ThreadSafeSortedList<string, Profile> _profiles = new ThreadSafeSortedList<string, Profile>();
        private BRAROTIASessionCollection _sessions = new BRAROTIASessionCollection();
        private IOCollection _io = new IOCollection();
        private ILicenseCheck _license = new LicenseInfo();
        /// <summary>
        /// JPEG of medium quality, from the 1 to 4 scale.
        /// </summary>
        private int _quality = 2;

        #region Properties

        public bool Active
        {
            get { return _active; }
            set
            {
                // Between BeginInit and EndInit the value is only remembered. Designer code can
                // therefore set Active before the TcpServer exists.
                if (_initializing)
                {
                    _initActive = value;
                    return;
                }

                if (value && !_active)
                    Open();
                else if (!value && _active)
                    Close();
            }
        }

        public int BandWidthInKbits { get; set; }

        public ChannelClientSessionCollection Channels { get; set; } = new ChannelClientSessionCollection();

        public TcpClient ChannelTcpClient { get; set; }

        public TcpClient ProxyTcpClient { get; set; }

        /// <summary>
        /// The folder that "[DEFAULT]" stands for.
        /// </summary>
        public FileMetaData DefaultFolder { get; set; }

        public ClientAccessPermissions DefaultPermissions { get; set; }

        public ClientAccessPermissions PermissionsHigh { get; set; }

        public ClientAccessPermissions PermissionsToConfirm { get; set; }

        public bool DefaultProfileEnabled { get; set; }

        public bool UseProfiles { get; set; }

        public bool IgnoreBandwidthLimitation { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FileMetaDataCollection Files
        {
            get { return _files; }
        }

        public CaptureFormat Format { get; set; }

        public string HashKey { get; set; }

        public IOCollection IO
        {
            get { return _io; }
            set { _io = value; }
        }

        /// <summary>
        /// Every login, run and session minute goes through this licence.
        /// </summary>
        public ILicenseCheck License
        {
            get { return _license; }
            set { _license = value; }
        }

        public MeetingCollection Meetings { get; set; } = new MeetingCollection();

        public string Username { get; set; }

        public string Password { get; set; }

        public string ProfileFileName { get; set; }

        /// <summary>
        /// Enabled profiles log in under their user name when UseProfiles is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ThreadSafeSortedList<string, Profile> Profiles
        {
            get { return _profiles; }
        }

        /// <summary>
        /// 1 to 3 are JPEG of rising quality, 4 is PNG.
        /// </summary>
        public int Quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        public BRAROTIASessionCollection Sessions
        {
            get { return _sessions; }
            set { _sessions = value; }
        }

        public FileTransferTypes TransferTypes { get; set; }

        public object UsersManager { get; set; }

        public TcpServer TcpServer
        {
            get { return _tcpServer; }
            set
            {
                // The old server's handlers are removed first so it no longer calls into this
                // object.
                if (_tcpServer != null)
                {
                    _tcpServer.AfterRead -= InternalReceive;
                    _tcpServer.AfterDisconnect -= InternalDisconnect;
                    _tcpServer.RequestForStreams -= InternalRequestStream;
                    _tcpServer.ConnectionTypeChanged -= InternalConnectionTypeChanged;
                }

                _tcpServer = value;
                if (_tcpServer == null)
                    return;

                _tcpServer.AfterRead += InternalReceive;
                _tcpServer.AfterDisconnect += InternalDisconnect;
                _tcpServer.RequestForStreams += InternalRequestStream;
                _tcpServer.ConnectionTypeChanged += InternalConnectionTypeChanged;
                // The web client's routes are registered again on every new server.
                RegisterWebClient(_tcpServer.Routes, SendDefaults);
            }
        }

        #endregion

        #region Events

        public event DefaultEvent AfterOpen;
        public event DefaultEvent AfterClose;
        public event DefaultEvent LicenseStateChanged;
        public event LicenseErrorEvent LicenseError;
        public event BeforeClipboardEvent BeforeGetClipboard;
        public event BeforeClipboardEvent BeforeSetClipboard;
        public event IOEvent IOProgress;
        public event IOItemEvent IOStateChanged;
        public event AfterSessionEvent SessionStateChanged;
        public event AfterInvitationEvent InvitationAccepted;

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            if (_initActive)
                Open();
        }

        #endregion

        #region Open and close

        /// <summary>
        /// Starts listening on the TcpServer's port; throws when the port can't be had. SSL the
        /// licence refuses raises LicenseError and the server stays closed.
        /// </summary>
        public void Open()
        {
            if (_active)
                return;
            // The SSL licence is checked before listening, so a refused licence leaves the port
            // closed.
            if (TcpServer.SslProtocol != System.Security.Authentication.SslProtocols.None && !License.CheckSSL())
            {
                OnLicenseError(License.GetErrorObject());
                return;
            }
            TcpServer.Active = true;
            // This is set only after the listener has started, so a port that cannot be bound
            // leaves the server inactive.
            _active = true;
            AfterOpen?.Invoke(this);
        }

        public void Close()
        {
            if (!_active)
                return;
            // Iterates a snapshot because CloseSession removes sessions from Sessions. Sessions
            // are closed while the listener is still active so CLOSESESSION can reach them.
            foreach (var session in Sessions.ToList())
                CloseSession(session);
            TcpServer.Active = false;
            _active = false;
            AfterClose?.Invoke(this);
        }

        #endregion

        #region Connection events

        private void InternalRequestStream(object sender, ConnectionContext connectionContext)
        {
            // String streams let InternalReceive cast ReaderStream to StringStream.
            connectionContext.WriterStream = new StringStream();
            connectionContext.ReaderStream = new StringStream();
        }

        private void InternalConnectionTypeChanged(object sender, ConnectionContext connectionContext)
        {
            // One session per connection is created at the WebSocket upgrade. It enters Sessions
            // only after a successful login.
            if (connectionContext.Protocol != ConnectionProtocol.WebSocket || connectionContext.Session.ContainsKey(SessionKey))
                return;

            var session = new BRAROTIASession(connectionContext, this)
            {
                IPAddress = connectionContext.TcpClient.Client.RemoteEndPoint.ToString(),
                ClientCapabilities = connectionContext.Request.ClientCapabilities,
                Quality = Quality
            };
            connectionContext.Session[SessionKey] = session;
        }

        private void InternalDisconnect(object sender, ConnectionContext connectionContext)
        {
            var session = GetSession(connectionContext);
            // Connections that never became WebSocket sessions have nothing to remove.
            if (session == null)
                return;
            connectionContext.Session.Remove(SessionKey);
            RemoveSession(session);
        }

        private void InternalReceive(object sender, ConnectionContext connectionContext)
        {
            if (connectionContext.Protocol != ConnectionProtocol.WebSocket)
                return;

            var session = GetSession(connectionContext);
            if (session != null && connectionContext.ReaderStream.Length != 0L)
            {
                session.HScopeInterpreter.AppendCommand(((StringStream)connectionContext.ReaderStream).StringData);
                ExecuteCommands(session);
            }
            // The reader is always emptied, even when there is no session, so the same data is not
            // read again.
            connectionContext.ReaderStream.SetLength(0L);
        }

        private static BRAROTIASession GetSession(ConnectionContext connectionContext)
        {
            return connectionContext.Session.ContainsKey(SessionKey) ? connectionContext.Session.Get<BRAROTIASession>(SessionKey) : null;
        }

        #endregion

        #region Commands

        private void ExecuteCommands(BRAROTIASession session)
        {
            var interpreter = session.HScopeInterpreter;
            // Iterates a snapshot, since commands may be added while these run. Each command's
            // error is caught so later commands still run.
            foreach (var command in interpreter.HScopeCommands.ToList())
            {
                try
                {
                    command.ProcessParams();
                    // Executed is set before running, so a command that throws is marked too.
                    command.Executed = true;
                    RunCommand(session, command);
                }
                catch (AccessDeniedException exception)
                {
                    var error = new CommandBuilder("ERROR");
                    error.Add("PERMISSION");
                    error.Add(exception.Message);
                    SendCommand(session, error);
                }
                catch (Exception exception)
                {
                    // Executed is set here as well for a command whose ProcessParams threw.
                    command.Executed = true;
                    var error = new CommandBuilder("ERROR");
                    error.Add("COMMAND");
                    error.Add(command.Name + ": " + exception.Message);
                    SendCommand(session, error);
                }
            }
            interpreter.HScopeCommands.Cleanup();
        }

        protected virtual void RunCommand(BRAROTIASession session, Command command)
        {
            // LOGIN is the only command accepted before authentication.
            if (command.CommandType == CommandType.Login)
            {
                DoLogin(session, command);
                return;
            }

            if (!session.Authenticated)
                throw new AccessDeniedException("Not logged in");

            // Command types without a case are ignored without a reply.
            switch (command.CommandType)
            {
                case CommandType.Initialization:
                    DoInit(session);
                    break;
                case CommandType.CloseSession:
                    CloseSession(session);
                    break;
                case CommandType.Quality:
                    DoQuality(session, (QualityCommand)command);
                    break;
                case CommandType.ActiveScreen:
                case CommandType.OpenScreen:
                case CommandType.StartScreen:
                case CommandType.StopScreen:
                case CommandType.CloseScreen:
                case CommandType.NextImage:
                    DoView(session, (ViewCommand)command);
                    break;
                case CommandType.MouseMove:
                case CommandType.MouseClick:
                case CommandType.MouseDoubleClick:
                case CommandType.MouseDown:
                case CommandType.MouseUp:
                    DoMouse(session, (MouseCommand)command);
                    break;
                case CommandType.KeyPressed:
                case CommandType.KeyDown:
                case CommandType.KeyUp:
                    DoKeyboard(session, (KeyboardCommand)command);
                    break;
                case CommandType.Permissions:
                    DoAccess(session, (PermissionCommand)command);
                    break;
                case CommandType.RequestPermission:
                    DoRequestPermission(session, command);
                    break;
                case CommandType.Clipboard:
                    DoClipboard(session, (ClipboardCommand)command);
                    break;
                case CommandType.IO:
                    DoIO(session, (IOCommand)command);
                    break;
            }
        }

        internal void SendCommand(BRAROTIASession session, CommandBuilder command)
        {
            SendCommand(session.Connection, command);
        }

        internal void SendCommand(ConnectionContext connectionContext, CommandBuilder command)
        {
            // Every outgoing command ends with ">" and goes out as one text frame.
            var stream = new StringStream { StringData = command + ">" };
            TcpServer.DoRequest(stream, null, connectionContext, WebSocketOpcodes.Text);
        }

        #endregion

        #region Login

        /// <summary>
        /// LOGIN user,password. Answers LOGIN SUCCESS,user or LOGIN FAILED,reason.
        /// </summary>
        private void DoLogin(BRAROTIASession session, Command command)
        {
            // A second LOGIN on an authenticated session gets no reply.
            if (session.Authenticated)
                return;

            var userName = command.Values.Count > 0 ? command.Values[0] : "";
            var password = command.Values.Count > 1 ? command.Values[1] : "";
            // Authenticate sets the session's rights and folders even when confirmation or the
            // licence then refuses the login.
            var reason = Authenticate(session, userName, password);

            if (reason == null && ComparePermissions(ClientAccessPermissions.NewConnection, session.PermissionsToConfirm))
            {
                var confirmed = true;
                foreach (var dialog in GetConnectedObjects<IConfirmAuthentication>())
                    confirmed = dialog.ShowDialog(session) && confirmed;
                if (!confirmed)
                    reason = "Denied by the desktop user";
            }

            // The licence counts the session only after the credentials and the confirmation have
            // passed.
            if (reason == null && !License.AddSession(session))
            {
                reason = "Licence limit reached";
                OnLicenseError(License.GetErrorObject());
            }

            var reply = new CommandBuilder("LOGIN");
            if (reason != null)
            {
                reply.Add("FAILED");
                reply.Add(reason);
                SendCommand(session, reply);
                return;
            }

            session.Authenticated = true;
            Sessions.Add(session);
            reply.Add("SUCCESS");
            reply.Add(session.UserName);
            SendCommand(session, reply);

            foreach (var users in GetConnectedObjects<IConnectedUsers>())
                users.UserConnected(session);
            SessionStateChanged?.Invoke(this, session);
        }

        /// <summary>
        /// Gives the session the rights and folders of whoever logged in; null when the
        /// credentials are right, else the reason.
        /// </summary>
        private string Authenticate(BRAROTIASession session, string userName, string password)
        {
            ClientAccessPermissions permissions, high, toConfirm;
            if (UseProfiles)
            {
                if (!License.CheckManageProfiles())
                {
                    OnLicenseError(License.GetErrorObject());
                    return "Licence does not allow profiles";
                }
                Profile profile = null;
                // The loop does not stop at a match, so the last enabled profile with that user
                // name wins. User names compare without case; passwords compare exactly.
                lock (Profiles.LockObject)
                    for (var i = 0; i < Profiles.Count; i++)
                        if (Profiles[i].Enabled && string.Equals(Profiles[i].UserName, userName, StringComparison.CurrentCultureIgnoreCase))
                            profile = Profiles[i];
                // A null profile password matches only an empty password.
                if (profile == null || (profile.Password ?? "") != password)
                    return "Wrong user name or password";

                session.Profile = profile;
                permissions = profile.DefaultPermissions;
                high = profile.PermissionsHigh;
                toConfirm = profile.PermissionsToConfirm;
                // Profile sessions see only the profile's folders, not the server's Files.
                session.Files = new FileMetaDataCollection();
                foreach (var folder in profile.DefaultFolders)
                    session.Files.Add(new FileMetaData { Name = folder.Name, PhysicalPath = folder.PhysicalPath });
            }
            else
            {
                if (!string.Equals(Username ?? "", userName, StringComparison.CurrentCultureIgnoreCase) || (Password ?? "") != password)
                    return "Wrong user name or password";

                permissions = DefaultPermissions;
                high = PermissionsHigh;
                toConfirm = PermissionsToConfirm;
                // Other sessions get a clone of Files as their own collection.
                session.Files = (FileMetaDataCollection)((ICloneable)Files).Clone();
            }

            session.UserName = userName;
            session.Password = password;
            session.PermissionsHigh = high;
            session.PermissionsToConfirm = toConfirm;
            foreach (var screen in session.Screens.Values)
                screen.Permissions = (permissions & high) | ClientAccessPermissions.View;
            UpdateClientPermissions(session);
            return null;
        }

        #endregion

        #region Screens

        /// <summary>
        /// INIT: one SCREEN name,left,top,width,height per screen, then the session's rights and
        /// quality.
        /// </summary>
        private void DoInit(BRAROTIASession session)
        {
            foreach (var screen in session.Screens.Values)
            {
                var reply = new CommandBuilder("SCREEN");
                reply.Add(screen.ScreenName);
                reply.Add(screen.Left.ToString());
                reply.Add(screen.Top.ToString());
                reply.Add(screen.Width.ToString());
                reply.Add(screen.Height.ToString());
                SendCommand(session, reply);
                SendPermissions(session, screen);
            }

            var quality = new CommandBuilder("QUALITY");
            quality.Add("SET");
            quality.Add(session.Quality.ToString());
            SendCommand(session, quality);
            SendKeyMapping(session);
        }

        internal void SendPermissions(BRAROTIASession session, Screen screen)
        {
            var reply = new CommandBuilder("ACCESS");
            reply.Add("SET");
            reply.Add(screen.ScreenName);
            reply.Add(PermissionsToString(screen.Permissions));
            SendCommand(session, reply);
        }

        /// <summary>
        /// The KEY=TRUE;... form that Command.ExtractPermissions reads.
        /// </summary>
        internal static string PermissionsToString(ClientAccessPermissions permissions)
        {
            // The order here is the order on the wire. Mouse|View gives
            // "MOUSE=TRUE;KEYBOARD=FALSE;TOUCH=FALSE;VIEW=TRUE;..." and rights not in this table
            // are never sent.
            var names = new[]
            {
                Tuple.Create("MOUSE", ClientAccessPermissions.Mouse),
                Tuple.Create("KEYBOARD", ClientAccessPermissions.Keyboard),
                Tuple.Create("TOUCH", ClientAccessPermissions.Touch),
                Tuple.Create("VIEW", ClientAccessPermissions.View),
                Tuple.Create("IODOWNLOAD", ClientAccessPermissions.IODownload),
                Tuple.Create("IOUPLOAD", ClientAccessPermissions.IOUpload),
                Tuple.Create("IOLIST", ClientAccessPermissions.IOList),
                Tuple.Create("SETCLIPBOARD", ClientAccessPermissions.SetClipboard),
                Tuple.Create("GETCLIPBOARD", ClientAccessPermissions.GetClipboard)
            };
            var result = new StringBuilder();
            foreach (var name in names)
            {
                if (result.Length > 0)
                    result.Append(";");
                result.Append(name.Item1 + "=" + ((permissions & name.Item2) != 0 ? "TRUE" : "FALSE"));
            }
            return result.ToString();
        }

        private Screen GetScreen(BRAROTIASession session, string screenName)
        {
            Screen screen;
            // A null screen name is looked up as "".
            if (!session.Screens.TryGetValue(screenName ?? "", out screen))
                throw new ArgumentException("Unknown screen " + screenName);
            return screen;
        }

        private void DoView(BRAROTIASession session, ViewCommand command)
        {
            var screen = GetScreen(session, command.ScreenName);
            switch (command.CommandType)
            {
                case CommandType.ActiveScreen:
                    session.Screens.ActiveScreen = screen.ScreenName;
                    break;
                case CommandType.OpenScreen:
                    // Opening a screen also makes it the active one and resets it.
                    screen.Open = true;
                    session.Screens.ActiveScreen = screen.ScreenName;
                    screen.Reset();
                    var reply = new CommandBuilder("OPENSCREEN");
                    reply.Add(screen.ScreenName);
                    reply.Add(screen.Width.ToString());
                    reply.Add(screen.Height.ToString());
                    SendCommand(session, reply);
                    break;
                case CommandType.StartScreen:
                    session.Screens.StartView(screen.ScreenName);
                    break;
                case CommandType.StopScreen:
                    session.Screens.StopView(screen.ScreenName);
                    break;
                case CommandType.CloseScreen:
                    // The view is stopped before the screen is marked closed.
                    session.Screens.StopView(screen.ScreenName);
                    screen.Open = false;
                    break;
                case CommandType.NextImage:
                    SendNextImage(session, screen);
                    break;
            }
        }

        /// <summary>
        /// NEXTIMAGE: the areas that changed since the last frame, each as
        /// IMAGE screen,left,top,width,height,format,base64, then FRAME screen,count.
        /// </summary>
        private void SendNextImage(BRAROTIASession session, Screen screen)
        {
            var count = 0;
            if (screen.Started)
            {
                screen.Next(session.Quality);
                var format = session.Quality == 4 ? "png" : "jpeg";
                foreach (var area in screen.InvalidatedArea)
                {
                    // Areas with no image are skipped and left out of the FRAME count.
                    if (string.IsNullOrEmpty(area.Base64Value))
                        continue;
                    var image = new CommandBuilder("IMAGE");
                    image.Add(screen.ScreenName);
                    image.Add(area.Left.ToString());
                    image.Add(area.Top.ToString());
                    image.Add(area.Width.ToString());
                    image.Add(area.Height.ToString());
                    image.Add(format);
                    image.Add(area.Base64Value);
                    SendCommand(session, image);
                    count++;
                }
            }
            // FRAME is sent even for a screen that is not started, with a count of 0.
            var frame = new CommandBuilder("FRAME");
            frame.Add(screen.ScreenName);
            frame.Add(count.ToString());
            SendCommand(session, frame);
        }

        private void DoQuality(BRAROTIASession session, QualityCommand command)
        {
            // A QUALITY that is not a SET with a value only reports the current quality.
            if (command.Direction == CommandDirection.Set && command.Quality.HasValue)
            {
                session.Quality = command.Quality.Value;
                // The screens are reset so the following frames use the new quality.
                session.ResetScreens();
            }
            var reply = new CommandBuilder("QUALITY");
            reply.Add("SET");
            reply.Add(session.Quality.ToString());
            SendCommand(session, reply);
        }

        #endregion

        #region Sessions

        /// <summary>
        /// Tells the client, then ends the connection and forgets the session.
        /// </summary>
        public void CloseSession(BRAROTIASession session)
        {
            // This guard stops re-entry from Close, CLOSESESSION and the disconnect that
            // CloseSession itself causes.
            if (session.ClosingSession)
                return;
            session.ClosingSession = true;
            session.SessionClosed = true;
            try
            {
                // Sending may fail on a dead connection; the error is swallowed so the session is
                // still closed and removed.
                SendCommand(session, new CommandBuilder("CLOSESESSION"));
            }
            catch (Exception)
            {
            }
            session.Connection.CloseSession();
            RemoveSession(session);
        }

        private void RemoveSession(BRAROTIASession session)
        {
            lock (Sessions.LockObject)
            {
                // The Contains check under the lock makes the licence release, UserDisconnect and
                // Dispose happen once per session.
                if (!Sessions.ToList().Contains(session))
                    return;
                Sessions.Remove(session);
            }

            License.RemoveSession(session);
            foreach (var users in GetConnectedObjects<IConnectedUsers>())
                users.UserDisconnect(session);
            SessionStateChanged?.Invoke(this, session);
            // The session is disposed last, after every listener has seen it.
            session.Dispose();
        }

        #endregion

        #region Licence

        protected void OnLicenseError(object licenseErrorObject)
        {
            var handled = false;
            LicenseError?.Invoke(this, licenseErrorObject, ref handled);
        }

        public void LicenseAddRun()
        {
            if (!License.AddRun())
                OnLicenseError(License.GetErrorObject());
            LicenseStateChanged?.Invoke(this);
        }

        /// <summary>
        /// Adds the minutes each session has used since the last call.
        /// </summary>
        public void LicenseCheckSessionTime()
        {
            foreach (var session in Sessions.ToList())
            {
                var uptime = session.Uptime;
                var minutes = (uptime - session.LastUpTime).TotalMinutes;
                // LastUpTime moves on before the licence check, so a refused check does not count
                // the same minutes twice. An uptime of 12.5 minutes after 10 adds 2.5 minutes.
                session.LastUpTime = uptime;
                if (!License.AddSessionsTime(minutes))
                    OnLicenseError(License.GetErrorObject());
            }
            LicenseStateChanged?.Invoke(this);
        }

        public bool LicenseCustomFolders()
        {
            return License.CheckManageFolders();
        }

        #endregion

        #region Web client

        /// <summary>
        /// /scripts/defaults.js: the client's settings from this server's rights, quality and
        /// transfer types.
        /// </summary>
        private bool SendDefaults(ConnectionContext connectionContext)
        {
            var isPhone = connectionContext.Request.ClientCapabilities.DeviceType == DeviceTypes.Phone;
            connectionContext.DataToWriteExists = true;
            // no-cache makes a reload fetch the current settings.
            connectionContext.Response.Headers.Add("Pragma", new HttpHeader { Name = "Pragma", Value = "no-cache" });
            connectionContext.Response.ContentType = MimeType.GetMimeType(".js");

            // The rights announced are the server defaults capped by PermissionsHigh, not the
            // rights of any profile.
            var permissions = DefaultPermissions & PermissionsHigh;
            var transferTypes = new StringBuilder();
            if ((TransferTypes & FileTransferTypes.DirectBytesStream) != 0) transferTypes.Append("BYTESTREAM#");
            if ((TransferTypes & FileTransferTypes.HttpStream) != 0) transferTypes.Append("HTTP#");
            if ((TransferTypes & FileTransferTypes.HttpProxyStream) != 0) transferTypes.Append("HTTPPROXY#");

            var output = new StringBuilder();
            output.Append("var brarotiaDefaults={");
            // The types are joined with '#': DirectBytesStream|HttpStream gives "BYTESTREAM#HTTP",
            // and none gives "".
            output.Append("transfertypes:\"" + transferTypes.ToString().TrimEnd('#') + "\"");
            // ToLower turns the .NET booleans into the JavaScript literals true and false.
            output.Append(",keyboardinput:" + ComparePermissions(ClientAccessPermissions.Keyboard, permissions).ToString().ToLower() + ",");
            output.Append("mouseinput:" + ComparePermissions(ClientAccessPermissions.Mouse, permissions).ToString().ToLower() + ",");
            output.Append("touchinput:" + ComparePermissions(ClientAccessPermissions.Touch, permissions).ToString().ToLower() + ",");
            output.Append("ioupload:" + ComparePermissions(ClientAccessPermissions.IOUpload, permissions).ToString().ToLower() + ",");
            output.Append("iodownload:" + ComparePermissions(ClientAccessPermissions.IODownload, permissions).ToString().ToLower() + ",");
            output.Append("iolist:" + ComparePermissions(ClientAccessPermissions.IOList, permissions).ToString().ToLower() + ",");
            output.Append("quality:" + Quality + ",");
            output.Append("usemobilekeyboard:" + isPhone.ToString().ToLower() + ",");
            output.Append("channelconnection:false");
            output.Append("}");

            var stream = new StringStream { StringData = output.ToString() };
            connectionContext.Response.ContentLength = stream.Length;
            TcpServer.DoRequest(stream, connectionContext.WriterStream, connectionContext, WebSocketOpcodes.Text);
            return true;
        }

        #endregion
    }
}
