using BRAROTIA.Common;

namespace BRAROTIA.BraveNor
{
  public class ClipboardCommand : Command
  {
  public CommandDirection Direction{ get; set;}

    public ClipboardCommand(string commandName)
      : base(commandName)
    {
    }
    public string Value { get; set; }
    public string ClipboardDataTypeString{get;set;}

    public override void ProcessParams()
    {
      ClipboardDataTypeString = this.Values[1];
      if (this.Values[0] == "GET")
      {
        this.Direction = CommandDirection.Get;
      }

      if (this.Values[0] == "SET")
      {
        this.Direction = CommandDirection.Set;
        this.Value = this.Values[2];
      }
    }
  }
}
