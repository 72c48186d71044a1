using System;
using System.Net;
using System.Net.WebSockets;
using System.Text.RegularExpressions;
using System.Threading;
using BRAROTIA.BraveNor.Proxy;
using Xunit;

namespace BRAROTIA.Tests
{
    public class RelayTests
    {
        private const string Key = "relay-test-key";
        /// <summary>
        /// Signed with the same key the servers below use, so they accept it. Each client appends
        /// HOST or GUEST.
        /// </summary>
        private static readonly string MeetingQuery = "/websocket?token=" + Uri.EscapeDataString(ChannelServer.CreateMeetingToken(Key, "m1", "h1", "g1")) + "&direction=";

        private static ProxyServer Proxy(TestServer server)
        {
            // HashKey must equal Key for the meeting token to validate.
            var proxy = new ProxyServer { TcpServer = server.TcpServer, HashKey = Key };
            proxy.Active = true;
            return proxy;
        }

        private static ChannelServer Channel(TestServer server, ushort linkPort = 0)
        {
            // LinkAddress is where invitation links point. SmtpServer uses a port that was found
            // free, so mail goes nowhere real.
            var channel = new ChannelServer { TcpServer = server.TcpServer, HashKey = Key, LinkAddress = "127.0.0.1:" + linkPort,
                SmtpServer = "127.0.0.1:" + TestServer.FreePort() };
            channel.Active = true;
            return channel;
        }

        private static string Register(TestClient client)
        {
            client.Send("CHANNEL LOGIN,user,pwd>");
            client.Expect("CHANNEL SUCCESS");
            client.Send("MEETING REGISTER,client-1,Review,2026-12-14T10:00:00Z,2026-12-14T11:00:00Z>");
            // The meeting token is the third field of the reply.
            return client.Expect("MEETING ACCEPTED,client-1,").Split(',')[2];
        }

        [Fact]
        public void ProxyServesTheGeneratedDefaults()
        {
            using (var server = new TestServer(false))
            {
                Proxy(server);
                var script = new WebClient().DownloadString("http://127.0.0.1:" + server.Port + "/scripts/defaults.js");
                Assert.Contains("channelconnection:true", script);
            }
        }

        [Fact]
        public void ProxyPairsHostAndGuestAndDropsTheGuestWhenTheHostCloses()
        {
            using (var server = new TestServer(false))
            {
                Proxy(server);
                using (var host = new TestClient(server.Port, MeetingQuery + "HOST"))
                using (var guest = new TestClient(server.Port, MeetingQuery + "GUEST"))
                {
                    // Both ends report PEERCONNECTED only once they are paired.
                    host.Expect("PEERCONNECTED PROXY,PROXY");
                    guest.Expect("PEERCONNECTED PROXY,PROXY");
                    host.Send("CHAT from host>");
                    Assert.Equal("CHAT from host", guest.Expect("CHAT"));
                    guest.Send("CHAT from guest>");
                    Assert.Equal("CHAT from guest", host.Expect("CHAT"));

                    host.Close();
                    // Receive gives null when the connection ends, waiting at most 10 s.
                    Assert.Null(guest.Receive(DateTime.Now.AddSeconds(10)));
                }
            }
        }

        [Fact]
        public void AReconnectingHostIsPairedWithTheWaitingGuest()
        {
            using (var server = new TestServer(false))
            {
                Proxy(server);
                using (var host = new TestClient(server.Port, MeetingQuery + "HOST"))
                using (var guest = new TestClient(server.Port, MeetingQuery + "GUEST"))
                {
                    host.Expect("PEERCONNECTED PROXY,PROXY");
                    guest.Expect("PEERCONNECTED PROXY,PROXY");
                    using (var newHost = new TestClient(server.Port, MeetingQuery + "HOST"))
                    {
                        // A second host with the same token takes over. The waiting guest is told
                        // of the new pairing.
                        newHost.Expect("PEERCONNECTED PROXY,PROXY");
                        guest.Expect("PEERCONNECTED PROXY,PROXY");
                        guest.Send("CHAT from guest>");
                        Assert.Equal("CHAT from guest", newHost.Expect("CHAT"));
                    }
                }
            }
        }

