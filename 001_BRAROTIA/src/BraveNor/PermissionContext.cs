using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// represents the datacontract for the PermissionContext
	/// </summary>
	[DataContract(Namespace = DataContractConstants.Namespace)]
	public sealed class PermissionContext : MWMContextBase
	{
		/// <summary>
		/// The permissions and the Screen they apply to travel together in one contract.
		/// </summary>
		[DataMember]
		public ClientAccessPermissions Permissions { get; set; }

		[DataMember]
		public Screen Screen { get; set; }
	}
}
