using System;
using System.ComponentModel;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Connection settings and user profiles, serialized under the upper-case member names.
    /// </summary>
    [DesignTimeVisible(true)]
    [DataContract]
    public class ProfilesContainer
    {
        private ProfileCarrierCollection _profiles = new ProfileCarrierCollection();
        private Profile _defaultProfile = new Profile();

        [DataMember(Name = "NOBANDWIDTHLIMITATION")]
        public Boolean NoBandwidthLimitation { get; set; }

        [DataMember(Name = "MAXIMUMBANDWIDTH")]
        public Int32 MaximumBandWidth { get; set; }

        [DataMember(Name = "SSLCERTIFICATE")]
        public String SSLCertificate { get; set; }

        [DataMember(Name = "PORT")]
        public UInt16 Port { get; set; }

        [DataMember(Name = "SSLPASSWORD")]
        public String SSLPassword { get; set; }

        [DataMember(Name = "PROFILES")]
        public ProfileCarrierCollection Profiles
        {
            get
            {
                return _profiles;
            }
            set
            {
                _profiles = value;
            }
        }

        [DataMember(Name = "DEFAULTPROFILE")]
        public Profile DefaultProfile
        {
            get
            {
                return _defaultProfile;
            }
            set
            {
                _defaultProfile = value;
            }
        }

        /// <summary>
        /// The key name differs from the property name. Renaming it breaks reading settings that
        /// were already saved.
        /// </summary>
        [DataMember(Name = "USERPROFILE")]
        public Boolean UseProfiles { get; set; }

        [DataMember(Name = "USESSL")]
        public Boolean UseSSL { get; set; }

        /// <summary>
        /// Returns the name unchanged if no profile uses it, comparing trimmed and
        /// case-insensitive. Otherwise a counter is appended starting at 0, for example "bob", then
        /// "bob0", then "bob1".
        /// </summary>
        public String GetUserName(String userName)
        {
            String result = userName;
            Int32 counter = 0;

            while (true)
            {
                var used = false;
                // When the default profile matches, the list is not searched. The next candidate
                // is tried on the following pass.
                if (DefaultProfile.UserName != null && String.Equals(DefaultProfile.UserName.Trim(), result.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    used = true;
                }
                else
                {
                    for (int i = 0; i < Profiles.Count; i++)
                    {
                        if (Profiles[i].UserName != null && String.Equals(Profiles[i].UserName.Trim(), result.Trim(), StringComparison.CurrentCultureIgnoreCase))
                        {
                            used = true;
                            break;
                        }
                    }
                }

                if (used == false)
                {
                    break;
                }
                else
                {
                    result = userName + counter.ToString();
                    counter += 1;
                }

            }
            return result;
        }
    }
}
