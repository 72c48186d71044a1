using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor
{
	/// <summary>
	/// represents the datacontract for the keys which are being sent to the host
	/// </summary>
	[DataContract(Namespace = DataContractConstants.Namespace)]
	public sealed class KeyContext : MWMContextBase
	{
		/// <summary>
		/// Serialized under the shared contract namespace; carries the key sent to the host.
		/// </summary>
		[DataMember]
		public BRAROTIAKeyCode BrarotiaKeyCode { get; set; }
	}
}
