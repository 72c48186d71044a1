using System;
using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor.Proxy
{
    public class ChannelSession : ChannelSessionBase
    {
        /// <summary>
        /// Each session gets a new GUID string as its Id at construction. The parent server is kept
        /// private.
        /// </summary>
        public ChannelSession(ConnectionContext connectionContext, ChannelServer parent) : base(connectionContext)
        {
            Parent = parent;
            Id = Guid.NewGuid().ToString();
        }

        private ChannelServer Parent { get; set; }
    }
}
