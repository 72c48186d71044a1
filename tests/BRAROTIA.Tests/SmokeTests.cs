using Xunit;

namespace BRAROTIA.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs()
        {
            Assert.Equal("a", new BRAROTIA.Common.StringStream { StringData = "a" }.StringData);
        }
    }
}
