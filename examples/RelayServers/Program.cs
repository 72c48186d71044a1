using System;
using System.IO;
using System.Linq;
using System.Threading;
using BRAROTIA.BraveNor.Proxy;
using BRAROTIA.Connection;

namespace RelayServers
{
    /// <summary>
    /// Hosts the relay servers: ProxyServer (web client and peer relay) and ChannelServer (meetings
    /// and invitations), each on its own TcpServer.
    /// Arguments, or the lines of a settings file given as the only argument, are key=value:
    /// proxyport (8081), channelport (8080), link (host:port the invitation links carry;
    /// 127.0.0.1:proxyport), smtp (host or host:port; smtp.gmail.com), hashkey (both servers).
    /// Runs until Ctrl+C or until stdin is closed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var lines = args.Length == 1 && File.Exists(args[0]) ? File.ReadAllLines(args[0]) : args;
            var settings = lines.Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim().ToLower(), l => l.Substring(l.IndexOf('=') + 1).Trim());
            Func<string, string, string> get = (key, value) => settings.ContainsKey(key) ? settings[key] : value;

            var proxyPort = ushort.Parse(get("proxyport", "8081"));
            var proxy = new ProxyServer { TcpServer = new TcpServer { ConnectionProtocol = ConnectionProtocol.Http, Port = proxyPort } };
            var channel = new ChannelServer
            {
                TcpServer = new TcpServer { ConnectionProtocol = ConnectionProtocol.Http, Port = ushort.Parse(get("channelport", "8080")) },
                LinkAddress = get("link", "127.0.0.1:" + proxyPort),
                SmtpServer = get("smtp", "smtp.gmail.com")
            };
            channel.HashKey = proxy.HashKey = get("hashkey", proxy.HashKey);

            proxy.Active = true;
            channel.Active = true;
            Console.WriteLine("Proxy on port {0}, channel on port {1}, links to {2}, mail through {3}",
                proxyPort, channel.TcpServer.Port, channel.LinkAddress, channel.SmtpServer);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { while (Console.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();

            channel.Active = false;
            proxy.Active = false;
        }
    }
}
