namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Login values. Authenticated stays false until set.
    /// </summary>
    public class AuthenticationContext : MWMContextBase
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Authenticated { get; set; }
    }
}
