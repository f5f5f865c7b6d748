/*
 * Strips one of several radio capture headers from the front of a packet and folds its rate,
 * channel and signal strength into the packet descriptor. Each public parse method reads its
 * header from the byte reader in a fixed layout. It then rebuilds PlcpInfo with all other fields
 * copied from the existing one and sets DataRateMbps from that new PlcpInfo. Finally it moves
 * PacketNavigation past the header, cutting the original and captured lengths and raising the
 * parser offset by the same amount. The descriptor is changed in place and returned together with
 * the same reader, which is left after the bytes the method consumed.
 */
namespace PacketData.Parser
{
  using System;
  using System.Linq;
  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Collections;

  using PacketData.Model;
  using PacketData.Model.Enum;
  using PacketData.Utility;

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class PeekParser
  {
      /// <summary>
      /// The rate in Mbps at which the packet's bits went out in the time the header gives in
      /// microseconds; 0 where no time is given.
      /// </summary>
      internal static float calculateRate(ushort packetLength, uint durationUs)
      {
          // Bits per microsecond equal megabits per second, so no scaling is needed: a 1500-byte
          // packet over 100 µs gives 12000 / 100 = 120 Mbps. A zero duration returns 0 instead of
          // the float infinity the division would give.
          return durationUs == 0 ? 0.0f : packetLength * 8.0f / durationUs;
      }

      /// <summary>
      /// Reads the version-2 header body as a run of mostly big-endian fields, 55 bytes in all. It
      /// keeps the header-length field, the channel number, the sub-RSSI byte, the packet length
      /// and the word passed to calculateRate as the duration. Only the rate, channel and RSSI in
      /// PlcpInfo change, and the navigation moves by the header-length field rather than by the 55
      /// bytes read.
      /// </summary>
      public static Tuple<PacketDescriptor,IByteReader> parsePeekv2Packet(IByteReader source, PacketDescriptor pd)
      {
          byte[] data = null;
          uint parserOffsetAdjustment = 0;

          // 1: Don't read the version - we have already done that
          data = source.ReadBytes(5, EndiannessType.LittleEndian);

          // 2:  Header length
          parserOffsetAdjustment = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.BigEndian));

