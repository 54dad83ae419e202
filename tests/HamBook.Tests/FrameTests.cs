/*
 * Exercises the multi-field FT-891 frames: the IF and AI status frames decoded into Information,
 * and the MT and MR memory frames carried by MemoryChannel. Each test writes state to the shared
 * radio and then reads it back, or parses a literal answer. The asserts therefore rely only on
 * values written in the same test.
 */
using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios.Generic;
using Xunit;
using Ft891 = HamBook.Radios.Yaesu.FT_891;

namespace HamBook.Tests
{
    /// <summary>
    /// The status (IF, AI) and memory (MT, MR) frames.
    /// </summary>
    [Collection("Radio")]
    public class FrameTests : RadioTest
    {
        public FrameTests(RadioFixture radio) : base(radio) { }

        /// <summary>
        /// Builds an FT-891 channel in USB with the tag on. Tests pass it where the generic
        /// MemoryChannel is expected.
        /// </summary>
        private static Ft891.MemoryChannel Channel(string location, int frequency, string text) => new Ft891.MemoryChannel
        {
            CurrentLocation = location,
            Frequency = frequency,
            MemoryRadioMode = new Ft891.MemoryRadioMode("USB"),
            Tag = true,
            Text = text
        };

        [Fact]
        public void InformationReadGivesTheRadioState()
        {
            Cat.CatSet("FA", new object[] { 7030000 });
            Cat.CatSet("MD", new object[] { new Ft891.RadioMode("CW_1") });
            Cat.CatSet("MC", new object[] { "005" });

            var information = Cat.CatRead<Information>("IF", new object[] { });

            Assert.Equal(7030000, information.Frequency);
            // The mode is set by the name CW_1, but IF reports it by its one-character code, here
            // '3'.
            Assert.Equal('3', information.RadioMode.Code);
            Assert.Equal("Memory", (string) information.Storage);
            // Selecting channel 005 puts the radio in memory storage, and the channel comes back
            // as bank number 5.
            Assert.Equal(5, information.RadioBank);
            Assert.Equal(CtcssMode.Off, information.Ctcss.Mode);
            Assert.Equal(PhaseMode.Simplex, information.Phase.Mode);
        }

        [Fact]
        public void AutoInformationParsesAStatusFrameAndRefusesAnotherAnswer()
        {
            // Per the asserts below, 012 is the bank, 014074000 the frequency, -0123 the clarifier
            // direction and offset, C the DATA_2 mode and the 5 that follows the storage.
            Assert.True(Cat.CatParse("AI", new object[] { "IF012014074000-012310C51001;" }, out Information information));
            Assert.Equal(12, information.RadioBank);
            Assert.Equal(14074000, information.Frequency);
            Assert.Equal(ShiftDirection.MINUS_SHIFT, information.ClarifierDirection.Direction);
            Assert.Equal(123, information.ClarifierOffset);
            Assert.True(information.Clar);
            Assert.Equal("DATA_2", information.RadioMode.Name);
            Assert.Equal(5, (int) information.Storage);
            Assert.Equal(CtcssMode.EncDec, information.Ctcss.Mode);
            Assert.Equal(PhaseMode.PlusShift, information.Phase.Mode);

            // An AI1; answer is not a status frame, so CatParse returns false rather than
            // throwing.
            Assert.False(Cat.CatParse("AI", new object[] { "AI1;" }, out Information _));
        }

        [Fact]
        public void MemoryReadGivesTheChannelWrittenWithMemoryTag()
        {
            // MT writes the whole channel including its text, and MR then reads the same slot 010
            // back.
            Cat.CatWrite<MemoryChannel>("MT", new object[] { Channel("010", 14074000, "FT8") });

            var channel = Cat.CatRead<MemoryChannel>("MR", new object[] { "010" });

            Assert.Equal(14074000, channel.Frequency);
            // USB travels as memory-mode code '2'.
            Assert.Equal('2', channel.MemoryRadioMode.Code);
            Assert.True(channel.Tag);
            Assert.Equal("FT8", channel.Text);
        }

        [Fact]
        public async Task MemoryTagSetConfirmsAChannelWithShortText()
        {
            // CatSetAsync reports true on success. Reading MT for 011 then gives exactly "FT8", so
            // text shorter than the field comes back without padding.
            Assert.True(await Cat.CatSetAsync<MemoryChannel, bool>("MT", new object[] { Channel("011", 7074000, "FT8") }, CancellationToken.None));
            Assert.Equal("FT8", Cat.CatRead<MemoryChannel>("MT", new object[] { "011" }).Text);
        }
    }
}
