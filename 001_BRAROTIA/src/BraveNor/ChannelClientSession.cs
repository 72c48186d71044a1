using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor
{
	public class ChannelClientSession : ChannelSessionBase
	{		
		/// <summary>
		/// parent is accepted but not kept.
		/// </summary>
		public ChannelClientSession(ConnectionContext connection, BraveNorBase parent)
			: base(connection)
		{
		}

		public string Url { get; set; }
	}
}