          // 3: Timestamp
          uint pctTimeStamp = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.BigEndian));

          // 4: Packet Length
          ushort pktLen = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));

          // 5: Number of octets
          ushort numOctets = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));

          // 6: channel-number
          uint channelNumber = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.BigEndian));

          //7: dont read the fep-status
          data = source.ReadBytes(4, EndiannessType.LittleEndian);

          // 8: tx-status
          uint txStatus = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.BigEndian));

          // 9: Don't read mac-status, skip first 2 bytes
          data = source.ReadBytes(2, EndiannessType.LittleEndian);

          // 10: Sub RSSI
          short subrssi = source.ReadBytes(1, EndiannessType.BigEndian)[0];

          // 11 - MCS
          short mpcs = source.ReadBytes(1, EndiannessType.BigEndian)[0];

          // 12: Do not read the PTSF timer 
          data = source.ReadBytes(8, EndiannessType.LittleEndian);

          // 13: short-preamble, wep-in-use, short-gi, turbo
          // 14: cck-encoding, ofdm-encoding, 2 ghz, fcs_bad (crc_pass)
          UInt16 attribs1 = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));
          UInt16 attribs2 = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));

          // 15: Data rate in Mbs
          data = source.ReadBytes(1, EndiannessType.BigEndian);
          byte[] dataRateMbs = source.ReadBytes(1, EndiannessType.BigEndian);
          data = source.ReadBytes(8, EndiannessType.LittleEndian);

          // Compute the rate
          float rate = calculateRate(pktLen, txStatus);

          // Update the PlcpInfo
          PlcpInfo updatedPlcp = new PlcpInfo(
              pd.PlcpInfo.ShortPreamble,
              pd.PlcpInfo.WepInUse,  
              pd.PlcpInfo.FcsPresent,
              pd.PlcpInfo.FcsIsBad,
              pd.PlcpInfo.ShortGuardInterval,

              // update the dot11 rate
              rate,
              // update the channel
              (int)channelNumber,
              pd.PlcpInfo.ChannelFrequencyMhz,
              pd.PlcpInfo.Turbo,
              pd.PlcpInfo.CckEncoding,
              pd.PlcpInfo.OfdmEncoding,
              pd.PlcpInfo.TwoGhzChannel,
              pd.PlcpInfo.FiveGhzChannel,
              pd.PlcpInfo.DynamicCckOfdmEncoding,
              pd.PlcpInfo.HtBonded,
              pd.PlcpInfo.HtSecondaryAbove,

              subrssi,   // setting RSSI
              pd.PlcpInfo.HtBandwidth,
              pd.PlcpInfo.HtShortGi,
              pd.PlcpInfo.HtGreenfield,
              pd.PlcpInfo.HtMcs,
              pd.PlcpInfo.HtNss,
              pd.PlcpInfo.VhtBandwidth,
              pd.PlcpInfo.VhtShortGi,
              pd.PlcpInfo.VhtMcsNss0,
              pd.PlcpInfo.VhtMcsNss1,
              pd.PlcpInfo.VhtMcsNss2,
              pd.PlcpInfo.VhtMcsNss3);

          // DataRateMbps is read back from the new PlcpInfo so the descriptor's own rate and its
          // PlcpInfo agree.
          pd.PlcpInfo = updatedPlcp;
          pd.DataRateMbps = updatedPlcp.DataRateMbps;

          // Update the navigation - the header cannot extend beyond the captured bytes
          int headerLength = (int)Math.Min(parserOffsetAdjustment, (uint)Math.Max(pd.PacketNavigation.CapturedPacketLength, 0));
          // headerLength is the header-length field capped at the captured length, with a negative
          // captured length treated as 0. A field of 60 with 40 bytes captured gives 40, so the
          // captured length drops to 0 rather than below it.
          int updatedParserOffSet = pd.PacketNavigation.ParserOffset + headerLength;
          int updatedCapturedLength = pd.PacketNavigation.CapturedPacketLength-headerLength;

          // TotalRecordLength and UnParseable carry over, while the original and captured lengths
          // both shrink by headerLength so they describe only what follows the header.
          pd.PacketNavigation = new PacketNavigation(
              pd.PacketNavigation.TotalRecordLength,
              pd.PacketNavigation.OriginalPacketLength-headerLength,
              updatedCapturedLength,
              updatedParserOffSet,
              pd.PacketNavigation.UnParseable);

          return new Tuple<PacketDescriptor, IByteReader>(pd, source);
      }

      /// <summary>
      /// Reads a fixed 20-byte version-1 header as 1+1+2+2+1+1+8+1+1+2 bytes. The first byte is
      /// used as the RSSI, the byte after the 8-byte skip as the rate in half-megabit units, and
      /// the next byte as the channel number. Because the reads total 20, the 20-byte navigation
      /// step below matches what the reader consumed.
      /// </summary>
      public static Tuple<PacketDescriptor,IByteReader> parsePeekv1Packet(IByteReader source, PacketDescriptor pd)
      {
          // 1 - signal quality - skip until we get PTSF timer
          // 2 - signal the timer in microseconds
          byte[] data;

          // get the RSSI
          data = source.ReadBytes(1, EndiannessType.LittleEndian);
          int subrssi = (int)((data[0] >= 128) ? data[0] : data[0] * 0xFFFFFFFF);

          // read bytes until you get to the mcs to get the rate
          data = source.ReadBytes(1, EndiannessType.LittleEndian);
          ushort pktLen = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));
          ushort numOct = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.BigEndian));

          // read 1 byte, throw away
          data = source.ReadBytes(1, EndiannessType.LittleEndian);

          // Get the mcs
          byte mcs = source.ReadBytes(1, EndiannessType.LittleEndian)[0];

          // Throw away the next 8 bytes which is the PTSF Timer and basically a reserved field
          data = source.ReadBytes(8, EndiannessType.LittleEndian);

          // read the last 4 bytes
          byte dataRate = source.ReadBytes(1, EndiannessType.LittleEndian)[0];            // this is in units of 1/2 MBit/s
          byte channelInfo = source.ReadBytes(1, EndiannessType.LittleEndian)[0];

          // read the last 2 bytes and throw away
          data = source.ReadBytes(2, EndiannessType.LittleEndian);

          // Update the PlcpInfo
          PlcpInfo updatedPlcp = new PlcpInfo(
              pd.PlcpInfo.ShortPreamble,
              pd.PlcpInfo.WepInUse,  
              pd.PlcpInfo.FcsPresent,
              pd.PlcpInfo.FcsIsBad,
              pd.PlcpInfo.ShortGuardInterval,

              // update the dot11 rate
              dataRate / 2.0f,
              // update the channel
              channelInfo,
              pd.PlcpInfo.ChannelFrequencyMhz,
              pd.PlcpInfo.Turbo,
              pd.PlcpInfo.CckEncoding,
              pd.PlcpInfo.OfdmEncoding,
              pd.PlcpInfo.TwoGhzChannel,
              pd.PlcpInfo.FiveGhzChannel,
              pd.PlcpInfo.DynamicCckOfdmEncoding,
              pd.PlcpInfo.HtBonded,
              pd.PlcpInfo.HtSecondaryAbove,

              subrssi,   // setting RSSI
              pd.PlcpInfo.HtBandwidth,
              pd.PlcpInfo.HtShortGi,
              pd.PlcpInfo.HtGreenfield,
              pd.PlcpInfo.HtMcs,
              pd.PlcpInfo.HtNss,
              pd.PlcpInfo.VhtBandwidth,
              pd.PlcpInfo.VhtShortGi,
              pd.PlcpInfo.VhtMcsNss0,
              pd.PlcpInfo.VhtMcsNss1,
              pd.PlcpInfo.VhtMcsNss2,
              pd.PlcpInfo.VhtMcsNss3);

          // The rate placed in PlcpInfo is the raw byte halved, so a raw 108 becomes 54.0 Mbps and
          // the largest byte, 255, gives 127.5 Mbps.
          pd.PlcpInfo = updatedPlcp;
          pd.DataRateMbps = updatedPlcp.DataRateMbps;

          // Update the navigation
          // remember the new offset is the length of the "peek" header
          int updatedParserOffSet = pd.PacketNavigation.ParserOffset + 20;
          int updatedCapturedLength = pd.PacketNavigation.CapturedPacketLength-20;

          // Lengths and offset shift by the fixed 20 with no cap against the captured length,
          // unlike the version-2 path.
          pd.PacketNavigation = new PacketNavigation(
              pd.PacketNavigation.TotalRecordLength,
              pd.PacketNavigation.OriginalPacketLength-20,
              updatedCapturedLength,
              updatedParserOffSet,
              pd.PacketNavigation.UnParseable);

          // The descriptor that came in is returned, already updated, with the reader left after
          // the 20 header bytes.
          return new Tuple<PacketDescriptor, IByteReader>(pd, source);
      }

      /// <summary>
      /// Finishes a 20-byte type 0 or type 3 header whose first 16 bytes the caller has already
      /// consumed. It reads the 4 bytes the caller only peeked at (rate, channel, RSSI), writes the
      /// given values into PlcpInfo and moves the navigation by the full 20.
      /// </summary>
      internal static void applyType0OrType3Values(IByteReader source, PacketDescriptor pd, float rate, int channel, int rssi)
      {
          // skip the rest of the header
          byte[] data = source.ReadBytes(4, EndiannessType.LittleEndian);

          PlcpInfo updatedPlcp = new PlcpInfo(
              pd.PlcpInfo.ShortPreamble,
              pd.PlcpInfo.WepInUse,
              pd.PlcpInfo.FcsPresent,
              pd.PlcpInfo.FcsIsBad,
              pd.PlcpInfo.ShortGuardInterval,

              // update the dot11 rate
              rate,
              // update the channel
              channel,
              pd.PlcpInfo.ChannelFrequencyMhz,
              pd.PlcpInfo.Turbo,
              pd.PlcpInfo.CckEncoding,
              pd.PlcpInfo.OfdmEncoding,
              pd.PlcpInfo.TwoGhzChannel,
              pd.PlcpInfo.FiveGhzChannel,
              pd.PlcpInfo.DynamicCckOfdmEncoding,
              pd.PlcpInfo.HtBonded,
              pd.PlcpInfo.HtSecondaryAbove,

              rssi,   // setting RSSI
              pd.PlcpInfo.HtBandwidth,
              pd.PlcpInfo.HtShortGi,
              pd.PlcpInfo.HtGreenfield,
              pd.PlcpInfo.HtMcs,
              pd.PlcpInfo.HtNss,
              pd.PlcpInfo.VhtBandwidth,
              pd.PlcpInfo.VhtShortGi,
              pd.PlcpInfo.VhtMcsNss0,
              pd.PlcpInfo.VhtMcsNss1,
              pd.PlcpInfo.VhtMcsNss2,
              pd.PlcpInfo.VhtMcsNss3);

          pd.PlcpInfo = updatedPlcp;
          pd.DataRateMbps = updatedPlcp.DataRateMbps;

          // Update the navigation
          int updatedParserOffSet = pd.PacketNavigation.ParserOffset + 20;
          // 20 is the 16 bytes read by parseType0OrType3Packet plus the 4 read here, so the offset
          // and the reader agree.
          int updatedCapturedLength = pd.PacketNavigation.CapturedPacketLength-20;

          pd.PacketNavigation = new PacketNavigation(
              pd.PacketNavigation.TotalRecordLength,
              pd.PacketNavigation.OriginalPacketLength-20,
              updatedCapturedLength,
              updatedParserOffSet,
              pd.PacketNavigation.UnParseable);
      }

      /// <summary>
      /// Chooses between two header sizes by inspecting the bytes after a fixed 16-byte block. If
      /// they look like a plausible rate, channel and RSSI, the header is taken as 20 bytes;
      /// otherwise it is taken as 16 bytes with default values.
      /// </summary>
      public static Tuple<PacketDescriptor,IByteReader> parseType0OrType3Packet(IByteReader source, PacketDescriptor pd)
      {
          byte[] bytes = source.ReadBytes(16, EndiannessType.LittleEndian);

          // These bytes are peeked rather than read: the fallback branch advances navigation by
          // only 16, and the 20-byte branch reads four of these bytes itself.
          bytes = source.PeekBytes(5, EndiannessType.LittleEndian);

          // The two rate bytes are reversed before conversion, so their order is swapped relative
          // to what bytesToUInt16 takes on its own.
          UInt16 rawRate = ByteConverters.bytesToUInt16(
                  ArrayModule.Reverse(
                      ArrayModule.GetSubArray(bytes, 0, 2)));
          // The raw rate is in tenths of a megabit per second: 540 gives 54.0 Mbps.
          float rate = rawRate/10.0f;

          int channel = bytes[2];
          int rssi = bytes[3];
          // Only the low two bits of the fifth byte count, and any set bit sends the packet to the
          // fallback.
          int extension = bytes[4] & 0x03;

          // Channel and RSSI come from single bytes, so only their upper bounds need checking. The
          // rate must be above 0 and at most 2000, which means a raw value from 1 to 20000. For
          // example, raw 540, channel 6, RSSI 40 and extension 0 pass and yield a 20-byte header.
          if (rate > 0.0f && rate <= 2000.0f && channel <= 165 && rssi <= 100 && extension == 0)
          {
              applyType0OrType3Values(source, pd, rate, channel, rssi);
          }
          else
          {
              // In the fallback, rate 1.0 and channel 1 replace whatever PlcpInfo held, while the
              // RSSI keeps its previous value.
              var updatedPlcp = new PlcpInfo(
              pd.PlcpInfo.ShortPreamble,
              pd.PlcpInfo.WepInUse,  
              pd.PlcpInfo.FcsPresent,
              pd.PlcpInfo.FcsIsBad,
              pd.PlcpInfo.ShortGuardInterval,

              1.0f,        // slot our default in here
              1,           // slot our default in here
              pd.PlcpInfo.ChannelFrequencyMhz,
              pd.PlcpInfo.Turbo,
              pd.PlcpInfo.CckEncoding,
              pd.PlcpInfo.OfdmEncoding,
              pd.PlcpInfo.TwoGhzChannel,
              pd.PlcpInfo.FiveGhzChannel,
              pd.PlcpInfo.DynamicCckOfdmEncoding,
              pd.PlcpInfo.HtBonded,
              pd.PlcpInfo.HtSecondaryAbove,

              pd.PlcpInfo.Rssi ,   // setting RSSI
              pd.PlcpInfo.HtBandwidth,
              pd.PlcpInfo.HtShortGi,
              pd.PlcpInfo.HtGreenfield,
              pd.PlcpInfo.HtMcs,
              pd.PlcpInfo.HtNss,
              pd.PlcpInfo.VhtBandwidth,
              pd.PlcpInfo.VhtShortGi,
              pd.PlcpInfo.VhtMcsNss0,
              pd.PlcpInfo.VhtMcsNss1,
              pd.PlcpInfo.VhtMcsNss2,
              pd.PlcpInfo.VhtMcsNss3);

              pd.PlcpInfo = updatedPlcp;
              pd.DataRateMbps = updatedPlcp.DataRateMbps;

              // update the navigation - not much was updated here, as the header is the same
              var updatedParserOffSet = pd.PacketNavigation.ParserOffset + 16;
              // Only the 16 bytes actually read are removed, so the peeked bytes remain the start
              // of the rest of the data.
              var updatedCapturedLength = pd.PacketNavigation.CapturedPacketLength-16;

              pd.PacketNavigation = new PacketData.Model.PacketNavigation(
                  pd.PacketNavigation.TotalRecordLength,
                  pd.PacketNavigation.OriginalPacketLength-16,
                  updatedCapturedLength,
                  updatedParserOffSet,
                  pd.PacketNavigation.UnParseable);
          }

          return new Tuple<PacketDescriptor, IByteReader>(pd, source);
      }

      /// <summary>
      /// Reads a 24-byte header as a 17-byte skip, one RSSI byte, one rate byte in tenths of a
      /// megabit and a 5-byte skip. The channel number in PlcpInfo is left as it was.
      /// </summary>
      public static Tuple<PacketDescriptor, IByteReader> parseAirmagnetPacket(IByteReader source, PacketDescriptor pd)
      {
          byte[] header = source.ReadBytes(17, EndiannessType.LittleEndian);

          // get the rssi and add to the plcp info
          byte rssi = source.ReadBytes(1, EndiannessType.LittleEndian)[0];

          byte rawRate = source.ReadBytes(1, EndiannessType.LittleEndian)[0];
          // Because the raw rate is one byte, the result ranges from 0 to 25.5 Mbps; raw 110 gives
          // 11.0.
          float rate = rawRate/10.0f;

          header = source.ReadBytes(5, EndiannessType.LittleEndian);

          var updatedPlcp = new PlcpInfo(
              pd.PlcpInfo.ShortPreamble,
              pd.PlcpInfo.WepInUse,
              pd.PlcpInfo.FcsPresent,
              pd.PlcpInfo.FcsIsBad,
              pd.PlcpInfo.ShortGuardInterval,

              rate,
              pd.PlcpInfo.ChannelNumber,
              pd.PlcpInfo.ChannelFrequencyMhz,
              pd.PlcpInfo.Turbo,
              pd.PlcpInfo.CckEncoding,
              pd.PlcpInfo.OfdmEncoding,
              pd.PlcpInfo.TwoGhzChannel,
              pd.PlcpInfo.FiveGhzChannel,
              pd.PlcpInfo.DynamicCckOfdmEncoding,
              pd.PlcpInfo.HtBonded,
              pd.PlcpInfo.HtSecondaryAbove,

              rssi,
              pd.PlcpInfo.HtBandwidth,
              pd.PlcpInfo.HtShortGi,
              pd.PlcpInfo.HtGreenfield,
              pd.PlcpInfo.HtMcs,
              pd.PlcpInfo.HtNss,
              pd.PlcpInfo.VhtBandwidth,
              pd.PlcpInfo.VhtShortGi,
              pd.PlcpInfo.VhtMcsNss0,
              pd.PlcpInfo.VhtMcsNss1,
              pd.PlcpInfo.VhtMcsNss2,
              pd.PlcpInfo.VhtMcsNss3);

          pd.PlcpInfo = updatedPlcp;
          pd.DataRateMbps = updatedPlcp.DataRateMbps;

          // Update the navigation
          // remember the new offset is the length of the "registered" header + the peek header
          int updatedParserOffSet = pd.PacketNavigation.ParserOffset + 24;
          // 24 equals 17 + 1 + 1 + 5, the bytes read above, so the navigation and the reader stay
          // in step.
          int updatedCapturedLength = pd.PacketNavigation.CapturedPacketLength-24;

          pd.PacketNavigation = new PacketNavigation(
              pd.PacketNavigation.TotalRecordLength,
              pd.PacketNavigation.OriginalPacketLength-24,
              updatedCapturedLength,
              updatedParserOffSet,
              pd.PacketNavigation.UnParseable);

          return new Tuple<PacketDescriptor, IByteReader>(pd, source);
      }
  }
}
