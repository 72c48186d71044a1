/*
 * List of UserAgentInfo items marked as a data-contract collection for serialization.
 */
namespace BRAROTIA.Connection
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class UserAgentInfoCollection : List<UserAgentInfo>
    {
    }
}
