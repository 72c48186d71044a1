using System;

namespace BRAROTIA.Connection
{
    /// <summary>
    /// Splits an address such as ws://host:port/path?query into its parts.
    /// </summary>
    public class Url
    {
        private string _address;

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                var rest = value;
                var schemeEnd = rest.IndexOf("://", StringComparison.Ordinal);
                var scheme = schemeEnd == -1 ? "" : rest.Substring(0, schemeEnd).ToLower();
                if (schemeEnd != -1)
                    rest = rest.Substring(schemeEnd + 3);

                switch (scheme)
                {
                    case "http":
                    case "https":
                        ConnectionProtocol = ConnectionProtocol.Http;
                        break;
                    case "ws":
                    case "wss":
                        ConnectionProtocol = ConnectionProtocol.WebSocket;
                        break;
                    case "":
                    case "tcp":
                    case "socket":
                        ConnectionProtocol = ConnectionProtocol.Socket;
                        break;
                    default:
                        throw new BadAddressFormatException("Unsupported protocol: " + scheme);
                }

                var pathStart = rest.IndexOfAny(new[] { '/', '?' });
                var hostPart = pathStart == -1 ? rest : rest.Substring(0, pathStart);
                ServerPath = pathStart == -1 ? "/" : rest.Substring(pathStart);
                if (ServerPath.StartsWith("?"))
                    ServerPath = "/" + ServerPath;

                var portStart = hostPart.LastIndexOf(':');
                Port = 0;
                if (portStart != -1)
                {
                    Port = Convert.ToUInt16(hostPart.Substring(portStart + 1));
                    hostPart = hostPart.Substring(0, portStart);
                }
                Domain = hostPart;
            }
        }

        public string Domain { get; private set; }

        /// <summary>
        /// 0 when the address names no port.
        /// </summary>
        public ushort Port { get; private set; }

        /// <summary>
        /// The path with its query string.
        /// </summary>
        public string ServerPath { get; private set; }

        public ConnectionProtocol ConnectionProtocol { get; private set; }
    }
}
