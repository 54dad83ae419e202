using HamBook.Radios;
using RJCP.IO.Ports;
using Xunit;

namespace HamBook.Tests
{
    public class CatAssembliesTests
    {
        [Fact]
        public void LoadsTheHandlersOfTheNamedRadioOnly()
        {
            var port = new SerialPortStream("/nonexistent/port");
            using (var ft891 = new CatAssemblies(port, "Yaesu FT-891"))
            using (var other = new CatAssemblies(port, "yaesu ft-891"))
            {
                Assert.Equal(28, ft891.Count);
                Assert.Equal(0, other.Count);
            }
        }
    }
}
