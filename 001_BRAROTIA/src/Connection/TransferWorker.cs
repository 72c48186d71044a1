using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace BRAROTIA.Connection
{
    public class TransferWorker
    {
        internal ConnectionContext ConnectionContext { get; set; }
        internal ConnectionBase Parent { get; set; }

        /// <summary>
        /// Hands this worker's context to the parent connection to run the stream.
        /// </summary>
        public void StartTransfer()
        {
            this.Parent.StartStream(ConnectionContext);
        }
    }
}