        [Fact]
        public void ChannelLogsIn()
        {
            using (var server = new TestServer(false))
            {
                Channel(server);
                using (var client = new TestClient(server.Port))
                {
                    client.Send("CHANNEL LOGIN,user,pwd>");
                    Assert.Equal("CHANNEL SUCCESS", client.Expect("CHANNEL "));
                }
            }
        }

        [Fact]
        public void MeetingCommandsNeedTheLoginAndAValidTokenOfTheUsersOwnMeeting()
        {
            using (var server = new TestServer(false))
            {
                Channel(server);
                using (var owner = new TestClient(server.Port))
                using (var other = new TestClient(server.Port))
                {
                    // Refused because CHANNEL LOGIN has not been sent yet.
                    owner.Send("MEETING REGISTER,client-1,Review,2026-12-14T10:00:00Z,2026-12-14T11:00:00Z>");
                    owner.Expect("ERROR PERMISSION");
                    var token = Register(owner);
                    other.Send("CHANNEL LOGIN,other,pwd>");
                    other.Expect("CHANNEL SUCCESS");
                    // A logged-in user still cannot cancel another user's meeting.
                    other.Send("MEETING CANCEL," + token + ">");
                    other.Expect("ERROR PERMISSION");
                    // Refused even for the owner, because this token was not issued for a meeting.
                    owner.Send("MEETING INVITE,bm90LWEtdG9rZW4=,Please join,guest@example.com>");
                    owner.Expect("ERROR PERMISSION");
                    owner.Send("MEETING CANCEL," + token + ">");
                    owner.Expect("MEETING CANCELLED");
                }
            }
        }

        [Fact]
        public void ChannelRegistersAMeeting()
        {
            using (var server = new TestServer(false))
            {
                var channel = Channel(server);
                using (var client = new TestClient(server.Port))
                {
                    var token = Register(client);
                    // The token opens with Key to the id of the meeting just registered.
                    Assert.Equal(channel.Meetings[0].Id, ChannelServer.ExtractMeetingToken(Key, token).MeetingId);
                }
            }
        }

        [Fact]
        public void InvitationLinksPointAtTheProxyAndPairTheirPeers()
        {
            using (var proxyServer = new TestServer(false))
            using (var server = new TestServer(false))
            {
                Proxy(proxyServer);
                // The channel's links point at the proxy's port.
                Channel(server, proxyServer.Port);
                using (var client = new TestClient(server.Port))
                {
                    client.Send("MEETING INVITE," + Register(client) + ",Please join,guest@example.com>");
                    var invited = client.Expect("MEETING INVITED,client-1,guest@example.com,");
                    var address = "127.0.0.1:" + proxyServer.Port;
                    // The browser link is given only for the guest. The websocket links below
                    // cover both directions.
                    Assert.Matches("\"http://" + address + "/index.html\\?token=[^&\"]+&direction=GUEST\"", invited);
                    var links = Regex.Matches(invited, "\"ws://" + address + "(/websocket\\?token=[^&\"]+&direction=(HOST|GUEST))\"");
                    Assert.Equal(2, links.Count);
                    // The host link comes first in the reply and the guest link second, and each
                    // path is used as it stands.
                    using (var host = new TestClient(proxyServer.Port, links[0].Groups[1].Value))
                    using (var guest = new TestClient(proxyServer.Port, links[1].Groups[1].Value))
                    {
                        host.Expect("PEERCONNECTED PROXY,PROXY");
                        guest.Expect("PEERCONNECTED PROXY,PROXY");
                    }
                }
            }
        }

        [Fact]
        public void CancellingAMeetingTellsItsUsers()
        {
            using (var server = new TestServer(false))
            {
                var channel = Channel(server);
                using (var client = new TestClient(server.Port))
                {
                    var token = Register(client);
                    var id = channel.Meetings[0].Id;
                    client.Send("MEETING CANCEL," + token + ">");
                    // The reply names the meeting id and the client id.
                    Assert.Equal("MEETING CANCELLED," + id + ",client-1", client.Expect("MEETING CANCELLED"));
                    Assert.False(channel.Meetings.ContainsKey(id));
                }
            }
        }
    }
}
