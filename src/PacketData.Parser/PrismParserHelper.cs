/*
 * Parses a Prism capture header into an immutable PrismHeader.Header and then onto a packet
 * descriptor. parseBaseHeader reads the little-endian message code and header length, and
 * collectField reads one item from the reader. parseField folds that item into a new Header chosen
 * by its field code, and populatePacketDescriptor copies channel, RSSI and rate into PlcpInfo and
 * advances the navigation. The calls must follow that order: the field loop stops on the header
 * length from the base header, and populatePacketDescriptor uses that length to move past the
 * whole header.
 */
namespace PacketData.Parser
{
  using Microsoft.FSharp.Core;

  using PacketData.Model;
  using PacketData.Model.Enum;
  using PacketData.Utility;

  [CompilationMapping(SourceConstructFlags.Module)]
  public static class PrismParserHelper
  {
      /// <summary>
      /// The message code and header length that open the header.
      /// </summary>
      public static PrismHeader.Header parseBaseHeader(IByteReader source, PrismHeader.Header header)
      {
          uint messageCode = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.LittleEndian));
          uint headerLength = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.LittleEndian));
          // The with expression copies the incoming header and replaces only these two fields, so
          // the defaults for the rest survive.
          return header with { messageCode = messageCode, headerLength = headerLength };
      }

      /// <summary>
      /// One item: its DID, whose upper 16 bits name the field, a status word, the data length and
      /// the data.
      /// </summary>
      public static PrismHeader.Field collectField(IByteReader source)
      {
          // The field code is the upper 16 bits of the DID and the lower 16 bits are dropped: a
          // DID of 0x00080044 gives code 0x08, the rate.
          uint did = ByteConverters.bytesToUInt32(source.ReadBytes(4, EndiannessType.LittleEndian));
          // The two status bytes are read and discarded.
          source.ReadBytes(2, EndiannessType.LittleEndian);
          ushort length = ByteConverters.bytesToUInt16(source.ReadBytes(2, EndiannessType.LittleEndian));
          // Each item takes 8 bytes plus its data, which is the step the calling loop adds to its
          // running length.
          return new PrismHeader.Field(did >> 16, source.ReadBytes(length, EndiannessType.LittleEndian));
      }

      /// <summary>
      /// The channel, signal and rate into the PLCP values; the navigation moves past the header.
      /// </summary>
      public static PacketDescriptor populatePacketDescriptor(PrismHeader.Header header, PacketDescriptor pd)
      {
          PlcpInfo p = pd.PlcpInfo;
          pd.PlcpInfo = new PlcpInfo(p.ShortPreamble, p.WepInUse, p.FcsPresent, p.FcsIsBad, p.ShortGuardInterval, header.dataRateMbps,
                                     (int)header.channel, p.ChannelFrequencyMhz, p.Turbo, p.CckEncoding, p.OfdmEncoding, p.TwoGhzChannel,
                                     p.FiveGhzChannel, p.DynamicCckOfdmEncoding, p.HtBonded, p.HtSecondaryAbove, header.rssi, p.HtBandwidth,
                                     p.HtShortGi, p.HtGreenfield, p.HtMcs, p.HtNss, p.VhtBandwidth, p.VhtShortGi, p.VhtMcsNss0,
                                     p.VhtMcsNss1, p.VhtMcsNss2, p.VhtMcsNss3);
          pd.DataRateMbps = header.dataRateMbps;
          // Navigation moves by the header length from the base header, not by the sum of the
          // items read.
          PcapHelper.advanceNavigation(pd, (int)header.headerLength);
          return pd;
      }

      /// <summary>
      /// Codes other than 0x03, 0x04, 0x08 and 0x0A leave the header unchanged, so unknown items
      /// are consumed but ignored.
      /// </summary>
      public static PrismHeader.Header parseField(PrismHeader.Field field, PrismHeader.Header header)
      {
          switch (field.fieldType)
          {
              case 0x03:  // channel
              {
                  return new PrismHeader.Header(
                      header.messageCode,
                      header.headerLength,
                      ByteConverters.bytesToUInt32(field.data),
                      header.rssi,
                      header.dataRateMbps,
                      header.frameLength);
              }
              case 0x04:  // rssi
              {
                  return new PrismHeader.Header(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      (int)ByteConverters.bytesToUInt32(field.data),
                      header.dataRateMbps,
                      header.frameLength);
              }
              // A raw value of 22 yields 11.0 Mbps.
              case 0x08:    // in units of .5 megabits a seconds
              {
                  uint rate = ByteConverters.bytesToUInt32(field.data);
                  return new PrismHeader.Header(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      header.rssi,
                      ((float)rate) / 2.0f,
                      header.frameLength);
              }
              case 0x0A: // frame length
              {
                  return new PrismHeader.Header(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      header.rssi,
                      header.dataRateMbps,
                      (int)ByteConverters.bytesToUInt32(field.data));
              }
              default:
              {
                  return header;
              }
          }
      }
  }
}
