using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios;
using Xunit;

namespace HamBook.Tests
{
    [Collection("Radio")]
    public class VfoTests
    {
        private static readonly object[] None = { };
        private readonly CatAssemblies _cat;

        public VfoTests(RadioFixture radio)
        {
            _cat = radio.Cat;
        }

        [Fact]
        public async Task SetsAndReadsBothVfoFrequencies()
        {
            _cat.CatSet("FA", new object[] { 7074000 });
            Assert.Equal(7074000, _cat.CatRead<int>("FA", None));

            Assert.True(await _cat.CatSetAsync<int, bool>("FB", new object[] { 14074000 }, CancellationToken.None));
            Assert.Equal(14074000, await _cat.CatReadAsync<int>("FB", None, CancellationToken.None));
        }
    }
}
