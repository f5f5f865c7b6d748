/*
 * Decodes a PPI base header and selected PPI fields into a Header value. parsePpiPacket calls
 * parseBaseHeader once for the fixed header, then parseField for each collected field. Each step
 * returns a new Header that copies every value it does not decode from the one passed in, so
 * earlier results carry forward through the loop. Fields of other types, or too short for the
 * offsets read, return the input unchanged.
 */
using System;
using Microsoft.FSharp.Collections;
using PacketData.Utility;
using EndiannessType = PacketData.Model.Enum.EndiannessType;
using Field = PacketData.Model.Ppi.Field;
using Header = PacketData.Model.Ppi.Header;

namespace PacketData.Parser
{
    public static partial class PpiParserHelper
    {
        public static Header parseBaseHeader(IByteReader source, Header details)
        {
            // Consumes exactly 8 bytes in order: version, a flags byte, a 2-byte total length and
            // a 4-byte link type; parsePpiPacket counts these 8 bytes toward the length.
            byte[] v = source.ReadBytes(1, EndiannessType.LittleEndian);
            byte[] pad = source.ReadBytes(1, EndiannessType.LittleEndian);
            ushort length = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.LittleEndian));
            uint linkType = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.LittleEndian));

            // Only bit 0 of the flags byte is kept, as the aligned flag.
            bool aligned = (pad[0] & 1) == 1;
            return new Header(v[0], aligned, length, linkType, details.fcsPresent, details.fcsValid, details.dataRateMbps,
                              details.channel, details.antSignal, details.antNoise, details.ofdm, details.cck, details.twoGhz,
                              details.fiveGhz, details.greenfield, details.retransmit, details.channel40MHz, details.shortGuard);
        }

        internal static Header parseFieldType10(Header details, Field field)
        {
            // The highest offset read is 19, so data under 20 bytes leaves details unchanged
            // instead of throwing.
            if (field.data == null || field.data.Length < 20)
            {
                return details;
            }
            ushort bandwidthDesc = ByteConverters.bytesToUInt16(ArrayModule.GetSubArray(field.data, 8, 2));
            bool fcsPresent = (bandwidthDesc & 1) == 1;
            // True only when bits 2 and 3 (mask 12) are both clear.
            bool fcsIsBad = (bandwidthDesc & 12) < 4;
            // The 2-byte raw rate is halved, so a raw 108 gives 54.0.
            float dataRateMbps = Math.Max(0.0f, (float)ByteConverters.bytesToUInt32(ArrayModule.GetSubArray(field.data, 10, 2)) / 2.0f);

            // Bits 64, 32 and 128 of byte 14 give OFDM, CCK and 2 GHz, and bit 0 of byte 15 gives
            // 5 GHz.
            bool ofdm = (field.data[14] & 64) == 64;
            bool cck = (field.data[14] & 32) == 32;
            bool twoGhz = (field.data[14] & 128) == 128;
            bool fiveGhz = (field.data[15] & 1) == 1;

            // The channel comes from bytes 12 and 13, and bytes 18 and 19 are read as signed for
            // signal and noise, so a raw 200 becomes -56.
            return new Header(details.version, details.aligned, details.length, details.linkType, fcsPresent, fcsIsBad, dataRateMbps,
                              ByteConverters.bytesToUInt16(ArrayModule.GetSubArray(field.data, 12, 2)), // chanfreq
                              (short)(sbyte)ArrayModule.GetSubArray(field.data, 18, 1)[0],            // pwr
                              (short)(sbyte)ArrayModule.GetSubArray(field.data, 19, 1)[0],            // avgnoise
                              ofdm, cck, twoGhz, fiveGhz, details.greenfield, details.retransmit, details.channel40MHz, details.shortGuard);
        }

        internal static Header parseFieldType30(Header details, Field field)
        {
            if (field.data == null || field.data.Length < 1)
            {
                return details;
            }
            // Bit 0 is greenfield, bit 1 40 MHz, bit 2 short guard and bit 3 the retransmit
            // argument: 0x05 sets only greenfield and short guard.
            bool greenfield = (field.data[0] & 1) == 1;
            bool shortGuard = (field.data[0] & 4) == 4;
            bool channel40MHz = (field.data[0] & 2) == 2;
            return new Header(details.version, details.aligned, details.length, details.linkType, details.fcsPresent, details.fcsValid,
                              details.dataRateMbps, details.channel, details.antSignal, details.antNoise, details.ofdm, details.cck, details.twoGhz,
                              details.fiveGhz, greenfield, (field.data[0] & 8) == 8,
                              channel40MHz, shortGuard);
        }

        public static Header parseField(Field field, Header details)
        {
            // Type 2 goes to parseFieldType10 and types 3 and 4 to parseFieldType30;
            // parsePpiPacket also treats 3 and 4 as ending the header.
            switch (field.fieldType)
            {
                case 2:
                    return parseFieldType10(details, field);
                case 3:
                case 4:
                    return parseFieldType30(details, field);
                default:
                    return details;
            }
        }
    }
}
