using System;
using PacketData.Model;
using PacketData.Utility;
using Defaults = PacketData.Model.Ppi.Defaults;
using Field = PacketData.Model.Ppi.Field;
using Header = PacketData.Model.Ppi.Header;

namespace PacketData.Parser
{
    public static class PpiParser
    {
        public static Tuple<PacketDescriptor, IByteReader> parsePpiPacket(IByteReader source, PacketDescriptor pd)
        {
            Header details = Defaults.defaultHeader;
            ushort bytesRead = 0;
            details = PpiParserHelper.parseBaseHeader(source, details);
            bytesRead = (ushort)(bytesRead + 8);
            while (bytesRead < details.length)
            {
                Field field = PpiParserHelper.collectField(source);
                details = PpiParserHelper.parseField(field, details);

                // VERY IMPORTANT:  It's assumed here that payload likes to come last, which is pretty much the case.
                switch (field.fieldType)
                {
                    case 3:
                    case 4:
                        bytesRead = details.length;
                        break;
                    default:
                        bytesRead = (ushort)(bytesRead + 4 + field.data.Length);
                        break;
                }

                PpiParserHelper.seekToAlign(bytesRead, source);
            }

            return new Tuple<PacketDescriptor, IByteReader>(PpiParserHelper.populatePacketDescriptor(details, pd), source);
        }

        /// <summary>
        /// Marks the record unparseable and reads to its end; bytesRead is what the caller has
        /// already read of the packet beyond the parser offset.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> readUntilEndOfUnParseablePacket(IByteReader source, PacketDescriptor pd, int bytesRead)
        {
            return PcapHelper.skipToEndOfRecord(pd, source, bytesRead, true);
        }
    }
}
