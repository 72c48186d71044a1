using BRAROTIA.Common;
using System;

namespace BRAROTIA.BraveNor
{
  public class MouseCommand : Command
  {
    public int X
    {
      get { return Convert.ToInt16(Values[1]); }
    }

    public int Y
    {
      get { return Convert.ToInt16(Values[2]); }
    }

    public string ScreenName
    {
      get { return Values[0]; }
    }

    public MouseButton Button
    {
      get
      {
        switch (Values[3])
        {
          case "L":
            return MouseButton.Left;
          case "M":
            return MouseButton.Middle;
          case "R":
            return MouseButton.Right;
          case "S":
            return MouseButton.Scroll;
        }
        return MouseButton.Left;
      }
    }

    public MouseCommand(string commandName)
      : base(commandName)
    {
      if (commandName == "MM")
      {
        CommandType = CommandType.MouseMove;
      }
      if (commandName == "MC")
      {
        CommandType = CommandType.MouseClick;
      }
      if (commandName == "MDB")
      {
        CommandType = CommandType.MouseDoubleClick;
      }
      if (commandName == "MD")
      {
        CommandType = CommandType.MouseDown;
      }
      if (commandName == "MU")
      {
        CommandType = CommandType.MouseUp;
      }
    }		
  }
}
