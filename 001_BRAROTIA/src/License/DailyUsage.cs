using System;
using System.Runtime.Serialization;

namespace BRAROTIA.License
{
    /// <summary>
    /// One day of usage: minutes used, session count and runs.
    /// </summary>
    [DataContract]
    public class DailyUsage
    {
        [DataMember(Name = "DATE")]
        public DateTime? Date { get; set; }

        [DataMember(Name = "USAGEINMINUTES")]
        public double UsageInMinutes { get; set; }

        [DataMember(Name = "SESSIONS")]
        public int Sessions { get; set; }

        [DataMember(Name = "RUN")]
        public int Run { get; set; }
    }
}
