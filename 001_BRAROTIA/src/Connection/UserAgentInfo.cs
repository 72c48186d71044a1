using System.Runtime.Serialization;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// One entry of the embedded UserAgents.js list.
    /// </summary>
    [DataContract]
    public class UserAgentInfo
    {
        [DataMember(Name = "Mobile")]
        public bool Mobile { get; set; }

        [DataMember(Name = "Vendor")]
        public string Vendor { get; set; }

        [DataMember(Name = "UserAgent")]
        public string UserAgent { get; set; }
    }
}
