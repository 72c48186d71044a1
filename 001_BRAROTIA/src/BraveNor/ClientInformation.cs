/*
 * Holds a client's reported version, access permissions, client type, operating system and OS
 * version as settable properties, with no validation and no defaults.
 */
using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor
{
    public class ClientInformation
    {
        public ClientInformation()
        { }

        public string ClientVersion { get; set; }

        public ClientAccessPermissions Permissions { get; set; }
        
        public ClientType ClientType { get; set; }
        
        public OperatingSystems Os { get; set; }

        public string ClientOsVersion { get; set; }
    }
}
