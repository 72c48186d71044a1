using System;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor.Proxy
{
  public class ChannelMeetingCommand : Command
  {
    public ChannelMeetingCommand(string commandName)
      : base(commandName)
    {
      CommandType = CommandType.Meeting;
    }

    public override void ProcessParams()
    {
      base.ProcessParams();

      if (Values[0] == "REGISTER")
      {
        MeetingCommandType = ChannelServerMeetingCommandType.Register;
        ClientId = Values[1];
        MeetingName = Values[2];
        StartTime = Utility.Iso8601ToDateTime(Values[3]);
        EndTime = Utility.Iso8601ToDateTime(Values[4]);
      }
      if (Values[0] == "ACCEPTED")
      {
        MeetingCommandType = ChannelServerMeetingCommandType.Accepted;
        ClientId = Values[1];
        Token = Values[2];
      }
      if (Values[0] == "CANCEL")
      {
        Token = Values[1];
        MeetingCommandType = ChannelServerMeetingCommandType.Cancel;
      }
      if (Values[0] == "CANCELINVITATION")
      {
        Token = Values[1];
        MeetingCommandType = ChannelServerMeetingCommandType.CancelInvitation;
      }
      if (Values[0] == "INVITE")
      {
        Token = Values[1];
        InvitationText = Values[2];
        EmailAddress = Values[3];
        MeetingCommandType = ChannelServerMeetingCommandType.InviteToMeeting;
      }
      if (Values[0] == "INVITED")
      {
        ClientId = Values[1];
        EmailAddress = Values[2];
        InvitationToken = Values[3];
        HostInvitationLink = Values[4];
        HostWebSocketLink = Values[5];
        GuestInvitationLink = Values[6];
        GuestWebSocketLink = Values[7];
        MeetingCommandType = ChannelServerMeetingCommandType.Invited;
      }
    }

    public string GuestWebSocketLink { get; set; }

    public string GuestInvitationLink { get; set; }

    public string HostWebSocketLink { get; set; }

    public string HostInvitationLink { get; set; }

    public string InvitationToken { get; set; }

    public string EmailAddress { get; set; }

    public string InvitationText { get; set; }

    public DateTime EndTime { get; set; }

    public DateTime StartTime { get; set; }

    public string MeetingName { get; set; }

    public ChannelServerMeetingCommandType MeetingCommandType { get; set; }

    public string Token { get; set; }

    public string ClientId { get; set; }
  }
}
