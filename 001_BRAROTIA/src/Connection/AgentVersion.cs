using System;
using System.Runtime.Serialization;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// The DataMember names are the serialized keys. Renaming a property leaves its key unchanged,
    /// and changing Name changes what readers see.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AgentVersion
    {
        [DataMember(Name = "Android")]
        public string Android { get; set; }

        [DataMember(Name = "iOS")]
        public string IOS { get; set; }

        [DataMember(Name = "Webkit")]
        public string Webkit { get; set; }

        [DataMember(Name = "Chrome")]
        public string Chrome { get; set; }

        [DataMember(Name = "Mobile")]
        public string Mobile { get; set; }
    }
}
