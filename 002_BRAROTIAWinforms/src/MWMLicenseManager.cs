using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Authentication;
using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using BRAROTIA.License;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Keeps the program's settings (a ProfilesContainer as JSON), its licence and its usage in
    /// files under the user's application-data folder.
    /// </summary>
    public class MWMLicenseManager
    {
        private readonly LicenseInfo _license = new LicenseInfo();

        /// <summary>
        /// The one licence the program and its server share: loading copies values into it.
        /// </summary>
        public LicenseInfo License
        {
            get { return _license; }
        }

        public string Folder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "braveNor");

        private string SettingsFile
        {
            get { return Path.Combine(Folder, "settings.json"); }
        }

        /// <summary>
        /// The e-mail address on the first line, the licence string on the second.
        /// </summary>
        private string LicenseFile
        {
            get { return Path.Combine(Folder, "license.txt"); }
        }

        private string UsageFile
        {
            get { return Path.Combine(Folder, "usage.txt"); }
        }

        /// <summary>
        /// Loads the saved usage, then the saved licence; a licence that does not expand for this
        /// machine and address leaves License as it is.
        /// </summary>
        public void LoadLicense()
        {
            if (File.Exists(UsageFile))
            {
                var usage = LicenseCheck.ExpandUsage(File.ReadAllText(UsageFile));
                License.LicenseUsage.Today = usage.Today;
                License.LicenseUsage.ThisWeek = usage.ThisWeek;
                License.LicenseUsage.ThisMonth = usage.ThisMonth;
                License.LicenseUsage.RunFrequency = usage.RunFrequency;
                License.LicenseUsage.EmailAddress = usage.EmailAddress;
            }

            var lines = File.Exists(LicenseFile) ? File.ReadAllLines(LicenseFile) : new string[0];
            if (lines.Length < 2 || lines[1] == "")
                return;
            try
            {
                License.LoadLicenseValues(LicenseCheck.ExpandLicense(lines[1], LicenseCheck.GetCpuId(), lines[0]));
            }
            catch (Exception)
            {
            }
        }

        public void SaveLicense(LicenseInfo license)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(LicenseFile, new[] { license.EmailAddress ?? "", LicenseCheck.CreateLicenseString(license) });
        }

        public void SaveUsage()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(UsageFile, LicenseCheck.CreateUsageString(License.LicenseUsage));
        }

        /// <summary>
        /// False when nothing has been saved yet (the first run).
        /// </summary>
        public bool LoadSettings(BraveNorServer server)
        {
            if (!File.Exists(SettingsFile))
                return false;

            ApplySettings(server, JsonComponentUtil.LoadFromJson<ProfilesContainer>(File.ReadAllText(SettingsFile)));
            return true;
        }

        public void SaveSettings(BraveNorServer server)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(SettingsFile, JsonComponentUtil.GetJsonFrom<ProfilesContainer>(GetSettings(server)));
        }

        /// <summary>
        /// Puts the settings into the server and its TcpServer (setting the certificate loads it).
        /// Profiles the server already has are updated in place, others are added, and those the
        /// settings lack are removed.
        /// </summary>
        public static void ApplySettings(BraveNorServer server, ProfilesContainer settings)
        {
            server.TcpServer.Port = settings.Port;
            server.TcpServer.SslProtocol = settings.UseSSL ? SslProtocols.Tls12 : SslProtocols.None;
            server.TcpServer.SslCertificate = null;
            server.TcpServer.SslCertificatePassword = settings.SSLPassword;
            server.TcpServer.SslCertificate = settings.SSLCertificate;
            server.IgnoreBandwidthLimitation = settings.NoBandwidthLimitation;
            server.BandWidthInKbits = settings.MaximumBandWidth;
            server.UseProfiles = settings.UseProfiles;
            server.Username = settings.DefaultProfile.UserName;
            server.Password = settings.DefaultProfile.Password;
            server.DefaultProfileEnabled = settings.DefaultProfile.Enabled;

            lock (server.Profiles.LockObject)
            {
                for (var i = server.Profiles.Count - 1; i >= 0; i--)
                    if (!settings.Profiles.Exists(profile => profile.Name == server.Profiles.GetKey(i)))
                        server.Profiles.Remove(server.Profiles.GetKey(i));
                foreach (var profile in settings.Profiles)
                {
                    var existing = server.Profiles[profile.Name];
                    if (existing == null)
                    {
                        server.Profiles.Add(profile.Name, profile);
                        continue;
                    }
                    foreach (var property in typeof(Profile).GetProperties())
                        if (property.IsDefined(typeof(DataMemberAttribute), false))
                            property.SetValue(existing, property.GetValue(profile, null), null);
                }
            }
        }

        /// <summary>
        /// The server's settings; the profiles are the server's own instances.
        /// </summary>
        public static ProfilesContainer GetSettings(BraveNorServer server)
        {
            var settings = new ProfilesContainer
            {
                Port = server.TcpServer.Port,
                UseSSL = server.TcpServer.SslProtocol != SslProtocols.None,
                SSLPassword = server.TcpServer.SslCertificatePassword,
                SSLCertificate = server.TcpServer.SslCertificate,
                NoBandwidthLimitation = server.IgnoreBandwidthLimitation,
                MaximumBandWidth = server.BandWidthInKbits,
                UseProfiles = server.UseProfiles
            };
            settings.DefaultProfile.UserName = server.Username;
            settings.DefaultProfile.Password = server.Password;
            settings.DefaultProfile.Enabled = server.DefaultProfileEnabled;

            lock (server.Profiles.LockObject)
                for (var i = 0; i < server.Profiles.Count; i++)
                    settings.Profiles.Add(server.Profiles[i]);
            return settings;
        }
    }
}
