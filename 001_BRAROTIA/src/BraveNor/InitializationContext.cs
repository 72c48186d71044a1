using BRAROTIA.Common;
using BRAROTIA.Connection;
namespace BRAROTIA.BraveNor
{
	public sealed class InitializationContext : MWMContextBase
	{
        #region Properties

        public ClientAccessPermissions Permissions { get; set; }

        public OperatingSystems Os { get; set; }

        public ClientType ClientType { get; set; }

        public string ClientVersion { get; set; }

        public string ClientOsVersion { get; set; }

        public int Quality { get; set; }

        public ClientCapabilities ClientCapabilities { get; set; }

        #endregion
	}
	
}
