/*
 * Reads a PPI header's fields as little-endian type, length and data triples and skips the padding
 * that puts each field on a 4-byte boundary. It then copies the decoded header values into the
 * descriptor's PLCP info and moves the navigation past the header.
 */
using System;
using PacketData.Model;
using PacketData.Utility;
using EndiannessType = PacketData.Model.Enum.EndiannessType;
using Field = PacketData.Model.Ppi.Field;
using Header = PacketData.Model.Ppi.Header;

namespace PacketData.Parser
{
    public static partial class PpiParserHelper
    {
        /// <summary>
        /// One field: its type, its data length and the data.
        /// </summary>
        public static Field collectField(IByteReader source)
        {
            // The type and the length are each two bytes, read without reversal and combined low
            // byte first, so 0x04 0x00 gives 4.
            ushort fieldType = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.LittleEndian));
            ushort length = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.LittleEndian));
            return new Field(fieldType, source.ReadBytes(length, EndiannessType.LittleEndian));
        }

        /// <summary>
        /// Fields start on 4-byte boundaries of the header: skips the padding after bytesRead.
        /// </summary>
        public static void seekToAlign(ushort bytesRead, IByteReader source)
        {
            // For 6 bytes read, 6 % 4 = 2 gives 2 bytes of padding; for 8, the outer % 4 turns 4
            // into 0, so nothing is read.
            int padding = (4 - bytesRead % 4) % 4;
            if (padding > 0)
            {
                source.ReadBytes(padding, EndiannessType.LittleEndian);
            }
        }

        /// <summary>
        /// The header's values into the PLCP values; the navigation moves past the header.
        /// </summary>
        public static PacketDescriptor populatePacketDescriptor(Header details, PacketDescriptor pd)
        {
            PlcpInfo p = pd.PlcpInfo;
            // Values the PPI header lacks, such as the preamble, WEP and MCS settings, are kept
            // from the current PLCP info. The HT bandwidth becomes 40 only for a 40 MHz channel;
            // otherwise it keeps its old value.
            pd.PlcpInfo = new PlcpInfo(p.ShortPreamble, p.WepInUse, details.fcsPresent, !details.fcsValid, details.shortGuard,
                                       details.dataRateMbps, RadioTapHelper.channelFromFrequency(details.channel), details.channel,
                                       p.Turbo, details.cck, details.ofdm, details.twoGhz, details.fiveGhz, p.DynamicCckOfdmEncoding,
                                       details.channel40MHz, p.HtSecondaryAbove, (sbyte)details.antSignal, details.channel40MHz ? 40 : p.HtBandwidth,
                                       details.shortGuard, details.greenfield, p.HtMcs, p.HtNss, p.VhtBandwidth, p.VhtShortGi,
                                       p.VhtMcsNss0, p.VhtMcsNss1, p.VhtMcsNss2, p.VhtMcsNss3);
            pd.DataRateMbps = details.dataRateMbps;
            PcapHelper.advanceNavigation(pd, details.length);
            return pd;
        }
    }
}
