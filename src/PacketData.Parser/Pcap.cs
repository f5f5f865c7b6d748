/*
 * Recognizes a pcap stream, reads its per-record headers and hands each record body to the parser
 * for the stream's link type. populateMetadataIfValid peeks the 4-byte magic to pick the byte
 * order. validateLinkType consumes it and calls readGlobalHeader for the remaining 20 bytes,
 * accepting four link types. For each record, parsePcapPacketHeader reads the 16-byte record
 * header, sets the timestamp and a fresh PacketNavigation and dispatches on the first link type,
 * and parsePcapPacketFooter then skips what was left unread. The reader is passed along and
 * advanced by every step, so each call starts where the previous one stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.FSharp.Core;
using static PacketData.Utility.Bindings;
using Excpt = PacketData.Model.Exceptions;
using PcapHeader = PacketData.Model.Pcap.Header;
using PD = PacketData.Model.PacketDescriptor;
using PSM = PacketData.Model.PacketSourceMetadata;
using Enm = PacketData.Model.Enum;
using BReader = PacketData.Utility.IByteReader;
using ByteConvert = PacketData.Utility.ByteConverters;

namespace PacketData.Parser
{
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Pcap
    {
        /// <summary>
        /// Expects the 4 magic bytes to be consumed already, so the 20 bytes read here complete the
        /// 24-byte global header. The reader's Endianness is set only after those bytes are read,
        /// and the metadata holds one link type taken from DataLinkType.
        /// </summary>
        internal static Tuple<BReader, PSM> readGlobalHeader(BReader reader, Enm.EndiannessType endianness)
        {
            byte[] headerBytes = reader.ReadBytes(20, 0, false);
            PcapHeader.GlobalHeader header = PcapHelper.fillGlobalHeaderFromBytes(headerBytes, endianness);
            Enm.LinkType linkType = (Enm.LinkType)header.DataLinkType;
            PSM metadata = new PSM(Enm.PacketSourceType.Pcap, endianness, new Enm.LinkType[]
      {
        linkType
      });
            reader.Endianness = endianness;
            return new Tuple<BReader, PSM>(reader, metadata);
        }

        /// <summary>
        /// Consumes the magic that populateMetadataIfValid only peeked, then reads the global
        /// header, so the reader has advanced 24 bytes whether or not the link type is accepted.
        /// Only the first entry of LinkTypes is checked, and the four accepted types are the same
        /// four that parsePcapPacketHeader dispatches on.
        /// </summary>
        internal static Result<Tuple<BReader, PSM>, string> validateLinkType(BReader reader, Enm.EndiannessType endianness)
        {
            reader.ReadBytes(4, 0, false);
            PSM metadata = readGlobalHeader(reader, endianness).Item2;
            switch (Enumerable.ElementAt<Enm.LinkType>(metadata.LinkTypes, 0))
            {
                case Enm.LinkType.Ethernet:
                case Enm.LinkType.Prism:
                case Enm.LinkType.RadioTap:
                case Enm.LinkType.Ppi:
                    return Result<Tuple<BReader, PSM>, string>.NewSuccess(new Tuple<BReader, PSM>(reader, metadata));
                default:
                    return Result<Tuple<BReader, PSM>, string>.NewFailure("Unsupported Link Type");
            }
        }

        /// <summary>
        /// The magic is read with BitConverter and matched against one 32-bit value and its
        /// byte-reversed form, each giving an endianness. The outer Failure returns the stream with
        /// nothing consumed. The outer Success wraps the link-type result, so a recognized stream
        /// with an unsupported link type yields Success(Failure "Unsupported Link Type").
        /// </summary>
        public static Result<Result<Tuple<BReader, PSM>, string>, BReader> populateMetadataIfValid(BReader stream)
        {
            uint magic = BitConverter.ToUInt32(stream.PeekBytes(4, 0, false), 0);
            if (magic == 0xA1B2C3D4U)
            {
                return Result<Result<Tuple<BReader, PSM>, string>, BReader>.NewSuccess(validateLinkType(stream, Enm.EndiannessType.LittleEndian));
            }
            if (magic == 0xD4C3B2A1U)
            {
                return Result<Result<Tuple<BReader, PSM>, string>, BReader>.NewSuccess(validateLinkType(stream, Enm.EndiannessType.BigEndian));
            }
            return Result<Result<Tuple<BReader, PSM>, string>, BReader>.NewFailure(stream);
        }

        /// <summary>
        /// Determines the parser based on the packet link type
        /// </summary>
        [CompilationArgumentCounts(new int[]
        {
          1,
          1,
          1
        })]
        public static Tuple<PD, BReader> parsePcapPacketHeader(IEnumerable<Enm.LinkType> linkTypes, PD pd, BReader source)
        {
            // Fewer than 16 bytes left means there is no further record header, so the descriptor
            // and reader come back unchanged.
            if (source.PeekBytes(16, 0, false).Length < 16)
            {
                return new Tuple<PD, BReader>(pd, source);
            }
            // Each field is 4 bytes. The two time fields are widened to ulong, so 2 seconds and
            // 500 microseconds give TimestampInUs = 2 * 1000000 + 500 = 2000500 without overflow.
            ulong seconds = ByteConvert.bytesToUInt64(source.ReadBytes(4, 0, true));
            ulong microseconds = ByteConvert.bytesToUInt64(source.ReadBytes(4, 0, true));
            uint capturedLengthValue = ByteConvert.bytesToUInt32(source.ReadBytes(4, 0, true));
            uint originalLengthValue = ByteConvert.bytesToUInt32(source.ReadBytes(4, 0, true));
            // Capping the captured length at int.MaxValue - 16 keeps capturedLength + 16, the
            // total record length below, within int range. Larger values stop parsing with an
            // exception.
            if (capturedLengthValue > (uint)(int.MaxValue - 16) || originalLengthValue > (uint)int.MaxValue)
            {
                throw new InvalidDataException("Invalid packet record length");
            }
            int capturedLength = (int)capturedLengthValue;
            int originalLength = (int)originalLengthValue;
            pd.TimestampInUs = seconds * 1000000UL + microseconds;
            PacketData.Model.PacketNavigation navigation = pd.PacketNavigation;
            // ParserOffset starts at 16 because the record header has already been consumed. The
            // link-type parsers then shrink the lengths and advance the offset as they read.
            pd.PacketNavigation = new PacketData.Model.PacketNavigation(capturedLength + 16, originalLength, capturedLength, 16, navigation.UnParseable);
            Func<BReader, PD, Tuple<PD, BReader>> parser;
            // Only the first link type is used. A type outside the four cases throws, and
            // validateLinkType accepts the same four types.
            switch (Enumerable.ElementAt<Enm.LinkType>(linkTypes, 0))
            {
                case Enm.LinkType.Ethernet:
                    parser = EthernetParser.parseEthernetEncapsulatedPacket;
                    break;
                case Enm.LinkType.Prism:
                    parser = PrismParser.parsePrismPacket;
                    break;
                case Enm.LinkType.RadioTap:
                    parser = RadioTapParser.parseRadioTapPacket;
                    break;
                case Enm.LinkType.Ppi:
                    parser = PpiParser.parsePpiPacket;
                    break;
                default:
                    throw new Excpt.UnsupportedPacketLinkTypeException("Unsupported header type", FSharpOption<Exception>.None);
            }
            return parser(source, pd);
        }

        /// <summary>
        /// Skips what is left of the record, so the reader stands at the next record header.
        /// </summary>
        public static Tuple<PD, BReader> parsePcapPacketFooter(PD pd, BReader source)
        {
            return PcapHelper.skipToEndOfRecord(pd, source, 0, false);
        }
    }
}
