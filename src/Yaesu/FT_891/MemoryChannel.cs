/*
 * FT-891 memory channel model that adds clarifier, CTCSS and phase fields to the generic channel
 * and is serialized under its own XML namespace. Equality looks only at fields the generic channel
 * shares.
 */
using System.Xml.Serialization;

using Generic = HamBook.Radios.Generic;

namespace HamBook.Radios.Yaesu.FT_891
{
    [Radio("Yaesu FT-891")]
    [XmlRoot(Namespace = "Yaesu FT-891")]
    public class MemoryChannel : Radios.Generic.MemoryChannel
    {
        public MemoryChannel()
        {
        }

        /// <summary>
        /// Copies only the five generic fields; clarifier offset, flag and direction, CTCSS and
        /// phase keep their defaults.
        /// </summary>
        public MemoryChannel(Radios.Generic.MemoryChannel channel)
        {
            CurrentLocation = channel.CurrentLocation;
            Frequency = channel.Frequency;
            MemoryRadioMode = channel.MemoryRadioMode;
            Tag = channel.Tag;
            Text = channel.Text;
        }

        public override string CurrentLocation { get; set; } = string.Empty;

        public int ClarifierOffset { get; set; }

        public bool Clar { get; set; }

        public Generic.ClarifierDirection ClarifierDirection { get; set; } = new Generic.ClarifierDirection(Generic.ShiftDirection.PLUS_SHIFT);

        public Generic.Ctcss Ctcss { get; set; } = new Generic.Ctcss(Generic.CtcssMode.Off);

        public Generic.Phase Phase { get; set; } = new Generic.Phase(Generic.PhaseMode.Simplex);

        public override int Frequency { get; set; }

        public override Generic.MemoryRadioMode MemoryRadioMode { get; set; }

        public override bool Tag { get; set; }

        public override string Text { get; set; } = string.Empty;

        /// <summary>
        /// Modes are compared by Code alone, and two channels that differ only in clarifier, CTCSS
        /// or phase settings count as equal.
        /// </summary>
        public override bool Equals(Radios.Generic.MemoryChannel other)
        {
            return
                CurrentLocation == other.CurrentLocation
                && Frequency == other.Frequency
                && MemoryRadioMode.Code == other.MemoryRadioMode.Code
                && Tag == other.Tag
                && Text == other.Text;
        }
    }
}
