using System.Text.RegularExpressions;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// What the browser is, read from its User-Agent header. Known mobile user agents come from
    /// the embedded UserAgents.js list (AgentsData).
    /// </summary>
    public class ClientCapabilities
    {
        public WebEngineType Engine { get; private set; }
        public DeviceTypes DeviceType { get; private set; } = DeviceTypes.Desktop;
        public OperatingSystems OperatingSystem { get; private set; }
        public string OsVersion { get; private set; } = "";
        public string Browser { get; private set; } = "";
        public string BrowserVersion { get; private set; } = "";

        public void Interpret(string userAgent)
        {
            if (string.IsNullOrEmpty(userAgent))
                return;

            if (userAgent.Contains("Edge/") || userAgent.Contains("Edg/"))
                Engine = WebEngineType.Edge;
            else if (userAgent.Contains("Trident/"))
                Engine = WebEngineType.Trident;
            else if (userAgent.Contains("AppleWebKit/"))
                Engine = WebEngineType.Webkit;
            else if (userAgent.Contains("Gecko/"))
                Engine = WebEngineType.Gecko;

            var os = Match(userAgent, @"Android ([\d\.]+)");
            if (os != null) { OperatingSystem = OperatingSystems.Android; OsVersion = os; }
            else if ((os = Match(userAgent, @"(?:iPhone|CPU) OS ([\d_]+)")) != null) { OperatingSystem = OperatingSystems.IOS; OsVersion = os.Replace('_', '.'); }
            else if ((os = Match(userAgent, @"Windows NT ([\d\.]+)")) != null) { OperatingSystem = OperatingSystems.Windows; OsVersion = os; }
            else if ((os = Match(userAgent, @"Mac OS X ([\d_\.]+)")) != null) { OperatingSystem = OperatingSystems.MacOS; OsVersion = os.Replace('_', '.'); }
            else if (userAgent.Contains("Linux")) OperatingSystem = OperatingSystems.Linux;

            foreach (var name in new[] { "Edg", "Edge", "OPR", "Firefox", "Chrome", "Version", "MSIE" })
            {
                var version = Match(userAgent, name + @"[/ ]([\d\.]+)");
                if (version == null) continue;
                Browser = name == "Version" ? "Safari" : name;
                BrowserVersion = version;
                break;
            }

            var known = AgentsData.Get(userAgent);
            var mobile = known != null ? known.Mobile : userAgent.Contains("Mobi");
            if (userAgent.Contains("iPad") || userAgent.Contains("Tablet") || (OperatingSystem == OperatingSystems.Android && !userAgent.Contains("Mobile")))
                DeviceType = DeviceTypes.Tablet;
            else if (mobile)
                DeviceType = DeviceTypes.Phone;
        }

        private static string Match(string text, string pattern)
        {
            var match = Regex.Match(text, pattern);
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}
