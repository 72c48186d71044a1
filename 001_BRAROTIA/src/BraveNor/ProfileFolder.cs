using System;
using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{

    /// <summary>
    /// Maps a folder name to a physical path. NAME and PHYSICALPATH are the serialized keys.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ProfileFolder
    {
        [DataMember(Name = "NAME")]
        public string Name { get; set; }

        [DataMember(Name = "PHYSICALPATH")]
        public string PhysicalPath { get; set; }
    }
}
