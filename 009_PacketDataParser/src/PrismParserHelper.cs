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
      /// Returns a new header with one field replaced according to the tag. All other values are
      /// copied unchanged.
      /// </summary>
      public static PrismHeader.PrismHeader parseField(PrismHeader.Field field, PrismHeader.PrismHeader header)
      {
          switch (field.fieldType)
          {
              // The channel is taken from the field data as an unsigned 32-bit value.
              case 0x03:  // channel
              {
                  return new PrismHeader.PrismHeader(
                      header.messageCode,
                      header.headerLength,
                      ByteConverters.bytesToUInt32(field.data),
                      header.rssi,
                      header.dataRateMbps,
                      header.frameLength);
              }
              // The RSSI is converted from unsigned to int, so values above int.MaxValue wrap to
              // negative.
              case 0x04:  // rssi
              {
                  return new PrismHeader.PrismHeader(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      (int)ByteConverters.bytesToUInt32(field.data),
                      header.dataRateMbps,
                      header.frameLength);
              }
              // For example, a raw value of 22 gives 11.0 Mbit/s.
              case 0x08:    // in units of .5 megabits a seconds
              {
                  uint rate = ByteConverters.bytesToUInt32(field.data);
                  return new PrismHeader.PrismHeader(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      header.rssi,
                      ((float)rate) / 2.0f,
                      header.frameLength);
              }
              // The frame length is cast to int in the same way as the RSSI.
              case 0x0A: // frame length
              {
                  return new PrismHeader.PrismHeader(
                      header.messageCode,
                      header.headerLength,
                      header.channel,
                      header.rssi,
                      header.dataRateMbps,
                      (int)ByteConverters.bytesToUInt32(field.data));
              }
              // Unknown tags leave the header unchanged, although the caller still counts their
              // bytes toward the header length.
              default:
              {
                  return header;
              }
          }
      }
  }
}
