/*
 * Models the capture formats as a closed set. The constructor is private, so Pcap and PcapNg are
 * the only instances; callers can switch on Tag or compare by reference. PacketSourceMetadata
 * pairs one of them with the file's byte order and its link types.
 */
using System.Collections.Generic;

namespace PacketData.Model.Enum
{
    /// <summary>
    /// The capture file formats: a closed set of cases told apart by Tag.
    /// </summary>
    public sealed class PacketSourceTypeReal
    {
        public static class Tags
        {
            public const int Pcap = 0;
            public const int PcapNg = 1;
        }

        /// <summary>
        /// Private, so no code outside this class can make a third case or a second Pcap with the
        /// same tag.
        /// </summary>
        private PacketSourceTypeReal(int tag)
        {
            Tag = tag;
        }

        public int Tag { get; }

        internal static readonly PacketSourceTypeReal Pcap = new PacketSourceTypeReal(Tags.Pcap);
        internal static readonly PacketSourceTypeReal PcapNg = new PacketSourceTypeReal(Tags.PcapNg);
    }

    /// <summary>
    /// Public way to reach the two cases, because their fields are internal to this assembly.
    /// </summary>
    public static class PacketSourceType
    {
        public static PacketSourceTypeReal Pcap => PacketSourceTypeReal.Pcap;
        public static PacketSourceTypeReal PcapNg => PacketSourceTypeReal.PcapNg;
    }
}

namespace PacketData.Model
{
    using PacketData.Model.Enum;

    /// <summary>
    /// What the file header tells about the packets that follow it.
    /// </summary>
    public sealed class PacketSourceMetadata
    {
        public PacketSourceMetadata(PacketSourceTypeReal packetType, EndiannessType endianness, IEnumerable<LinkType> linkTypes)
        {
            PacketType = packetType;
            Endianness = endianness;
            LinkTypes = linkTypes;
        }

        public PacketSourceTypeReal PacketType { get; }
        public EndiannessType Endianness { get; }
        /// <summary>
        /// Stored as given, without a copy, so a lazy sequence passed in is run again each time
        /// this is enumerated.
        /// </summary>
        public IEnumerable<LinkType> LinkTypes { get; }
    }
}
