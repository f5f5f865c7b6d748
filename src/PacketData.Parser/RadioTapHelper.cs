/*
 * Turns radiotap header values into the packet descriptor's PHY details and data rate. parseFlags
 * and parseDbmAntennaSignal each read one byte through readBytesWithAlignment and return a rebuilt
 * RadioTapHeader with the alignment advanced by one, rather than changing rth. The extract methods
 * change pd in place, replacing pd.PlcpInfo with a copy that alters only their own fields.
 * extractVhtMcsIntoPd falls back on pd.PlcpInfo.HtBandwidth, so its result depends on whether
 * extractHtMscIntoPd ran first. Each rate helper returns the caller's existing rate when the
 * bandwidth has no table.
 */
using System;
using RalnoVan.WiFi.Models;
using PacketData.Model;
using PacketData.Utility;
using EndiannessType = PacketData.Model.Enum.EndiannessType;
using RadioTapHeader = PacketData.Model.RadioTapHeader.RadioTapHeader;

namespace PacketData.Parser
{
    public static partial class RadioTapHelper
    {
        public static RadioTapHeader parseFlags(IByteReader source, RadioTapHeader rth)
        {
            // Reads one byte at a 1-byte alignment; Item2 carries any alignment change, and the
            // rebuilt header copies Item2 rather than rth.
            Tuple<byte[], RadioTapHeader> result = readBytesWithAlignment(source, 1, 1, rth);
            byte[] flags = result.Item1;
            RadioTapHeader newRth = result.Item2;
            return incrementRadioTapAlignment(1,
                new RadioTapHeader(newRth.radiotapAlignment, newRth.radiotapFixedLength, newRth.radiotapTotalLength, flags[0],
                                   newRth.dataRateMbps, newRth.rssi, newRth.channelPresent, newRth.channelFrequency, newRth.channelFlags,
                                   newRth.xChannelPresent, newRth.xChannelNumber, newRth.xChannelFrequency, newRth.xChannelFlags, newRth.xChannelMaxPower,
                                   newRth.htPresent, newRth.htKnown, newRth.htFlags, newRth.htMcs, newRth.vhtPresent, newRth.vhtKnown,
                                   newRth.vhtFlags, newRth.vhtMcsNss, newRth.vhtBandwidth));
        }

        public static RadioTapHeader parseDbmAntennaSignal(IByteReader source, RadioTapHeader rth)
        {
            Tuple<byte[], RadioTapHeader> result = readBytesWithAlignment(source, 1, 1, rth);
            // A raw 128 is -128 as sbyte, and Math.Abs throws OverflowException on sbyte.MinValue,
            // so it is first moved to 129, which reads as -127.
            byte guardedSignal = result.Item1[0] == 128 ? (byte)129 : result.Item1[0];
            // The result is zero or negative whatever the sign of the byte: 196 reads as -60 and
            // gives -60, while 10 gives -10.
            int rssi = Math.Abs((sbyte)guardedSignal) * -1;
            return incrementRadioTapAlignment(1,
                new RadioTapHeader(rth.radiotapAlignment, rth.radiotapFixedLength, rth.radiotapTotalLength, rth.radiotapFlags,
                                   rth.dataRateMbps, rssi, rth.channelPresent, rth.channelFrequency, rth.channelFlags,
                                   rth.xChannelPresent, rth.xChannelNumber, rth.xChannelFrequency, rth.xChannelFlags, rth.xChannelMaxPower,
                                   rth.htPresent, rth.htKnown, rth.htFlags, rth.htMcs, rth.vhtPresent, rth.vhtKnown,
                                   rth.vhtFlags, rth.vhtMcsNss, rth.vhtBandwidth));
        }

        /// <summary>
        /// Reads the first 4-byte present word, then one more 4-byte word for as long as the last
        /// word read has the high bit of its fourth byte set, so the stream ends just after the
        /// chain. Returns the first word and how many extra words were read: a first word with that
        /// bit set followed by one without gives count 1 and 8 bytes consumed.
        /// </summary>
        public static Tuple<uint, int> skipChainedPresentFields(IByteReader source)
        {
            byte[] bytes = source.ReadBytes(4, EndiannessType.LittleEndian);
            byte[] testBytes = bytes;
            int count = 0;
            while ((testBytes[3] & 128) > 0)
            {
                testBytes = source.ReadBytes(4, EndiannessType.LittleEndian);
                count = count + 1;
            }
            return new Tuple<uint, int>(ByteConverters.bytesToUInt32(bytes), count);
        }

