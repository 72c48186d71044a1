namespace BRAROTIA.BraveNor.Proxy
{
    /// <summary>
    /// None is kept by a CHANNEL command whose keyword is unknown.
    /// </summary>
    public enum ChannelCommandType
    {
        None = 0,
        Login,
        LoginByToken,
        RegisterUser,
        RemoveUser,
        Success,
        Failed
    }

    /// <summary>
    /// None is kept by a MEETING command whose keyword is unknown.
    /// </summary>
    public enum ChannelServerMeetingCommandType
    {
        None = 0,
        Register,
        Accepted,
        Cancel,
        CancelInvitation,
        InviteToMeeting,
        Invited
    }
}
