/*
 * Sets and reads back single-value FT-891 settings on the shared radio, reads status flags,
 * switches power, and turns menu values into the codes that EX takes. The power test that needs
 * cancelling or killing mid-call uses its own fixture, so the shared radio and port stay usable
 * for the other tests.
 */
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using Xunit;
using Ft891 = HamBook.Radios.Yaesu.FT_891;

namespace HamBook.Tests
{
    [Collection("Radio")]
    public class SettingsTests : RadioTest
    {
        public SettingsTests(RadioFixture radio) : base(radio) { }

        /// <summary>
        /// Sets through the async path, which must report true, then reads through the sync path,
        /// so each value exercises both.
        /// </summary>
        private async Task<T> SetAndRead<T>(string command, T value)
        {
            Assert.True(await Cat.CatSetAsync<T, bool>(command, new object[] { value }, CancellationToken.None));
            return Cat.CatRead<T>(command, None);
        }

        [Fact]
        public async Task SetsAndReadsBackEachSetting()
        {
            Assert.Equal(25, await SetAndRead("SQ", 25));
            // The default for SQ is the smallest squelch step.
            Assert.Equal(Ft891.Constants.SquelchMinStep, Cat.CatGetDefault<int>("SQ", None));
            Assert.Equal(50, await SetAndRead("PC", 50));
            Assert.Equal(IpoState.AMP, await SetAndRead("PA", IpoState.AMP));
            Assert.Equal(LockState.ON, await SetAndRead("LK", LockState.ON));
            Assert.Equal(LockState.OFF, await SetAndRead("LK", LockState.OFF));
            // SplitState is built from its name, and +5kHz reads back as state 2.
            Assert.Equal(2, (await SetAndRead("ST", new SplitState("+5kHz"))).State);
            Assert.Equal(TxState.ON, await SetAndRead("TX", TxState.ON));
            Assert.Equal(TxState.OFF, await SetAndRead("TX", TxState.OFF));
            Assert.Equal(TunerState.TUNER_ON, await SetAndRead("AC", TunerState.TUNER_ON));

            Cat.CatSet("SC", new object[] { ScanState.DOWN });
            Assert.Equal(ScanState.DOWN, Cat.CatRead<ScanState>("SC", None));
            Cat.CatSet("SC", new object[] { ScanState.OFF });
            Assert.Equal(ScanState.OFF, Cat.CatRead<ScanState>("SC", None));
        }

        [Fact]
        public void ReadsTheStatusFlags()
        {
            Assert.True(Cat.CatRead<bool>("ID", None));

            Assert.Equal(BusyState.OFF, Cat.CatRead<BusyState>("BY", None));
            // A literal BY10; parses to ON, while the live radio above reads OFF.
            Assert.True(Cat.CatParse("BY", new object[] { "BY10;" }, out BusyState busy));
            Assert.Equal(BusyState.ON, busy);

            Cat.CatSet("TX", new object[] { TxState.OFF });
            // With TX off, the RX LED flag reads true.
            Assert.True(Cat.CatRead<bool>("RI", new object[] { RadioInformationType.RX_LED }));
        }

        [Fact]
        public async Task SwitchesThePowerOffAndOn()
        {
            Assert.True(await Cat.CatSetAsync<PowerState, bool>("PS", new object[] { PowerState.OFF }, CancellationToken.None));
            Assert.Equal(PowerState.OFF, await Cat.CatReadAsync<PowerState>("PS", None, CancellationToken.None));
            Assert.True(await Cat.CatSetAsync<PowerState, bool>("PS", new object[] { PowerState.ON }, CancellationToken.None));
            Assert.Equal(PowerState.ON, await Cat.CatReadAsync<PowerState>("PS", None, CancellationToken.None));
        }

        [Fact]
        public async Task EndsAPowerCallThatIsCancelledOrLosesTheRadio()
        {
            // An own radio, so that a call left hanging holds neither the fixture's port nor its radio.
            using (var radio = new RadioFixture())
            {
                // Each call returns after its 1 s wake-up read; the cancel and the unplugging then
                // land in the 1.5 s wait before the command is sent.
                var read = radio.Cat.CatReadAsync<PowerState>("PS", None, new CancellationTokenSource(500).Token);
                // WhenAny returns the read task only if it finishes within 5 s of the 500 ms
                // cancel.
                Assert.Same(read, await Task.WhenAny(read, Task.Delay(5000)));
                await Assert.ThrowsAnyAsync<System.OperationCanceledException>(() => read);

                var set = radio.Cat.CatSetAsync<PowerState, bool>("PS", new object[] { PowerState.OFF }, CancellationToken.None);
                // SIGKILL removes the radio during the call. The set must then end with
                // IOException rather than hang.
                radio.Signal("KILL");
                Assert.Same(set, await Task.WhenAny(set, Task.Delay(5000)));
                await Assert.ThrowsAsync<System.IO.IOException>(() => set);
            }
        }

        [Fact]
        public void TurnsMenuValuesIntoCodesAndSetsThem()
        {
            var menu = RadioMenu.Create("Yaesu FT-891");
            // MenuToCAT maps a menu number and its display value to the code that EX sends. A
            // value outside the menu's list, such as "3.0" for 205, gives -1.
            Assert.Equal(3, menu.MenuToCAT(205, "2.0"));
            Assert.Equal(5, menu.MenuToCAT(403, "2.5"));
            Assert.Equal(1, menu.MenuToCAT(404, "1"));
            Assert.Equal(0, menu.MenuToCAT(513, "-20"));
            Assert.Equal(40, menu.MenuToCAT(513, "20"));
            Assert.Equal(1, menu.MenuToCAT(1302, "75"));
            Assert.Equal(2, menu.MenuToCAT(1406, "9"));
            Assert.Equal(-1, menu.MenuToCAT(205, "3.0"));
            Assert.Equal(7, menu.MenuToCAT(101, "7"));
            // Menu 101 passes a number straight through, and text that is not a number throws
            // ArgumentException.
            Assert.Throws<System.ArgumentException>(() => menu.MenuToCAT(101, "seven"));

            Cat.CatSet("EX", new object[] { 513, menu.MenuToCAT(513, "5") });
            // For 513, -20 maps to 0 and 20 to 40, one code per unit, so "5" gives 25, and EX
            // reads that code back.
            Assert.Equal(25, Cat.CatRead<int>("EX", new object[] { 513 }));
        }
    }
}
