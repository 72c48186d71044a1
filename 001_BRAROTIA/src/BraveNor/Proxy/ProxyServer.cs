using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using BRAROTIA.Common;
using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor.Proxy
{

  // Proxy server for channel connections
  // The browser websocket will connect here and the meeting will join the connection
  [DesignTimeVisible(true)]
  public class ProxyServer : MWMBase, ISupportInitialize
  {
    private ProxySessionCollection _sessions = new ProxySessionCollection();
    private string _hashKey = "YOUR_HASH_KEY";
    private MeetingCollection _meetings = new MeetingCollection();
    private object _lockObject = new object();

    // needed lock when entering the constructor because each session can get called if created to fast this way
    protected object LockObject
    {
      get { return _lockObject; }
      set { _lockObject = value; }
    }

    public string HashKey
    {
      get { return _hashKey; }
      set { _hashKey = value; }
    }


    public MeetingCollection Meetings
    {
      get { return _meetings; }
      set { _meetings = value; }
    }

    public TcpServer TcpServer
    {
      get { return _tcpServer; }
      set
      {
        if (_tcpServer != null)
        {
          _tcpServer.WebSocketFramesStart -= InternalWebSocketStart;
          _tcpServer.WebSocketFramesEnd -= InternalWebSocketEnd;
          _tcpServer.AfterRead -= InternalReceive;
          _tcpServer.AfterDisconnect -= InternalDisconnect;
          _tcpServer.RequestForStreams -= InternalRequestStream;
          _tcpServer.ConnectionTypeChanged -= InternalConnectionTypeChanged;
        }

        _tcpServer = value;
        if (value != null)
        {
          _tcpServer.WebSocketFramesStart += InternalWebSocketStart;
          _tcpServer.WebSocketFramesEnd += InternalWebSocketEnd;
          _tcpServer.AfterRead += InternalReceive;
          _tcpServer.AfterDisconnect += InternalDisconnect;
          _tcpServer.RequestForStreams += InternalRequestStream;
          _tcpServer.ConnectionTypeChanged += InternalConnectionTypeChanged;
          BraveNorBase.RegisterWebClient(_tcpServer.Routes, SendDefaults);
        }
      }
    }

    protected void InternalRequestStream(object sender, ConnectionContext connectionContext)
    {
      connectionContext.WriterStream = new StringStream();
      connectionContext.ReaderStream = new StringStream();
    }

    public void InternalConnectionTypeChanged(object sender, ConnectionContext connectionContext)
    {
      lock (LockObject)
      {
        if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
        {
          var token = ChannelServer.ExtractMeetingToken(HashKey, connectionContext.Request.QueryStringValues["token"]);
          var isHost = connectionContext.Request.QueryStringValues["direction"] == "HOST";
          // create the proxysession here.
          var proxySession = new ProxySession(connectionContext, this, token);
          connectionContext.Session["PROXYSESSION"] = proxySession;
          proxySession.User.Id = Guid.NewGuid().ToString();
          proxySession.IsHost = isHost;
          Sessions.Add(proxySession.User.Id, proxySession);

          var joinId = isHost ? proxySession.MeetingInfo.JoinIdHostPeer : proxySession.MeetingInfo.JoinIdGuestPeer;
          var joinIdOtherPeer = isHost ? proxySession.MeetingInfo.JoinIdGuestPeer : proxySession.MeetingInfo.JoinIdHostPeer;

          proxySession.JoinId = joinId;

          // no meeting exists, create it, set the jointid and assign the peer (waiting for connecting)
          if (!Meetings.ContainsKey(proxySession.MeetingInfo.MeetingId))
          {

            // create meeting
            var meeting = new Meeting();
            // create user
            Meetings.Add(proxySession.MeetingInfo.MeetingId, meeting);
            var userProfile = new UserProfile {Id = Guid.NewGuid().ToString()};
            userProfile.Sessions.Add(proxySession.Id, proxySession);
            // add session to list
            meeting.Users.Add(joinId, userProfile);
            /// assign this id as the join id for the channelsession
            proxySession.JoinId = joinId;
            // now thats done and we are waiting for a peer to connect. 

          }
          // if we have a meeting, eiter the guest or the host has to connect
          else
          {
            var meeting = Meetings[proxySession.MeetingInfo.MeetingId];
            // the host or guest has already joined with this id.
            if (meeting.Users.ContainsKey(joinId))
            {
              var peerProfile = meeting.Users[joinId];
              // We check if we have a session. that is IMPORTANT. we have to do other stuff, if theres not a session attached
              for (var i = 0; i < peerProfile.Sessions.Count; i++)
              {
                var oldSession = (ProxySession) peerProfile.Sessions[i];
                if (oldSession.Id != proxySession.Id)
                {
                  // disconnect all other connections because we have a new connection; their peer waits for this one.
                  oldSession.Connection.Disconnect();
                  if (oldSession.Peer != null)
                  {
                    oldSession.Peer.Peer = null;
                    oldSession.Peer = null;
                  }
                }
              }

              // remove the other sessions
              peerProfile.Sessions.Clear();
              peerProfile.Sessions.Remove(joinId);
              
              // add the new session
              peerProfile.Sessions.Add(proxySession.Id,proxySession);
            }
            // the user with this peer does not exist, create it.
            else
            {
              // its a user with NO session yet
              var userProfile = new UserProfile { Id = Guid.NewGuid().ToString() };
              userProfile.Sessions.Add(proxySession.Id, proxySession);
              meeting.Users.Add(joinId, userProfile);
            }

            if (meeting.Users.ContainsKey(joinIdOtherPeer) && meeting.Users[joinIdOtherPeer].Sessions.Count > 0)
            {
              if (((ProxySession) meeting.Users[joinIdOtherPeer].Sessions[0]).Peer != null)
              {
                ((ProxySession)meeting.Users[joinIdOtherPeer].Sessions[0]).Peer.Connection.Disconnect();
                meeting.Users.Remove(joinIdOtherPeer);
              }
              else
              {
                var peer = (ProxySession)meeting.Users[joinIdOtherPeer].Sessions[0];
                proxySession.Peer = peer;

                System.Threading.Thread.Sleep(20);
                lock (proxySession.Connection.WriteLock)
                {
                  lock (peer.Connection.WriteLock)
                  {
                    peer.Peer = proxySession;
                    SendCommand(connectionContext, "PEERCONNECTED PROXY,PROXY>");
                    SendCommand(proxySession.Peer.Connection, "PEERCONNECTED PROXY,PROXY>");
                  }
                }
              }
            }
          }
        }
      }
    }

    private bool SendDefaults(ConnectionContext connectionContext)
    {
      var isPhone = false;

      switch (connectionContext.Request.ClientCapabilities.DeviceType)
      {
        case DeviceTypes.Phone:
          isPhone = true;
          break;
        case DeviceTypes.Tablet: break;
        case DeviceTypes.Desktop:
          break;

        default:
          throw new ArgumentOutOfRangeException();
      }

      connectionContext.DataToWriteExists = true;

      connectionContext.Response.Headers.Add("Pragma", new HttpHeader
      {
        Name = "Pragma"
        ,
        Value = "no-cache"
      });
      connectionContext.Response.ContentType = MimeType.GetMimeType(".js");

      var output = new StringBuilder();
      var permissions = ClientAccessPermissions.Keyboard |
                        ClientAccessPermissions.Mouse |
                        ClientAccessPermissions.Touch |
                        ClientAccessPermissions.IOUpload |
                        ClientAccessPermissions.IODownload |
                        ClientAccessPermissions.IOList;

      output.Append("var brarotiaDefaults={");
      output.Append("transfertypes:\"HTTPPROXY\"");
      output.Append(",keyboardinput:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.Keyboard, permissions).ToString().ToLower() + ",");
      output.Append("mouseinput:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.Mouse, permissions).ToString().ToLower() + ",");
      output.Append("touchinput:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.Touch, permissions).ToString().ToLower() + ",");
      output.Append("ioupload:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.IOUpload, permissions).ToString().ToLower() + ",");
      output.Append("iodownload:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.IODownload, permissions).ToString().ToLower() + ",");
      output.Append("iolist:" + BraveNorBase.ComparePermissions(ClientAccessPermissions.IOList, permissions).ToString().ToLower() + ",");
      output.Append("quality:" + 2 + ",");
      output.Append("usemobilekeyboard:" + (isPhone).ToString().ToLower() + ",");

      output.Append("channelconnection:true");

      output.Append("}");

      var stream = new StringStream();
      stream.StringData = output.ToString();
      connectionContext.Response.ContentLength = stream.Length;

      TcpServer.DoRequest(stream, connectionContext.WriterStream, connectionContext, WebSocketOpcodes.Text);
      return true;
    }

    protected virtual void SendCommand(ConnectionContext connectionContext, string value)
    {
      var stream = new StringStream();
      stream.StringData = value;
      TcpServer.DoRequest(stream, null, connectionContext, WebSocketOpcodes.Text);
    }

    public void InternalWebSocketStart(object sender, ConnectionContext connectionContext)
    {
      var proxySession = connectionContext.Session.Get<ProxySession>("PROXYSESSION");
      if (proxySession?.Peer != null)
      {
        proxySession.Peer.Connection.LockWrite();
      }
    }

    public void InternalWebSocketEnd(object sender, ConnectionContext connectionContext)
    {
      var proxySession = connectionContext.Session.Get<ProxySession>("PROXYSESSION");
      if (proxySession?.Peer != null)
      {
        proxySession.Peer.Connection.UnLockWrite();
      }
    }

    public void InternalDisconnect(object sender, ConnectionContext connectionContext)
    {
      lock (LockObject)
      {
        if (connectionContext.Protocol == ConnectionProtocol.WebSocket && connectionContext.Session.ContainsKey("PROXYSESSION"))
        {
          var proxySession = connectionContext.Session.Get<ProxySession>("PROXYSESSION");
          var meeting = Meetings[proxySession.MeetingInfo.MeetingId];
          // A session that a reconnect with its join id replaced leaves the meeting to the new session.
          if (meeting == null || !meeting.Users.ContainsKey(proxySession.JoinId) || meeting.Users[proxySession.JoinId].Sessions.ContainsKey(proxySession.Id))
            Meetings.Remove(proxySession.MeetingInfo.MeetingId);
          if (proxySession.Peer != null)
          {
            proxySession.Peer.Connection.Disconnect();
            proxySession.Peer.Peer = null;
            proxySession.Peer = null;
          }
          Sessions.Remove(proxySession.User.Id);
        }
      }
    }

    public void InternalReceive(object sender, ConnectionContext connectionContext)
    {
      if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
      {
        if (connectionContext.ReaderStream.Length != 0)
        {
          AddCommand(connectionContext, ((StringStream) connectionContext.ReaderStream).StringData);
        }
        connectionContext.ReaderStream.SetLength(0);
      }
    }

    protected virtual void AddCommand(ConnectionContext connectionContext, string value)
    {
      if (connectionContext.Protocol == ConnectionProtocol.WebSocket)
      {
        var proxySession = connectionContext.Session.Get<ProxySession>("PROXYSESSION");
        if (proxySession?.Peer != null)
        {
            SendCommand(proxySession.Peer.Connection, value);
        }
      }
    }

    #region Sessions

    public ProxySessionCollection Sessions
    {
      get { return _sessions; }
      set { _sessions = value; }
    }

    #endregion

    public ProxyServer()
    {
    }

    #region "Startup/Cleanup"

    protected virtual void CleanUp()
    {
        for (var i = 0; i < Sessions.Count; i++)
        {
            Sessions[i].Connection.Disconnect();
        }
        Sessions.Clear();
    }

    #endregion

    #region "Active/Open/Close/Services"

    public bool Active
    {
        get { return _active; }
        set
        {
            if (Initializing)
            {
                InitActive = value;
                return;
            }
            if ((_active && !value))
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

    // ReSharper disable once InconsistentNaming
    private bool _active;
    private TcpServer _tcpServer;

    public void Open()
    {
      if (!_active)
      {
        CleanUp();
        TcpServer.Open();
        _active = true;
      }

    }

    public void Close()
    {
        if (_active)
        {
            TcpServer.Close();
            _active = false;
        }
    }

    public virtual void SendToPeer(ConnectionContext connectionContext, string data)
    {
    }

    protected bool Initializing { get; set; }
    protected bool InitActive { get; set; }
    void ISupportInitialize.BeginInit()
    {
      Initializing = true;
    }

    void ISupportInitialize.EndInit()
    {
      Initializing = false;
      Active = InitActive;
    }
    #endregion

  }


}
