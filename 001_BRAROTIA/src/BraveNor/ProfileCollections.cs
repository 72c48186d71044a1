using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{
    [CollectionDataContract]
    public class ProfileFolderCollection : List<ProfileFolder>
    {
    }

    /// <summary>
    /// The profiles as ProfilesContainer stores them.
    /// </summary>
    [CollectionDataContract]
    public class ProfileCarrierCollection : List<Profile>
    {
    }
}
