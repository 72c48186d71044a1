using System.Collections.Generic;
using System.Text;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
  public class CommandBuilder : List<string>
  {
    public CommandBuilder(string commandName)
    {
      CommandName = commandName;
    }

    public string CommandName { get; set; }

    public void Add(string value)
    {
      base.Add(value);
    }

    public override string ToString()
    {
      var value = new StringBuilder();
      value.Append(CommandName + " ");
      for (var i = 0; i < Count; i++)
      {
        var item = this[i];
        if (i > 0)
        {
          value.Append(",");
        }
        value.Append(StringUtility.EncodeHSString(item));
      }

      return value.ToString();
    }
  }
}