        // Typing this as a tuple because it's associated with the filter, not with the model (important)
        public static Tuple<int, bool, bool> extractHtBandwidth(RadioTapHeader rth)
        {
            // Bit 0 of htKnown marks the bandwidth bits as valid; without it the result is (0,
            // false, false), a width extractHtDataRate has no table for, so the existing rate is
            // kept.
            if ((rth.htKnown & 1u) > 0u)
            {
                // Item1 is the width in MHz, Item2 the bonded flag and Item3 secondary-above, as
                // extractHtMscIntoPd reads them. The default branch can't be reached, since
                // masking with 3 leaves only 0 to 3.
                switch ((int)rth.htFlags & 3)
                {
                    case 0: return new Tuple<int, bool, bool>(20, false, false);
                    case 1: return new Tuple<int, bool, bool>(40, false, false);
                    case 2: return new Tuple<int, bool, bool>(40, true, false);
                    case 3: return new Tuple<int, bool, bool>(40, true, true);
                    default: throw new InvalidOperationException("Unexpected HT BW value");
                }
            }
            return new Tuple<int, bool, bool>(0, false, false);
        }

        public static int extractVhtBandwidth(RadioTapHeader rth, int existingBandwidth)
        {
            // Bit 6 of vhtKnown marks vhtBandwidth as valid; the low five bits pick the width, and
            // codes 26 to 31, or a clear bit 6, leave existingBandwidth in place.
            if ((rth.vhtKnown & 64u) > 0u)
            {
                switch ((int)rth.vhtBandwidth & 31)
                {
                    case 0:
                    case 2:
                    case 3:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 24:
                    case 25:
                        return 20;
                    case 1:
                    case 5:
                    case 6:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                        return 40;
                    case 4:
                    case 12:
                    case 13:
                        return 80;
                    case 11:
                        return 160;
                    default:
                        return existingBandwidth;
                }
            }
            return existingBandwidth;
        }

        public static void extractXChannelIntoPd(RadioTapHeader rth, PacketDescriptor pd)
        {
            if (rth.xChannelPresent)
            {
                // Three bits set the bonding pair: bonded needs 0x10000 clear and 0x20000 or
                // 0x40000 set, while secondary-above follows 0x20000 alone. So 0x20000 gives
                // bonded and above, but 0x30000 gives not bonded yet still above.
                bool notHt20 = (rth.xChannelFlags & 0x10000u) == 0u;
                bool ht40Upper = (rth.xChannelFlags & 0x20000u) != 0u;
                bool ht40Lower = (rth.xChannelFlags & 0x40000u) != 0u;
                // Lower bits map in argument order: 0x10 to Turbo, 0x20 CCK, 0x40 OFDM, 0x80 2
                // GHz, 0x100 5 GHz and 0x400 dynamic CCK-OFDM; every other PlcpInfo value is
                // copied from the current one.
                pd.PlcpInfo = new PlcpInfo(pd.PlcpInfo.ShortPreamble, pd.PlcpInfo.WepInUse, pd.PlcpInfo.FcsPresent,
                                           pd.PlcpInfo.FcsIsBad, pd.PlcpInfo.ShortGuardInterval, pd.PlcpInfo.DataRateMbps,
                                           (int)rth.xChannelNumber, (int)rth.xChannelFrequency, (rth.xChannelFlags & 0x00010u) != 0u,
                                           (rth.xChannelFlags & 0x00020u) != 0u, (rth.xChannelFlags & 0x00040u) != 0u,
                                           (rth.xChannelFlags & 0x00080u) != 0u, (rth.xChannelFlags & 0x00100u) != 0u,
                                           (rth.xChannelFlags & 0x00400u) != 0u,
                                           notHt20 && (ht40Upper || ht40Lower),
                                           ht40Upper,
                                           pd.PlcpInfo.Rssi, pd.PlcpInfo.HtBandwidth,
                                           pd.PlcpInfo.HtShortGi, pd.PlcpInfo.HtGreenfield, pd.PlcpInfo.HtMcs, pd.PlcpInfo.HtNss,
                                           pd.PlcpInfo.VhtBandwidth, pd.PlcpInfo.VhtShortGi, pd.PlcpInfo.VhtMcsNss0,
                                           pd.PlcpInfo.VhtMcsNss1, pd.PlcpInfo.VhtMcsNss2, pd.PlcpInfo.VhtMcsNss3);
            }
        }

