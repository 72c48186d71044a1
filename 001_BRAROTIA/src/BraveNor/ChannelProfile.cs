namespace BRAROTIA.BraveNor
{
    public class ChannelProfile
    {
        public ClientAccessPermissions Permissions { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Url { get; set; }
    }
}
