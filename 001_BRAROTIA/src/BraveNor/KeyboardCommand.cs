using System;
using BRAROTIA.BraveNor;

namespace BRAROTIA.BraveNor
{
    public class KeyboardCommand : Command
    {
        public char CharacterValue { get; set; }

        /// <summary>
        /// Names KP, KD and KU are matched exactly and case-sensitively.
        /// </summary>
        public KeyboardCommand(string commandName) : base (commandName)
        {
            // Key Pressed
            if (commandName == "KP")
            {
                CommandType = CommandType.KeyPressed;
            }

            // Key Down
            if (commandName == "KD")
            {
                CommandType = CommandType.KeyDown;
            }

            // Key Up
            if (commandName == "KU")
            {
                CommandType = CommandType.KeyUp;
            }
        }

        /// <summary>
        /// The following params are passed as array of strings
        /// </summary>
        public ushort KeyCode { get; set; }
        public string ScreenName { get; set; }
        public char? KeyChar { get; set; }

        public override void ProcessParams()
        {
            // Values[0] must be a decimal from 0 to 65535, otherwise Convert throws.
            KeyCode = Convert.ToUInt16(Values[0]);
            // The literal "NULL" leaves KeyChar null. Otherwise only the first character is kept,
            // and an empty string throws.
            if (Values[1] != "NULL")
                KeyChar = Values[1][0];
        }
    }
}
