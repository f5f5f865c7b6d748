using System;
using PacketData.Model;
using PacketData.Utility;
using EndiannessType = PacketData.Model.Enum.EndiannessType;
using RadioTapHeader = PacketData.Model.RadioTapHeader.RadioTapHeader;

namespace PacketData.Parser
{
    /// <summary>
    /// Reading radiotap fields: each field starts at a multiple of its alignment, counted from the
    /// start of the header, and radiotapAlignment is that running count.
    /// </summary>
    public static partial class RadioTapHelper
    {
        /// <summary>
        /// Skips the padding that aligns the field, then reads it. The header returned counts the
        /// padding but not the field.
        /// </summary>
        public static Tuple<byte[], RadioTapHeader> readBytesWithAlignment(IByteReader source, int size, int alignment, RadioTapHeader rth)
        {
            int padding = (alignment - rth.radiotapAlignment % alignment) % alignment;
            byte[] bytes = source.ReadBytes(size, padding, false);
            return new Tuple<byte[], RadioTapHeader>(bytes, incrementRadioTapAlignment(padding, rth));
        }

        public static RadioTapHeader incrementRadioTapAlignment(int count, RadioTapHeader rth)
        {
            return rth with { radiotapAlignment = rth.radiotapAlignment + count };
        }

        public static RadioTapHeader skipBytesWithAlignment(IByteReader source, int size, int alignment, RadioTapHeader rth)
        {
            return readField(source, size, alignment, rth).Item2;
        }

        private static Tuple<byte[], RadioTapHeader> readField(IByteReader source, int size, int alignment, RadioTapHeader rth)
        {
            var result = readBytesWithAlignment(source, size, alignment, rth);
            return new Tuple<byte[], RadioTapHeader>(result.Item1, incrementRadioTapAlignment(size, result.Item2));
        }

        /// <summary>
        /// The legacy rate, in units of 500 kbps.
        /// </summary>
        public static RadioTapHeader parseRate(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 1, 1, rth);
            return field.Item2 with { dataRateMbps = field.Item1[0] };
        }

        /// <summary>
        /// Frequency in MHz, then the channel flags.
        /// </summary>
        public static RadioTapHeader parseChannel(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 4, 2, rth);
            return field.Item2 with
            {
                channelPresent = true,
                channelFrequency = ByteConverters.bytesToUInt16(field.Item1),
                channelFlags = ByteConverters.bytesToUInt16(field.Item1[2..])
            };
        }

        /// <summary>
        /// A signal in dB over an arbitrary reference; it is the RSSI only where no dBm signal
        /// came before it.
        /// </summary>
        public static RadioTapHeader parseDbAntennaSignal(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 1, 1, rth);
            return rth.rssi != 0 ? field.Item2 : field.Item2 with { rssi = -field.Item1[0] };
        }

        /// <summary>
        /// Flags, frequency, channel number and maximum power.
        /// </summary>
        public static RadioTapHeader parseXChannel(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 8, 4, rth);
            byte[] data = field.Item1;
            return field.Item2 with
            {
                xChannelPresent = true,
                xChannelFlags = ByteConverters.bytesToUInt32(data),
                xChannelFrequency = ByteConverters.bytesToUInt16(data[4..]),
                xChannelNumber = data[6],
                xChannelMaxPower = data[7]
            };
        }

        /// <summary>
        /// Known, flags and MCS index.
        /// </summary>
        public static RadioTapHeader parseHtMcs(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 3, 1, rth);
            return field.Item2 with { htPresent = true, htKnown = field.Item1[0], htFlags = field.Item1[1], htMcs = field.Item1[2] };
        }

        /// <summary>
        /// Known, flags, bandwidth, an MCS and NSS byte per user, then coding, group and partial
        /// AID, which are not kept.
        /// </summary>
        public static RadioTapHeader parseVhtMcs(IByteReader source, RadioTapHeader rth)
        {
            var field = readField(source, 12, 2, rth);
            byte[] data = field.Item1;
            return field.Item2 with
            {
                vhtPresent = true,
                vhtKnown = ByteConverters.bytesToUInt16(data),
                vhtFlags = data[2],
                vhtBandwidth = data[3],
                vhtMcsNss = ByteConverters.bytesToUInt32(data[4..])
            };
        }

        /// <summary>
        /// The MCS (high four bits) and NSS (low four bits) byte of one user.
        /// </summary>
        public static int extractNssMcs(RadioTapHeader rth, int user)
        {
            return (int)((rth.vhtMcsNss >> (8 * user)) & 0xFFu);
        }

        /// <summary>
        /// Skips what is left of the header after the fields that were read.
        /// </summary>
        public static RadioTapHeader skipToEndOfRadioTap(RadioTapHeader rth, IByteReader source)
        {
            int remaining = rth.radiotapTotalLength - rth.radiotapAlignment;
            if (remaining > 0)
            {
                source.ReadBytes(0, remaining, false);
            }
            return rth with { radiotapAlignment = Math.Max(rth.radiotapAlignment, rth.radiotapTotalLength) };
        }

        /// <summary>
        /// The channel number of a frequency in MHz, in the 2.4 GHz and 5 GHz bands.
        /// </summary>
        public static int channelFromFrequency(int frequencyMhz)
        {
            if (frequencyMhz == 2484)
            {
                return 14;
            }
            if (frequencyMhz >= 2407 && frequencyMhz < 2484)
            {
                return (frequencyMhz - 2407) / 5;
            }
            if (frequencyMhz >= 5000 && frequencyMhz < 6000)
            {
                return (frequencyMhz - 5000) / 5;
            }
            return 0;
        }

        /// <summary>
        /// The PLCP values of the flags, rate, channel and signal fields; then the extended
        /// channel, HT and VHT fields where the header has them.
        /// </summary>
        public static void populatePacketDescriptor(RadioTapHeader rth, PacketDescriptor pd)
        {
            uint flags = rth.radiotapFlags;
            uint channelFlags = rth.channelFlags;
            float rate = resolveDataRateWithSpecialCases(rth);
            PlcpInfo plcp = pd.PlcpInfo;
            pd.PlcpInfo = new PlcpInfo((flags & 0x02u) != 0u, (flags & 0x04u) != 0u, (flags & 0x10u) != 0u, (flags & 0x40u) != 0u,
                                       (flags & 0x80u) != 0u, rate, channelFromFrequency((int)rth.channelFrequency), (int)rth.channelFrequency,
                                       (channelFlags & 0x10u) != 0u, (channelFlags & 0x20u) != 0u, (channelFlags & 0x40u) != 0u,
                                       (channelFlags & 0x80u) != 0u, (channelFlags & 0x100u) != 0u, (channelFlags & 0x400u) != 0u,
                                       plcp.HtBonded, plcp.HtSecondaryAbove, rth.rssi, plcp.HtBandwidth, plcp.HtShortGi, plcp.HtGreenfield,
                                       plcp.HtMcs, plcp.HtNss, plcp.VhtBandwidth, plcp.VhtShortGi, plcp.VhtMcsNss0, plcp.VhtMcsNss1,
                                       plcp.VhtMcsNss2, plcp.VhtMcsNss3);
            pd.DataRateMbps = rate;
            extractXChannelIntoPd(rth, pd);
            extractHtMscIntoPd(rth, pd);
            extractVhtMcsIntoPd(rth, pd);
        }
    }
}
