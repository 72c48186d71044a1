using System.IO;
using System.Text;
using BRAROTIA.Common;
using BRAROTIA.Connection;
using Xunit;

namespace BRAROTIA.Tests
{
    public class HttpContentTests
    {
        [Fact]
        public void ParsedRequestRendersWithItsQueryString()
        {
            var request = new HttpContent();
            var stream = new MemoryStream(Encoding.ASCII.GetBytes("GET /x?a=1 HTTP/1.1\r\nHost: h\r\n\r\n"));
            request.AddValue(stream);
            var rendered = new StringStream();
            request.RenderToStream(rendered);
            Assert.StartsWith("GET /x?a=1 HTTP/1.1\r\n", rendered.StringData);
        }

    }
}