        public static float extractHtDataRate(int bw, int htMcs, bool bonded, bool sgi, float existingRate)
        {
            // The HT MCS index packs the per-stream MCS in its low three bits and the stream value
            // above them: index 13 gives mcs 5 and streams 1.
            int mcs = htMcs % 8;
            int streams = htMcs >> 3;
            Tuple<float[,], float> tupleToUse;
            switch (bw)
            {
                case 20:
                    tupleToUse = new Tuple<float[,], float>(McsTable.Ht20Mhz, 1.0f);
                    break;
                // A bonded 40 MHz channel is priced as twice the 20 MHz table entry and an
                // unbonded one from the 40 MHz table; any other width, including the 0 from an
                // unknown HT bandwidth, keeps existingRate.
                case 40:
                    tupleToUse = bonded
                        ? new Tuple<float[,], float>(McsTable.Ht20Mhz, 2.0f)
                        : new Tuple<float[,], float>(McsTable.Ht40Mhz, 1.0f);
                    break;
                default:
                    tupleToUse = null;
                    break;
            }
            if (tupleToUse == null)
            {
                return existingRate;
            }
            return McsTable.GetSpeed(tupleToUse.Item1, mcs, streams, sgi) * tupleToUse.Item2;
        }

        public static void extractHtMscIntoPd(RadioTapHeader rth, PacketDescriptor pd)
        {
            if (rth.htPresent)
            {
                Tuple<int, bool, bool> htBandwidthValues = extractHtBandwidth(rth);
                int bandwidth = htBandwidthValues.Item1;
                bool bonded = htBandwidthValues.Item2;
                bool secondaryAbove = htBandwidthValues.Item3;
                // Short guard interval and greenfield each need both the htKnown bit marking the
                // flag valid and the flag itself in htFlags.
                bool shortGuardInterval = (rth.htKnown & 4u) != 0u && (rth.htFlags & 4u) != 0u;
                bool greenfield = (rth.htKnown & 8u) != 0u && (rth.htFlags & 8u) != 0u;
                // Bit 7 of htKnown adds 2 and bit 7 of htFlags adds 1, plus 1, giving 1 to 4: with
                // both set, 2 + 1 + 1 = 4. It is used only when htKnown bit 6 is set, otherwise
                // nss is 1. The rate below takes its streams from the MCS index, not from this
                // nss.
                int nssFromFlags = (((int)rth.htKnown & 128) >> 6) + (((int)rth.htFlags & 128) >> 7) + 1;
                int mcsi = (int)rth.htMcs;
                int nss = ((rth.htKnown & 64u) != 0u) ? nssFromFlags : 1;
                pd.PlcpInfo = new PlcpInfo(pd.PlcpInfo.ShortPreamble, pd.PlcpInfo.WepInUse, pd.PlcpInfo.FcsPresent,
                                           pd.PlcpInfo.FcsIsBad, pd.PlcpInfo.ShortGuardInterval, pd.PlcpInfo.DataRateMbps,
                                           pd.PlcpInfo.ChannelNumber, pd.PlcpInfo.ChannelFrequencyMhz, pd.PlcpInfo.Turbo,
                                           pd.PlcpInfo.CckEncoding, pd.PlcpInfo.OfdmEncoding, pd.PlcpInfo.TwoGhzChannel,
                                           pd.PlcpInfo.FiveGhzChannel, pd.PlcpInfo.DynamicCckOfdmEncoding, bonded,
                                           secondaryAbove, pd.PlcpInfo.Rssi, bandwidth, shortGuardInterval,
                                           greenfield, mcsi, nss, pd.PlcpInfo.VhtBandwidth, pd.PlcpInfo.VhtShortGi, pd.PlcpInfo.VhtMcsNss0,
                                           pd.PlcpInfo.VhtMcsNss1, pd.PlcpInfo.VhtMcsNss2, pd.PlcpInfo.VhtMcsNss3);
                // Runs after PlcpInfo is replaced and falls back on pd.DataRateMbps, so a width
                // with no table leaves the earlier rate.
                pd.DataRateMbps = extractHtDataRate(bandwidth, mcsi, bonded, shortGuardInterval, pd.DataRateMbps);
            }
        }

