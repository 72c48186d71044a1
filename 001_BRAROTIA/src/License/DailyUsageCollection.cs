using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRAROTIA.License
{
    /// <summary>
    /// Represents a collection of DailyUsage objects
    /// </summary>
    [Serializable()]
    [CollectionDataContract()]
    public class DailyUsageCollection : List<DailyUsage>
    {
    }
}
