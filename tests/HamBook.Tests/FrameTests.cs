using System.Threading;
using System.Threading.Tasks;
using HamBook.Radios;
using HamBook.Radios.Generic;
using Xunit;
using Ft891 = HamBook.Radios.Yaesu.FT_891;

namespace HamBook.Tests
{
    /// <summary>
    /// The status (IF, AI) and memory (MT, MR) frames.
    /// </summary>
    [Collection("Radio")]
    public class FrameTests
    {
        private readonly CatAssemblies _cat;

        public FrameTests(RadioFixture radio)
        {
            _cat = radio.Cat;
        }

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
            _cat.CatSet("FA", new object[] { 7030000 });
            _cat.CatSet("MD", new object[] { new Ft891.RadioMode("CW_1") });
            _cat.CatSet("MC", new object[] { "005" });

            var information = _cat.CatRead<Information>("IF", new object[] { });

            Assert.Equal(7030000, information.Frequency);
            Assert.Equal('3', information.RadioMode.Code);
            Assert.Equal("Memory", (string) information.Storage);
            Assert.Equal(5, information.RadioBank);
            Assert.Equal(CtcssMode.Off, information.Ctcss.Mode);
            Assert.Equal(PhaseMode.Simplex, information.Phase.Mode);
        }

        [Fact]
        public void AutoInformationParsesAStatusFrameAndRefusesAnotherAnswer()
        {
            Assert.True(_cat.CatParse("AI", new object[] { "IF012014074000-012310C51001;" }, out Information information));
            Assert.Equal(12, information.RadioBank);
            Assert.Equal(14074000, information.Frequency);
            Assert.Equal(ShiftDirection.MINUS_SHIFT, information.ClarifierDirection.Direction);
            Assert.Equal(123, information.ClarifierOffset);
            Assert.True(information.Clar);
            Assert.Equal("DATA_2", information.RadioMode.Name);
            Assert.Equal(5, (int) information.Storage);
            Assert.Equal(CtcssMode.EncDec, information.Ctcss.Mode);
            Assert.Equal(PhaseMode.PlusShift, information.Phase.Mode);

            Assert.False(_cat.CatParse("AI", new object[] { "AI1;" }, out Information _));
        }

        [Fact]
        public void MemoryReadGivesTheChannelWrittenWithMemoryTag()
        {
            _cat.CatWrite<MemoryChannel>("MT", new object[] { Channel("010", 14074000, "FT8") });

            var channel = _cat.CatRead<MemoryChannel>("MR", new object[] { "010" });

            Assert.Equal(14074000, channel.Frequency);
            Assert.Equal('2', channel.MemoryRadioMode.Code);
            Assert.True(channel.Tag);
            Assert.Equal("FT8", channel.Text);
        }

        [Fact]
        public async Task MemoryTagSetConfirmsAChannelWithShortText()
        {
            Assert.True(await _cat.CatSetAsync<MemoryChannel, bool>("MT", new object[] { Channel("011", 7074000, "FT8") }, CancellationToken.None));
            Assert.Equal("FT8", _cat.CatRead<MemoryChannel>("MT", new object[] { "011" }).Text);
        }
    }
}
