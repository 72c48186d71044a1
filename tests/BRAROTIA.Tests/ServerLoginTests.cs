using BRAROTIA.License;
using Xunit;

namespace BRAROTIA.Tests
{
    public class ServerLoginTests
    {
        [Fact]
        public void RightPasswordLogsInAndCountsTheSession()
        {
            using (var server = new TestServer())
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    Assert.Equal("LOGIN SUCCESS,user", client.Login());
                    Assert.Equal(1, server.Server.Sessions.Count);
                }
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (var server = new TestServer())
            {
                server.Open();
                using (var client = new TestClient(server.Port))
                {
                    Assert.StartsWith("LOGIN FAILED", client.Login("user", "bad"));
                    Assert.Equal(0, server.Server.Sessions.Count);
                }
            }
        }
    }
}
