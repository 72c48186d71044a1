using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace BRAROTIA.Tests
{
    public class WebClientTests
    {
        [Fact]
        public async Task ServesThePageAndTheGeneratedDefaults()
        {
            using (var server = new TestServer())
            using (var http = new HttpClient())
            {
                // The server is opened before any request is made, and the base address is built
                // from its port afterwards.
                server.Open();
                var root = "http://127.0.0.1:" + server.Port;
                Assert.Contains("/scripts/WebMachine.js", await http.GetStringAsync(root + "/index.html"));
                // Only the prefix is checked, so the rest of the generated defaults can change
                // without breaking this test.
                Assert.StartsWith("var brarotiaDefaults={transfertypes:", await http.GetStringAsync(root + "/scripts/defaults.js"));
            }
        }
    }
}
