/*
 * Pairs a memory channel with an integer position so the pair can be serialized to XML.
 */
using HamBook.Radios.Generic;
using System.Xml.Serialization;

namespace HamBook
{
    [XmlRoot(Namespace = "urn:hambook-memorychannelorganizerbank-schema", ElementName = "ArrayOfMemoryChannelOrganizerBank")]
    [XmlInclude(typeof(Radios.Yaesu.FT_891.MemoryChannel))]
    public class MemoryChannelIndexed
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when reading.
        /// </summary>
        public MemoryChannelIndexed() { }

        public MemoryChannelIndexed(int index, MemoryChannel memoryChannel)
            : this()
        {
            Index = index;
            MemoryChannel = memoryChannel;
        }

        public int Index { get; set; }
        public MemoryChannel MemoryChannel { get; set; }
    }
}
