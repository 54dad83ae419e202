/*
 * Checks VFO commands on the shared radio: FA and FB through both sync and async calls, the swap
 * and copy commands between the two VFOs, and the operating mode by name and code. AssertVfos
 * reads both frequencies after each step, so every step starts from the state the one before left.
 */
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using Xunit;
using Ft891 = HamBook.Radios.Yaesu.FT_891;

namespace HamBook.Tests
{
    [Collection("Radio")]
    public class VfoTests : RadioTest
    {
        public VfoTests(RadioFixture radio) : base(radio) { }

        [Fact]
        public async Task SetsAndReadsBothVfoFrequencies()
        {
            Cat.CatSet("FA", new object[] { 7100000 });
            Assert.Equal(7100000, Cat.CatRead<int>("FA", None));

            Assert.True(await Cat.CatSetAsync<int, bool>("FB", new object[] { 14100000 }, CancellationToken.None));
            Assert.Equal(14100000, await Cat.CatReadAsync<int>("FB", None, CancellationToken.None));
        }

        private void AssertVfos(int a, int b)
        {
            Assert.Equal(a, Cat.CatRead<int>("FA", None));
            Assert.Equal(b, Cat.CatRead<int>("FB", None));
        }

        [Fact]
        public async Task CopiesAndSwapsTheVfos()
        {
            Cat.CatSet("FA", new object[] { 7000000 });
            Cat.CatSet("FB", new object[] { 14000000 });
            // SV swaps A and B, and the second SV, sent asynchronously, swaps them back.
            Cat.CatSet("SV", None);
            AssertVfos(14000000, 7000000);
            await Cat.CatWriteAsync("SV", None, CancellationToken.None);
            AssertVfos(7000000, 14000000);
            // AB copies A into B, leaving both at 7 MHz.
            Cat.CatSet("AB", None);
            AssertVfos(7000000, 7000000);
            Cat.CatSet("FA", new object[] { 21000000 });
            Cat.CatSet("BA", None);
            // After FA moves to 21 MHz, BA copies B into A, so both read 7 MHz again.
            AssertVfos(7000000, 7000000);

            // BU and BD only have to be accepted, and their effect is not read back.
            Cat.CatSet("BU", None);
            Cat.CatSet("BD", None);
        }

        [Fact]
        public async Task SetsAndReadsTheOperatingMode()
        {
            Assert.True(await Cat.CatSetAsync<RadioMode, bool>("MD", new object[] { new Ft891.RadioMode("AM") }, CancellationToken.None));

            var mode = Cat.CatRead<RadioMode>("MD", None);
            // AM travels as code '5'.
            Assert.Equal('5', mode.Code);
            Assert.Equal("AM", mode.Name);
        }
    }
}
