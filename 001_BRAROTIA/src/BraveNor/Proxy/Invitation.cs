/*
 * Holds an invitation as a data contract under the shared contract namespace: a token, an email
 * address, a text, and link and web socket link strings for both host and guest.
 */
using System.Runtime.Serialization;

namespace BRAROTIA.BraveNor.Proxy
{
	[DataContract(Namespace = DataContractConstants.Namespace)]
	public class Invitation : HScopeIdBase
	{
		[DataMember] public string InvitationToken { get; set; }

		[DataMember] public string Email { get; set; }

		[DataMember] public string Text { get; set; }

		[DataMember] public string HostWebSocketLink { get; set; }

		[DataMember] public string HostLink { get; set; }

		[DataMember] public string GuestWebSocketLink { get; set; }

		[DataMember] public string GuestLink { get; set; }
	}
}
