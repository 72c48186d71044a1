using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
    public class ViewCommand : Command
    {
        /// <summary>
        /// Names are matched exactly and case-sensitively. An unknown name leaves CommandType as
        /// the base constructor set it.
        /// </summary>
        public ViewCommand(string commandName) : base (commandName)
        {
            // ActiveScreen
            if (commandName == "ACTIVESCREEN")
            {
                CommandType = CommandType.ActiveScreen;
            }

            // OpenScreen
            if (commandName == "OPENSCREEN")
            {
                CommandType = CommandType.OpenScreen;
            }

            // StartScreen
            if (commandName == "STARTSCREEN")
            {
                CommandType = CommandType.StartScreen;
            }


            // StopScreen
            if (commandName == "STOPSCREEN")
            {
                CommandType = CommandType.StopScreen;
            }

            // CloseScreen
            if (commandName == "CLOSESCREEN")
            {
                CommandType = CommandType.CloseScreen;
            }
            
            // NextImage
            if (commandName == "NEXTIMAGE")
            {
                CommandType = CommandType.NextImage;
            }
        }

        public override void ProcessParams()
        {
            // The first value is always the screen name, so at least one value is needed.
            ScreenName = this.Values[0];
            // Only OpenScreen reads a second value, the permissions, so it needs at least two
            // values.
            if (this.CommandType == CommandType.OpenScreen)
            {
                Permissions = ExtractPermissions(this.Values[1]);
            }
        }

        public ClientAccessPermissions Permissions { get; set; }
        public string ScreenName { get; set; }
    }
}
