/*
 * Static helpers that report this machine's network identity: the first IPv4 address found by a
 * DNS lookup of the local host name, the host and machine names, whether any network interface is
 * up, and the public IPv4 address read from a web page. The methods share no state.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace BRAROTIA.Connection
{
    public static class NetworkTools
    {
        public static string LocalIPAddress()
        {
            IPHostEntry host;
            // Stays empty when the host has no IPv4 address, so callers get an empty string rather
            // than null.
            string localIP = "";
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    localIP = ip.ToString();
                    break;
                }
            }
            return localIP;
        }
        public static bool NetworkIsAvailable()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();

        }
        public static string GetHostName()//it will return the machine name
        {
            return Dns.GetHostName();
        }
        public static string MachineName()
        {
            return System.
                Environment.
                MachineName;
        }


        public static string GetExternalIp()
        {
            try
            {
                string externalIP;
                externalIP = (new WebClient()).DownloadString("http://checkip.dyndns.org/");
                // Takes the first dotted-quad match in the page; when there is none the indexer
                // throws and the catch returns null, as it does for any download failure.
                externalIP = (new System.Text.RegularExpressions.Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}"))
                             .Matches(externalIP)[0].ToString();
                return externalIP;
            }
            catch { return null; }
        }
    }

}
