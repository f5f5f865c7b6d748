namespace PacketData.Parser
{
  using System;
  using System.Linq;
  using Microsoft.FSharp.Core;

  using PacketData.Model;
  using PacketData.Model.Enum;
  using PacketData.Utility;
  using System.Reflection;

  [CompilationMapping(SourceConstructFlags.Module)]
  [AutoOpen]
  public static class PrismParser
  {
      /// <summary>
      /// Reads a Prism header made of a fixed base followed by tagged fields, then builds the
      /// descriptor from the values collected.
      /// </summary>
      public static Tuple<PacketDescriptor, IByteReader> parsePrismPacket(IByteReader source, PacketDescriptor pd)
      {
          // Get the header, which is initialized to default values for the PRISM_800
          PrismHeader.Header header = PrismHeader.defaultHeader;

          // Parse the first fields of the header - these are constant
          header = PrismParserHelper.parseBaseHeader(source, header);

          byte[] bytes;
          // These 16 bytes, together with the base header, count as the first 24 bytes of the
          // header. The field loop starts counting from 24 and runs until the counted total
          // reaches headerLength.
          bytes = source.ReadBytes(16, EndiannessType.LittleEndian);

          /* Below we need to parse each "TLV" - Tag Length Pair, until we reach the actual header length with the packet data
            typedef struct {
                unsigned char did[4];
                unsigned short status;
                unsigned short len;
            } tlv_prism_max_t;
          */
          for (uint length = 24; length < header.headerLength;)
          {
              // parse out every field in the header
              PrismHeader.Field field = PrismParserHelper.collectField(source);

              // update the header field values
              header = PrismParserHelper.parseField(field, header);

              // update the loop counter based on the length of the field just parsed
              length = length + (uint)(from x in field.data select x).Count() + 8;
          }

          // Fields the loop never reached keep their values from the default header.
          return new Tuple<PacketDescriptor, IByteReader>(PrismParserHelper.populatePacketDescriptor(header, pd), source);
      }
  }
}