        public static float extractVhtDataRate(int bw, int mcs, int nss, bool sgi, float existingRate)
        {
            // nss counts from 1 and the table's stream index from 0, so nss 2 looks up streams 1.
            int streams = nss - 1;
            float[,] tableToUse;
            switch (bw)
            {
                case 20:
                    tableToUse = McsTable.Vht20Mhz;
                    break;
                case 40:
                    tableToUse = McsTable.Vht40Mhz;
                    break;
                case 80:
                    tableToUse = McsTable.Vht80Mhz;
                    break;
                case 160:
                    tableToUse = McsTable.Vht160Mhz;
                    break;
                default:
                    tableToUse = null;
                    break;
            }
            if (tableToUse == null)
            {
                return existingRate;
            }
            return McsTable.GetSpeed(tableToUse, mcs, streams, sgi);
        }

        public static void extractVhtMcsIntoPd(RadioTapHeader rth, PacketDescriptor pd)
        {
            if (rth.vhtPresent)
            {
                // Falls back on whatever HtBandwidth pd holds now, so running extractHtMscIntoPd
                // first lets an unknown VHT width inherit the HT width.
                int bandwidth = extractVhtBandwidth(rth, pd.PlcpInfo.HtBandwidth);
                int nssAndMcs = extractNssMcs(rth, 0);
                // Set only when bit 2 (value 4) is set in both vhtKnown and vhtFlags.
                bool shortGuardInterval = (rth.vhtKnown & 4u & (rth.vhtFlags & 4u)) != 0u;
                pd.PlcpInfo = new PlcpInfo(pd.PlcpInfo.ShortPreamble, pd.PlcpInfo.WepInUse, pd.PlcpInfo.FcsPresent,
                                           pd.PlcpInfo.FcsIsBad, pd.PlcpInfo.ShortGuardInterval, pd.PlcpInfo.DataRateMbps,
                                           pd.PlcpInfo.ChannelNumber, pd.PlcpInfo.ChannelFrequencyMhz, pd.PlcpInfo.Turbo,
                                           pd.PlcpInfo.CckEncoding, pd.PlcpInfo.OfdmEncoding, pd.PlcpInfo.TwoGhzChannel,
                                           pd.PlcpInfo.FiveGhzChannel, pd.PlcpInfo.DynamicCckOfdmEncoding, pd.PlcpInfo.HtBonded,
                                           pd.PlcpInfo.HtSecondaryAbove, pd.PlcpInfo.Rssi, pd.PlcpInfo.HtBandwidth,
                                           pd.PlcpInfo.HtShortGi, pd.PlcpInfo.HtGreenfield, pd.PlcpInfo.HtMcs, pd.PlcpInfo.HtNss,
                                           bandwidth, shortGuardInterval, nssAndMcs, extractNssMcs(rth, 1), extractNssMcs(rth, 2), extractNssMcs(rth, 3));
                // Only user 0's value drives the rate; its high nibble is the MCS and low nibble
                // the stream count, so 0x92 gives mcs 9 and nss 2. Users 1 to 3 are stored but not
                // used here.
                int mcs = nssAndMcs >> 4;
                int nss = nssAndMcs & 15;
                pd.DataRateMbps = extractVhtDataRate(bandwidth, mcs, nss, shortGuardInterval, pd.DataRateMbps);
            }
        }

        public static float resolveDataRateWithSpecialCases(RadioTapHeader rth)
        {
            uint rateFrom8bitUnsigned = rth.dataRateMbps;
            // With bit 7 set and an index under 32, the low seven bits are an HT MCS index looked
            // up in the 20 MHz table with a long guard interval: 0x85 gives mcs 5, streams 0.
            bool isMcsRate = (rateFrom8bitUnsigned & 0x80u) == 0x80u;
            int idx = (int)rateFrom8bitUnsigned & 0x7F;
            if (isMcsRate && idx < 32)
            {
                return McsTable.GetSpeed(McsTable.Ht20Mhz, idx % 8, idx >> 3, false);
            }
            // Otherwise the byte is a rate in half-megabit steps, so 22 gives 11.0; this includes
            // bit-7 values with an index of 32 or more, such as 168, which gives 84.0.
            return (float)rth.dataRateMbps / 2;
        }
    }
}
