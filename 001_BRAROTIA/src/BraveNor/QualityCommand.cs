using System;

namespace BRAROTIA.BraveNor
{
    public class QualityCommand : Command
    {
        public QualityCommand(string commandName) : base(commandName)
        {
            CommandType = CommandType.Quality;
        }

        public CommandDirection Direction { get; set; }

        public int? Quality { get; set; }

        /// <summary>
        /// The keyword comparison is case-sensitive. SET parses Values[1] as Int16, so non-numeric
        /// text or a value outside -32768..32767 throws. Any other keyword leaves Direction
        /// unchanged and Quality null.
        /// </summary>
        public override void ProcessParams()
        {
            if (Values[0] == "SET")
            {
                Direction = CommandDirection.Set;
                Quality = Convert.ToInt16(Values[1]);
                return ;
            }

            if (Values[0] == "GET")
            {
                Direction = CommandDirection.Get;
            }
        }
    }
}
