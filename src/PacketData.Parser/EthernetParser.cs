/*
 * Parses Ethernet-framed packet records whose payload carries another capture header, and hands
 * each one to a PPI or Peek parser. parseEthernetEncapsulatedPacket checks the length and type
 * field. parseUdpPacket then skips 28 more bytes and peeks a 24-byte header, and
 * parseCaptureHeaderPacket tries the formats that are left. Each branch that hands off rebuilds
 * pd.PacketNavigation so the lengths shrink and ParserOffset grows by the bytes consumed. Anything
 * unrecognized goes to PpiParser.readUntilEndOfUnParseablePacket with the count of bytes already
 * read.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using PD = PacketData.Model.PacketDescriptor;
using Enm = PacketData.Model.Enum;
using BReader = PacketData.Utility.IByteReader;
using ByteConvert = PacketData.Utility.ByteConverters;

namespace PacketData.Parser
{
    [AutoOpen]
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class EthernetParser
    {
        /// <summary>
        /// Tries three tests in order on fields already decoded from the peeked header: equal
        /// 16-bit lengths with 62 + length equal to the original packet length, then equal 32-bit
        /// lengths with 58 + length equal to it, then the signature. For example, shortLengthA =
        /// shortLengthB = 100 matches when OriginalPacketLength is 162. The first match wins, so a
        /// header that passes more than one test goes to the earlier parser.
        /// </summary>
        internal static Tuple<PD, BReader> parseCaptureHeaderPacket(
            BReader         reader,
            PD              pd,
            uint            signature,
            ushort          shortLengthA,
            ushort          shortLengthB,
            uint            longLengthA,
            uint            longLengthB)
        {
            PacketData.Model.PacketNavigation navigation = pd.PacketNavigation;
            if (shortLengthA == shortLengthB && 62 + shortLengthA == navigation.OriginalPacketLength)
            {
                // Each matching branch removes the 42 bytes already consumed (14 Ethernet bytes
                // plus 28 skipped) from both lengths and adds them to ParserOffset, leaving
                // TotalRecordLength and UnParseable as they were. The header was only peeked, so
                // the next parser reads it from its start.
                pd.PacketNavigation = new PacketData.Model.PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - 42, navigation.CapturedPacketLength - 42, navigation.ParserOffset + 42, navigation.UnParseable);
                return PeekParser.parsePeekv1Packet(reader, pd);
            }
            // The sum is formed in uint and then cast to int before it is compared with
            // OriginalPacketLength.
            if (longLengthB == longLengthA && (int)(58U + longLengthB) == navigation.OriginalPacketLength)
            {
                pd.PacketNavigation = new PacketData.Model.PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - 42, navigation.CapturedPacketLength - 42, navigation.ParserOffset + 42, navigation.UnParseable);
                return PeekParser.parseType0OrType3Packet(reader, pd);
            }
            if (signature == 1178817089U)
            {
                pd.PacketNavigation = new PacketData.Model.PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - 42, navigation.CapturedPacketLength - 42, navigation.ParserOffset + 42, navigation.UnParseable);
                return PeekParser.parseAirmagnetPacket(reader, pd);
            }
            // No test matched, so the record is consumed as unparseable; 42 is the number of bytes
            // of this packet already read.
            return PpiParser.readUntilEndOfUnParseablePacket(reader, pd, 42);
        }

        /// <summary>
        /// Skips 28 bytes past the Ethernet header, then peeks 24 bytes without consuming them and
        /// decodes them at fixed offsets. The four length fields have their bytes reversed before
        /// conversion, unlike signature and linkType. Checks run in this order: PPI, then signature
        /// with header[4], then parseCaptureHeaderPacket for the rest.
        /// </summary>
        internal static Tuple<PD, BReader> parseUdpPacket(
            BReader reader,
            PD pd)
        {
            reader.ReadBytes(28, Enm.EndiannessType.LittleEndian);
            byte[] header = reader.PeekBytes(24, Enm.EndiannessType.LittleEndian);
            uint signature = ByteConvert.bytesToUInt32(ArrayModule.GetSubArray<byte>(header, 0, 4));
            uint linkType = ByteConvert.bytesToUInt32(ArrayModule.GetSubArray<byte>(header, 20, 4));
            ushort shortLengthA = ByteConvert.bytesToUInt16(ArrayModule.Reverse<byte>(ArrayModule.GetSubArray<byte>(header, 2, 2)));
            ushort shortLengthB = ByteConvert.bytesToUInt16(ArrayModule.Reverse<byte>(ArrayModule.GetSubArray<byte>(header, 4, 2)));
            uint longLengthA = ByteConvert.bytesToUInt32(ArrayModule.Reverse<byte>(ArrayModule.GetSubArray<byte>(header, 8, 4)));
            uint longLengthB = ByteConvert.bytesToUInt32(ArrayModule.Reverse<byte>(ArrayModule.GetSubArray<byte>(header, 12, 4)));
            PacketData.Model.PacketNavigation navigation = pd.PacketNavigation;
            // The PPI branch also needs at least 84 captured bytes and consumes the first 16
            // peeked bytes. It therefore subtracts 42 + 16 = 58 from both lengths and advances
            // ParserOffset by 58; the other branches leave the peeked header unread.
            if (header[16] == 0 && linkType == 105U && navigation.CapturedPacketLength >= 84)
            {
                reader.ReadBytes(16, Enm.EndiannessType.LittleEndian);
                pd.PacketNavigation = new PacketData.Model.PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - 42 - 16, navigation.CapturedPacketLength - 42 - 16, navigation.ParserOffset + 42 + 16, navigation.UnParseable);
                return PpiParser.parsePpiPacket(reader, pd);
            }
            // header[4] is also the first byte of the range decoded as shortLengthB.
            if (signature == 3450601216U && header[4] == 2)
            {
                pd.PacketNavigation = new PacketData.Model.PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength - 42, navigation.CapturedPacketLength - 42, navigation.ParserOffset + 42, navigation.UnParseable);
                return PeekParser.parsePeekv2Packet(reader, pd);
            }
            return parseCaptureHeaderPacket(reader, pd, signature, shortLengthA, shortLengthB, longLengthA, longLengthB);
        }

        /// <summary>
        /// Chosen by Pcap.parsePcapPacketHeader for Ethernet link-type records; it returns the
        /// updated descriptor with the reader.
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
          1,
          1
        })]
        public static Tuple<PD, BReader> parseEthernetEncapsulatedPacket(BReader source, PD pd)
        {
            // Records of 68 captured bytes or fewer are skipped whole with nothing read. Anything
            // longer has room for the 14 + 28 bytes read and the 24 bytes peeked later, 66 in all.
            if (pd.PacketNavigation.CapturedPacketLength <= 68)
            {
                return PpiParser.readUntilEndOfUnParseablePacket(source, pd, 0);
            }
            byte[] macaddresses = source.ReadBytes(12, Enm.EndiannessType.LittleEndian);
            ushort ethType = ByteConvert.bytesToUInt16(source.ReadBytes(2, Enm.EndiannessType.LittleEndian));
            // The two bytes after the addresses are converted and compared with 8. Any other value
            // sends the record to the unparseable path with 14 bytes already consumed.
            if (ethType != 8)
            {
                return PpiParser.readUntilEndOfUnParseablePacket(source, pd, 14);
            }
            return EthernetParser.parseUdpPacket(source, pd);
        }
    }
}
