using System.IO;
using System.Net;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// Holds one HttpWebRequest together with its request and response streams.
    /// </summary>
    internal class RequestState
    {
        public Stream RequestStream { get; set; }

        public Stream ResponseStream { get; set; }

        public HttpWebRequest Request { get; set; }
    }
}
