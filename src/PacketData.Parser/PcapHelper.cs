using System;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Pcap.Header;
using PacketData.Utility;

namespace PacketData.Parser
{
    public static class PcapHelper
    {
        private static byte[] field(byte[] bytes, int start, int length, EndiannessType endianness)
        {
            byte[] value = bytes[start..(start + length)];
            if (endianness == EndiannessType.BigEndian)
            {
                Array.Reverse(value);
            }
            return value;
        }

        /// <summary>
        /// The 20 bytes after the magic number: version, time zone, accuracy, snap length and link
        /// type, each in the file's byte order.
        /// </summary>
        public static GlobalHeader fillGlobalHeaderFromBytes(byte[] bytes, EndiannessType endianness)
        {
            return new GlobalHeader(0xA1B2C3D4u,
                ByteConverters.bytesToUInt16(field(bytes, 0, 2, endianness)),
                ByteConverters.bytesToUInt16(field(bytes, 2, 2, endianness)),
                ByteConverters.bytesToUInt32(field(bytes, 4, 4, endianness)),
                ByteConverters.bytesToUInt32(field(bytes, 8, 4, endianness)),
                ByteConverters.bytesToUInt32(field(bytes, 12, 4, endianness)),
                ByteConverters.bytesToUInt32(field(bytes, 16, 4, endianness)));
        }

        /// <summary>
        /// Moves the navigation past a capture header of the given length: the parser offset grows
        /// by it and the packet lengths shrink by it.
        /// </summary>
        public static void advanceNavigation(PacketDescriptor pd, int headerLength)
        {
            PacketNavigation navigation = pd.PacketNavigation;
            pd.PacketNavigation = new PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - headerLength,
                navigation.CapturedPacketLength - headerLength, navigation.ParserOffset + headerLength, navigation.UnParseable);
        }

        /// <summary>
        /// Reads to the end of the record, of which the parser offset and alreadyRead bytes have
        /// been consumed, and leaves the parser offset at the record's end.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> skipToEndOfRecord(PacketDescriptor pd, IByteReader source, int alreadyRead, bool unParseable)
        {
            PacketNavigation navigation = pd.PacketNavigation;
            int remaining = navigation.TotalRecordLength - navigation.ParserOffset - alreadyRead;
            if (remaining > 0)
            {
                source.ReadBytes(0, remaining, false);
            }
            pd.PacketNavigation = new PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength,
                navigation.CapturedPacketLength, navigation.TotalRecordLength, navigation.UnParseable || unParseable);
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }
    }
}
