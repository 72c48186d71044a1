using System;
using BRAROTIA.Connection;
using BRAROTIA.BraveNor.Proxy;

namespace BRAROTIA.BraveNor
{
    public class ChannelSessionBase
    {
        private string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }


        public ChannelSessionBase(ConnectionContext connection)
        {
            Connection = connection;
            _id = Guid.NewGuid().ToString();
        }

        public ConnectionContext Connection { get; set; }

        private CommandInterpreter _hScopeInterpreter = new CommandInterpreter();
        public CommandInterpreter HScopeInterpreter
        {
            get { return _hScopeInterpreter; }
            set { _hScopeInterpreter = value; }
        }

        private UserProfile _user = new UserProfile();
        public UserProfile User
        {
            get { return _user; }
            set { _user = value; }
        }
    }
}
