/*
 * Parses an 802.11 radiotap header from a byte reader. parseRadioTapPacket reads the header,
 * copies its values into a PacketDescriptor and advances the descriptor's navigation by the
 * header's total length. parseRadioTapHeader reads the fixed prefix and the present-field words
 * and builds a header from default values. It then walks bits 0 through 21 of the present word in
 * ascending order, passing the header through parseRadioTapField for each bit. Every field handler
 * reads from or skips over the same reader, so the reader's position is shared state and the bit
 * order fixes which bytes each handler sees.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Utility;
using static PacketData.Parser.RadioTapEnums;
using System;

namespace PacketData.Parser
{
    public static class RadioTapParser
    {
        /// <summary>
        /// Reads the radiotap header into the descriptor's PLCP values and moves the navigation past
        /// the header.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parseRadioTapPacket(IByteReader source, PacketDescriptor pd)
        {
            // The header must be fully parsed before population and navigation use its values; the
            // reader is returned as it was passed in, now positioned after the header.
            var rth = parseRadioTapHeader(source);
            RadioTapHelper.populatePacketDescriptor(rth, pd);
            PcapHelper.advanceNavigation(pd, rth.radiotapTotalLength);
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }

        /// <summary>
        /// Dispatches one present-field value to its reader or skipper and returns the resulting
        /// header. Handlers given a size and alignment consume that many bytes after aligning. Any
        /// value without a case, such as two bits combined, throws UnknownRadioTapField.
        /// </summary>
        public static PacketData.Model.RadioTapHeader.RadioTapHeader parseRadioTapField(IByteReader source, PacketData.Model.RadioTapHeader.RadioTapHeader rth, RadioTapFields field)
        {
            switch (field)
            {
                // Reached when a present bit is clear and the computed value 0 equals NONE,
                // leaving both the reader and the header untouched.
                case RadioTapFields.NONE:
                    return rth;
                case RadioTapFields.TSFT:
                    // Unparsed fields are skipped by size and alignment; the third argument is
                    // the alignment, so a wrong value shifts all following fields.
                    return RadioTapHelper.skipBytesWithAlignment(source, 8, 8, rth);
                case RadioTapFields.FLAGS:
                    return RadioTapHelper.parseFlags(source, rth);
                case RadioTapFields.RATE:
                    return RadioTapHelper.parseRate(source, rth);
                case RadioTapFields.CHANNEL:
                    return RadioTapHelper.parseChannel(source, rth);
                case RadioTapFields.FHSS:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.DBM_ANTENNA_SIGNAL:
                    return RadioTapHelper.parseDbmAntennaSignal(source, rth);
                case RadioTapFields.DBM_ANTENNA_NOISE:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.LOCK_QUALITY:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.TX_ATTENUATION:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.DB_TX_ATTENUATION:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.DBM_TX_POWER:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.ANTENNA:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.DB_ANTENNA_SIGNAL:
                    return RadioTapHelper.parseDbAntennaSignal(source, rth);
                case RadioTapFields.DB_ANTENNA_NOISE:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.RX_FLAGS:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.TX_FLAGS:
                    return RadioTapHelper.skipBytesWithAlignment(source, 2, 2, rth);
                case RadioTapFields.RTS_RETRIES:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.DATA_RETRIES:
                    return RadioTapHelper.skipBytesWithAlignment(source, 1, 1, rth);
                case RadioTapFields.XCHANNEL:
                    return RadioTapHelper.parseXChannel(source, rth);
                case RadioTapFields.HT_MCS:
                    return RadioTapHelper.parseHtMcs(source, rth);
                case RadioTapFields.AMPDU_STATUS:
                    // Eight bytes aligned on 4: reference number, flags, delimiter CRC and a
                    // reserved byte.
                    return RadioTapHelper.skipBytesWithAlignment(source, 8, 4, rth);
                case RadioTapFields.VHT_MCS:
                    return RadioTapHelper.parseVhtMcs(source, rth);
                default:
                    throw new PacketData.Model.Exceptions.UnknownRadioTapField("Unknown radiotap field", null);
            }
        }

        public static PacketData.Model.RadioTapHeader.RadioTapHeader parseRadioTapHeader(IByteReader source)
        {
            // Throw out version and padding
            byte[] versionAndPadding = source.ReadBytes(2, PacketData.Model.Enum.EndiannessType.LittleEndian);
            // Read 2 bytes for length
            uint rthLength = ByteConverters.bytesToUInt32(source.ReadBytes(2, PacketData.Model.Enum.EndiannessType.LittleEndian));
            var fieldsAndChains = RadioTapHelper.skipChainedPresentFields(source);
            int numChains = fieldsAndChains.Item2;
            uint presentFields = fieldsAndChains.Item1;
            // Eight bytes cover version, padding, length and the first present word, and each
            // chain adds a four-byte word. For example, two chains give 8 + 2 * 4 = 16.
            int headerLength = 8 + numChains * 4;
            // The first three arguments are lengths; the rest start as Rth's static values and are
            // passed through the field handlers, which may change them.
            PacketData.Model.RadioTapHeader.RadioTapHeader rth = new PacketData.Model.RadioTapHeader.RadioTapHeader(
                headerLength,
                headerLength,
                (int)rthLength,
                PacketData.Model.RadioTapHeader.Rth.radiotapFlags,
                PacketData.Model.RadioTapHeader.Rth.dataRateMbps,
                PacketData.Model.RadioTapHeader.Rth.rssi,
                PacketData.Model.RadioTapHeader.Rth.channelPresent,
                PacketData.Model.RadioTapHeader.Rth.channelFrequency,
                PacketData.Model.RadioTapHeader.Rth.channelFlags,
                PacketData.Model.RadioTapHeader.Rth.xChannelPresent,
                PacketData.Model.RadioTapHeader.Rth.xChannelNumber,
                PacketData.Model.RadioTapHeader.Rth.xChannelFrequency,
                PacketData.Model.RadioTapHeader.Rth.xChannelFlags,
                PacketData.Model.RadioTapHeader.Rth.xChannelMaxPower,
                PacketData.Model.RadioTapHeader.Rth.htPresent,
                PacketData.Model.RadioTapHeader.Rth.htKnown,
                PacketData.Model.RadioTapHeader.Rth.htFlags,
                PacketData.Model.RadioTapHeader.Rth.htMcs,
                PacketData.Model.RadioTapHeader.Rth.vhtPresent,
                PacketData.Model.RadioTapHeader.Rth.vhtKnown,
                PacketData.Model.RadioTapHeader.Rth.vhtFlags,
                PacketData.Model.RadioTapHeader.Rth.vhtMcsNss,
                PacketData.Model.RadioTapHeader.Rth.vhtBandwidth);
            // Binds the reader so the loop only has to pass the header and the field.
            Func<PacketData.Model.RadioTapHeader.RadioTapHeader, RadioTapFields, PacketData.Model.RadioTapHeader.RadioTapHeader> parseMaskedBit = (x, y) => parseRadioTapField(source, x, y);
            // RangeInt32(0, 1, 21) yields 0 through 21 inclusive, which is 22 indices; bits above
            // 21 in presentFields are never examined here.
            var fieldIndices = SeqModule.ToList(Operators.CreateSequence(Operators.OperatorIntrinsics.RangeInt32(0, 1, 21)));

            // Parse masked fields, carrying the header through each field parser
            FSharpList<Unit> ignore = ListModule.Map(FSharpFunc<int, Unit>.FromConverter(x =>
            {
                // For x = 3, mask is 8, and field is 8 if bit 3 of presentFields is set and 0
                // otherwise. Set bits therefore reach their cases only if the enum members equal
                // their bit masks.
                int mask = 1 << x;
                int field = mask & (int)presentFields;
                // Reassigning the captured rth chains each handler's output into the next call.
                // ListModule.Map runs eagerly over the list in ascending bit order, which is the
                // order the fields are read from the buffer. The resulting list of unit values is
                // discarded.
                rth = parseMaskedBit(rth, (RadioTapFields)field);
                return null;
            }), fieldIndices);

            //Skip to end of radiotap header;
            return RadioTapHelper.skipToEndOfRadioTap(rth, source);
        }
    }
}
