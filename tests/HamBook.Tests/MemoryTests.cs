/*
 * Covers FT-891 memory channels: selecting and stepping them, storing VFO-A into one, MemoryTune's
 * walk over them, and an XML round trip. The MemoryTune tests inspect the commands that the radio
 * process logs on stderr (Radio.Commands) to check the order of channel selects and AC commands.
 * One of them builds its own fixture because it has to freeze the radio.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using HamBook.Radios.Generic;
using Xunit;
using Ft891 = HamBook.Radios.Yaesu.FT_891;

namespace HamBook.Tests
{
    [Collection("Radio")]
    public class MemoryTests : RadioTest
    {
        public MemoryTests(RadioFixture radio) : base(radio) { }

        [Fact]
        public void SelectsStepsAndStoresMemoryChannels()
        {
            Cat.CatSet("MC", new object[] { "007" });
            Assert.Equal("007", Cat.CatRead<string>("MC", None));

            Cat.CatSet("MC", new object[] { "099" });
            // The channel after 099 is P1L, the same order that MemoryBanks gives. Stepping down
            // returns to 099.
            Cat.CatWrite<ChannelDirection>("CH", new object[] { ChannelDirection.CHANNEL_UP });
            Assert.Equal("P1L", Cat.CatRead<string>("MC", None));
            Cat.CatWrite<ChannelDirection>("CH", new object[] { ChannelDirection.CHANNEL_DOWN });
            Assert.Equal("099", Cat.CatRead<string>("MC", None));

            Cat.CatSet("MC", new object[] { "020" });
            Cat.CatSet("FA", new object[] { 3573000 });
            Cat.CatSet("MD", new object[] { new Ft891.RadioMode("DATA_2") });
            // VM stores VFO-A's frequency and mode into the selected channel 020.
            Cat.CatSet("VM", None);
            var channel = Cat.CatRead<MemoryChannel>("MT", new object[] { "020" });
            Assert.Equal(3573000, channel.Frequency);
            // The mode set as DATA_2 comes back under its memory-table name DATA-USB; both use
            // code C.
            Assert.Equal("DATA-USB", channel.MemoryRadioMode.Name);
        }

        [Fact]
        public async Task StoresVfoAInTheSelectedChannelAsynchronously()
        {
            Cat.CatSet("MC", new object[] { "031" });
            Cat.CatSet("FA", new object[] { 10136000 });
            await Cat.CatWriteAsync("VM", None, CancellationToken.None);
            Assert.Equal(10136000, Cat.CatRead<MemoryChannel>("MT", new object[] { "031" }).Frequency);
        }

        [Fact]
        public void MemoryTuneSelectsEachChannelAndTunesItUntilStopped()
        {
            // Commands logged before this point belong to earlier tests, and skipping them limits
            // the checks to this run.
            var start = Radio.Commands.Length;
            var memoryTune = new MemoryTune(Cat, Radio.Port, new Configuration.Configuration { Radio = "Yaesu FT-891" });
            memoryTune.Start();
            // Polls at most 200 times 100 ms, or 20 s, for the walk to select channel 002.
            for (var i = 0; i < 200 && !Radio.Commands.Skip(start).Contains("MC002;"); i++)
            {
                Thread.Sleep(100);
            }
            // Stops while the walk waits for the tuner on channel 002.
            Thread.Sleep(500);
            memoryTune.Stop();
            // The 5 s pause would give a walk that kept running time to send MC003;, so its
            // absence below shows that Stop ended the walk.
            Thread.Sleep(5000);

            var commands = Radio.Commands.Skip(start).ToList();
            var order = new[] { "MC001;", "AC001;", "AC002;", "MC002;" }.Select(command => commands.IndexOf(command)).ToArray();
            // IndexOf gives -1 for a missing command, which fails either order[0] >= 0 or the
            // sorted check. The full log becomes the failure message.
            Assert.True(order[0] >= 0 && order.SequenceEqual(order.OrderBy(i => i)), string.Join(" ", commands));
            Assert.DoesNotContain("MC003;", commands);
        }

        [Fact]
        public void MemoryTuneStopWaitsForTheWalkToEnd()
        {
            // An own radio that freezes, so that the walk's first exchange waits the port's 1 s
            // timeout.
            using (var radio = new RadioFixture())
            {
                // SIGSTOP freezes the radio process, so the walk's first read waits out the port's
                // 1 s timeout.
                radio.Signal("STOP");
                var memoryTune = new MemoryTune(radio.Cat, radio.Port, new Configuration.Configuration { Radio = "Yaesu FT-891" });
                memoryTune.Start();
                // Polls for at most 5 s until the walk's exchange has opened the port.
                for (var i = 0; i < 50 && !radio.Port.IsOpen; i++)
                {
                    Thread.Sleep(100);
                }
                // Stop returns only after the walk ends, which is why the port is already closed
                // on the next line.
                memoryTune.Stop();
                // The walk's exchange has ended and closed the port, so a Start now cannot run
                // beside it.
                Assert.False(radio.Port.IsOpen);
            }
        }

        [Fact]
        public void SavesAMemoryChannelAsXmlAndLoadsItBack()
        {
            var channel = new Ft891.MemoryChannel
            {
                CurrentLocation = "P1U",
                Frequency = 145500000,
                MemoryRadioMode = new Ft891.MemoryRadioMode("FM"),
                Tag = true,
                Text = "CALLING"
            };
            // Serialising through MemoryChannelIndexed keeps both the index and the concrete
            // FT-891 channel type, as the asserts after loading show.
            var serializer = new XmlSerializer(typeof(MemoryChannelIndexed));
            var xml = new StringWriter();
            serializer.Serialize(xml, new MemoryChannelIndexed(7, channel));

            var loaded = (MemoryChannelIndexed) serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(7, loaded.Index);
            Assert.IsType<Ft891.MemoryChannel>(loaded.MemoryChannel);
            // The loaded object is a separate instance, so a true Equals shows the channel
            // compares by value.
            Assert.True(channel.Equals(loaded.MemoryChannel));
            Assert.Equal("FM", loaded.MemoryChannel.MemoryRadioMode.Name);
        }
    }
}
