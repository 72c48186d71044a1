namespace BRAROTIA.BraveNor.Proxy
{
    public class ChannelServerCommand : Command
    {
        public ChannelServerCommand(string commandName) : base (commandName)
        {
            CommandType = CommandType.Channel;
        }

        public ChannelCommandType ChannelCommandType { get; set; }
        /// <summary>
        /// The first value picks the sub-command and the rest are positional. An unmatched first
        /// value leaves ChannelCommandType at its default.
        /// </summary>
        public override void ProcessParams()
        {
            base.ProcessParams();

            // State = Success | Failed | LOGIN|{0}|{1} (UserName, Password)
            if (Values[0] == "SUCCESS")
            {
                ChannelCommandType = ChannelCommandType.Success;
            }

            if (Values[0] == "FAILED")
            {
                ChannelCommandType = ChannelCommandType.Failed;
            }

            // Needs three values: keyword, user name, password.
            if (Values[0] == "LOGIN")
            {
                ChannelCommandType = ChannelCommandType.Login;
                UserName = Values[1];
                Password = Values[2];
            }


            // State = Success | Failed | LOGINBYTOKEN|{0} (Token)
            if (Values[0] == "LOGINBYTOKEN")
            {
                ChannelCommandType = ChannelCommandType.LoginByToken;
                Token = Values[1];
            }

            // Needs seven values: keyword, user name, password, nickname, first name, last name,
            // email.
            if (Values[0] == "REGISTERUSER")
            {
                ChannelCommandType = ChannelCommandType.RegisterUser;
                UserName = Values[1];
                Password = Values[2];
                NickName = Values[3];
                FirstName = Values[4];
                LastName = Values[5];
                Email = Values[6];
            }

        }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string Token { get; set; }

        public string NickName { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public string Email { get; set; }
    }
}
