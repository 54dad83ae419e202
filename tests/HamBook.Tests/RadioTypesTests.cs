/*
 * Checks the per-radio factories and the small value types, with no radio needed. MemoryBanks,
 * RadioMode, MemoryRadioMode and RadioMenu build FT-891 instances from the radio name.
 * RadioStorage and SplitState parse only their exact names or known codes.
 */
using System.Linq;
using HamBook.Radios.Generic;
using Xunit;

namespace HamBook.Tests
{
    public class RadioTypesTests
    {
        private const string Radio = "Yaesu FT-891";

        [Fact]
        public void FactoriesCreateTheNamedRadiosTypes()
        {
            var banks = MemoryBanks.Create(Radio).GetMemoryBanks().ToList();
            // 117 banks are the 99 numbered channels 001 to 099 at indexes 0 to 98, followed by
            // the 18 channels P1L to P9U.
            Assert.Equal(117, banks.Count);
            Assert.Equal("001", banks.First());
            Assert.Equal("P1L", banks[99]);
            Assert.Equal("P9U", banks.Last());

            var mode = RadioMode.Create(Radio, 'C');
            Assert.Equal("DATA_2", mode.Name);
            Assert.Equal('C', mode.NameToCode(mode.Name));
            var memoryMode = MemoryRadioMode.Create(Radio, 'C');
            Assert.Equal("DATA-USB", memoryMode.Name);
            Assert.Equal('C', memoryMode.NameToCode(memoryMode.Name));
            // The memory-mode table has no entry for 'A', so CodeToName throws ArgumentException.
            Assert.Throws<System.ArgumentException>(() => memoryMode.CodeToName('A'));

            // For an unsupported radio name each factory returns null rather than throwing.
            Assert.Null(MemoryBanks.Create("Yaesu FT-991"));
            Assert.Null(RadioMode.Create("Yaesu FT-991", 'C'));
            Assert.Null(RadioMenu.Create("Yaesu FT-991"));
        }

        [Fact]
        public void StorageAndSplitStatesAcceptOnlyTheirNamesAndCodes()
        {
            Assert.True(RadioStorage.TryParse("Memory Tune", out var storage));
            Assert.Equal(2, storage.Storage);
            Assert.True(RadioStorage.TryParse(5, out storage));
            Assert.Equal("PMS", (string) storage);
            // Name matching is case-sensitive, and a failed parse sets the out value to null.
            Assert.False(RadioStorage.TryParse("memory", out storage));
            Assert.Null(storage);
            // Codes 2 and 5 parse, but 3 does not.
            Assert.False(RadioStorage.TryParse(3, out _));

            Assert.True(SplitState.TryParse("+5kHz", out var split));
            Assert.Equal(2, split.State);
            Assert.True(SplitState.TryParse(1, out split));
            Assert.Equal("On", (string) split);
            Assert.False(SplitState.TryParse("on", out split));
            Assert.Null(split);
            Assert.False(SplitState.TryParse(3, out _));
        }
    }
}
