using System.Collections.Generic;
using System.Text;
using BRAROTIA.BraveNor.Proxy;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Commands still to run; Cleanup drops the executed ones.
    /// </summary>
    public class CommandCollection : List<Command>
    {
        public void Cleanup()
        {
            RemoveAll(command => command.Executed);
        }
    }

    /// <summary>
    /// Cuts incoming text into "NAME v1,v2,...>" commands. A command cut short by the end of the
    /// text waits for the next text.
    /// </summary>
    public class CommandInterpreter
    {
        private readonly StringBuilder _pending = new StringBuilder();
        private CommandCollection _hScopeCommands = new CommandCollection();

        public CommandCollection HScopeCommands
        {
            get { return _hScopeCommands; }
            set { _hScopeCommands = value; }
        }

        public void AppendCommand(string value)
        {
            _pending.Append(value);
            var text = _pending.ToString();
            var start = 0;
            var quoted = false;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\')
                    i++;
                else if (text[i] == '"')
                    quoted = !quoted;
                else if (text[i] == '>' && !quoted)
                {
                    var command = Parse(text.Substring(start, i - start));
                    if (command != null)
                        HScopeCommands.Add(command);
                    start = i + 1;
                }
            }
            _pending.Remove(0, start);
        }

        private static Command Parse(string text)
        {
            text = text.Trim();
            if (text.Length == 0)
                return null;

            var space = text.IndexOf(' ');
            var name = space == -1 ? text : text.Substring(0, space);
            var command = Create(name);
            if (space == -1)
                return command;

            var values = text.Substring(space + 1);
            var valueStart = 0;
            var quoted = false;
            for (var i = 0; i <= values.Length; i++)
            {
                if (i < values.Length && values[i] == '\\')
                    i++;
                else if (i < values.Length && values[i] == '"')
                    quoted = !quoted;
                else if (i == values.Length || (values[i] == ',' && !quoted))
                {
                    command.Values.Add(StringUtility.DecodeHSString(values.Substring(valueStart, System.Math.Min(i, values.Length) - valueStart)));
                    valueStart = i + 1;
                }
            }
            return command;
        }

        private static Command Create(string name)
        {
            switch (name)
            {
                case "MM":
                case "MC":
                case "MDB":
                case "MD":
                case "MU":
                    return new MouseCommand(name);
                case "KP":
                case "KD":
                case "KU":
                    return new KeyboardCommand(name);
                case "ACTIVESCREEN":
                case "OPENSCREEN":
                case "STARTSCREEN":
                case "STOPSCREEN":
                case "CLOSESCREEN":
                case "NEXTIMAGE":
                    return new ViewCommand(name);
                case "QUALITY":
                    return new QualityCommand(name);
                case "ACCESS":
                    return new PermissionCommand(name);
                case "IO":
                    return new IOCommand(name);
                case "CLIPBOARD":
                    return new ClipboardCommand(name);
                case "CHANNEL":
                    return new ChannelServerCommand(name);
                case "MEETING":
                    return new ChannelMeetingCommand(name);
                default:
                    return new Command(name);
            }
        }
    }
}
