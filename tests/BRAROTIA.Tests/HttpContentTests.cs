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
            // Parses the raw request. The empty line ends the headers.
            request.AddValue(stream);
            var rendered = new StringStream();
            request.RenderToStream(rendered);
            Assert.StartsWith("GET /x?a=1 HTTP/1.1\r\n", rendered.StringData);
        }

        [Fact]
        public void Rfc2396ValuesAreUrlEncoded()
        {
            var parameters = new RequestParameters(UrlEncodingType.Rfc2396);
            parameters["q"] = "a&b";
            // '&' must be escaped as %26, or it would read as a separator between parameters.
            Assert.Equal("q=a%26b", parameters.Text);
        }

        [Fact]
        public void SignUrlSeparatesAnExistingQuery()
        {
            var parameters = new RequestParameters();
            parameters["b"] = "2";
            // The URL already has a query, so the parameters are joined with '&', not a second
            // '?'.
            Assert.Equal("http://h/p?a=1&b=2", parameters.SignUrl("http://h/p?a=1"));
        }
    }
}
