using System.Collections.Generic;


namespace BRAROTIA.BraveNor
{
    public class Command
    {
        public CommandType CommandType { get; set; }

        private bool _executed;
        public virtual bool Executed
        {
            get { return _executed; }
            set { _executed = value; }
        }

        private List<string> _values = new List<string>();
        public List<string> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public string Name { get; set; }
        public Command(string commandName)
        {
            Name = commandName;
            if (commandName == "SESSIONCLOSED") CommandType = CommandType.SessionClosed;
            if (commandName == "CLOSESESSION") CommandType = CommandType.CloseSession;
            if (commandName == "PEERCONNECTED") CommandType = CommandType.PeerConnected;
            if (commandName == "QUALITY") CommandType = CommandType.Quality;
            if (commandName == "ACCESS") CommandType = CommandType.Permissions;
            if (commandName == "LOGIN") CommandType = CommandType.Login;
            if (commandName == "INIT") CommandType = CommandType.Initialization;
            if (commandName == "REQUESTPERMISSION") CommandType = CommandType.RequestPermission;
            if (commandName == "CHAT") CommandType = CommandType.Chat;
            if (commandName == "IO") CommandType = CommandType.IO;
            if (commandName == "CLIPBOARD") CommandType = CommandType.Clipboard;
        }
        
        public virtual void ProcessParams()
        {
        }

        internal static ClientAccessPermissions ExtractPermissions(string value)
        {
            string[] permissionsValues = value.Split(';');
            ClientAccessPermissions result = ClientAccessPermissions.None;
            foreach (string permissionsValue in permissionsValues)
            {
                string[] split = permissionsValue.Split('=');
                if (split[0] == "MOUSE" && split[1] == "TRUE") result |= ClientAccessPermissions.Mouse;
                if (split[0] == "KEYBOARD" && split[1] == "TRUE") result |= ClientAccessPermissions.Keyboard;
                if (split[0] == "TOUCH" && split[1] == "TRUE") result |= ClientAccessPermissions.Touch;
                if (split[0] == "VIEW" && split[1] == "TRUE") result |= ClientAccessPermissions.View;
                if (split[0] == "IODOWNLOAD" && split[1] == "TRUE") result |= ClientAccessPermissions.IODownload;
                if (split[0] == "IOUPLOAD" && split[1] == "TRUE") result |= ClientAccessPermissions.IOUpload;
                if (split[0] == "IOLIST" && split[1] == "TRUE") result |= ClientAccessPermissions.IOList;
                if (split[0] == "SETCLIPBOARD" && split[1] == "TRUE") result |= ClientAccessPermissions.SetClipboard;
                if (split[0] == "GETCLIPBOARD" && split[1] == "TRUE") result |= ClientAccessPermissions.GetClipboard;
                if (split[0] == "IO" && split[1] == "ALL") result |= ClientAccessPermissions.IOUpload | ClientAccessPermissions.IODownload | ClientAccessPermissions.IOList;
            }
            return result;
        }
    }

    public class PermissionCommand : Command
    {
        public CommandDirection Direction { get; set; }
        public ClientAccessPermissions Permissions { get; set; }
        public string ScreenName { get; set; }

        public PermissionCommand(string commandName):base(commandName)
        {
            CommandType = CommandType.Permissions;
        }

        public override void ProcessParams()
        {
            if (Values[0] == "SET")
            {
                Direction = CommandDirection.Set;
                ScreenName = Values[1];
                Permissions = ExtractPermissions(Values[2]);
            }
            if (Values[0] == "GET")
            {
                ScreenName = Values[1];
                Direction = CommandDirection.Get;
            }
        }

        public FileAccessLevel TransferAccess { get; set; }
    }
}
