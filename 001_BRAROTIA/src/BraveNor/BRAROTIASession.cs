using BRAROTIA.Common;
using BRAROTIA.Connection;
using System;
using System.Windows.Forms;

namespace BRAROTIA.BraveNor
{
  public class BRAROTIASession : IParentSupport, IDisposable
  {
    #region Fields

    // ReSharper disable once InconsistentNaming - this should be by id, not a number
    private ScreenCollection _screens;
    private readonly ClientInformation _client;
    private FileMetaDataCollection _files;
    private string _userName;
    private string _password;
    public string IPAddress;
    private TimeSpan _lastUpTime;
    private CommandInterpreter _hScopeInterpreter = new CommandInterpreter();
    private IOCollection _io = new IOCollection();
    private SessionCollection _answers = new SessionCollection();
    private KeyMapping _keyboardMapping = new KeyMapping();

    // ReSharper restore InconsistentNaming
    #endregion

    #region Properties

    public KeyMapping KeyboardMapping
    {
      get { return _keyboardMapping; }
      set { _keyboardMapping = value; }
    }

    #endregion

    #region Properties

    public bool SessionClosed { get; set; }

    public bool IsChannelConnection { get; set; }

    public IOCollection IO
    {
      get { return _io; }
      set { _io = value; }
    }

    public FileMetaDataCollection Files
    {
      get { return _files; }
      internal set { _files = value; }
    }

    public virtual CommandInterpreter HScopeInterpreter
    {
      get { return _hScopeInterpreter; }
      set { _hScopeInterpreter = value; }
    }

    public ClientAccessPermissions PermissionsToConfirm { get; set; }

    public SessionCollection Answers
    {
      get { return _answers; }
      set { _answers = value; }
    }

    public ScreenCollection Screens
    {
      get { return _screens; }
      set { _screens = value; }
    }

    public bool Authenticated { get; set; }

    public DateTime StartTime { get; private set; }

    public TimeSpan Uptime
    {
      get { return DateTime.Now.Subtract(StartTime); }
    }

    public string UptimeString
    {
      get
      {
        var span = Uptime;
        return String.Format("{0}:{1}:{2}:{3}", span.Days, span.Hours, span.Minutes, span.Seconds);
      }
    }

    #endregion

    public BRAROTIASession(ConnectionContext connectionContext, BraveNorServer server)
    {
      StartTime = DateTime.Now;

      Parent = server;

      _screens = new ScreenCollection(this);

      foreach (System.Windows.Forms.Screen item in System.Windows.Forms.Screen.AllScreens)
      {
        Screens.Add(item.DeviceName, item);
      }

      _client = new ClientInformation();

      _files = new FileMetaDataCollection();

      Connection = connectionContext;
    }

    #region Properties

    public object Parent { get; set; }

    public ClientInformation Client
    {
      get { return _client; }
    }

    public int Quality { get; set; }

    public ConnectionContext Connection { get; set; }

    public string UserName
    {
      get { return _userName; }
      set { _userName = value; }
    }

    public string Password
    {
      get { return _password; }
      set { _password = value; }
    }

    public Profile Profile { get; set; }

    public ClientAccessPermissions PermissionsHigh { get; set; }

    public ClientCapabilities ClientCapabilities { get; set; }

    public bool ClosingSession { get; set; }

    public TimeSpan LastUpTime
    {
      get { return _lastUpTime; }
      set { _lastUpTime = value; }
    }

    public void ResetScreens()
    {
      foreach (Screen item in Screens.Values)
      {
        item.Reset();
      }
    }

    public void Dispose()
    {
        Screens.Dispose();
    }

    #endregion
  }
}
