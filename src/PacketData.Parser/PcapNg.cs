/*
 * Reads pcapng captures: a header pass checks the section header block, settles the byte order and
 * collects one link type per interface description block, and per-block calls then decode enhanced
 * packet blocks. The header pass chains Bindings.Result steps with bindOnSuccess, passing tuples
 * of the reader, the metadata built so far and the current block. All steps read from one
 * IByteReader whose position moves forward, so populateMetadataIfValid has to run before the
 * per-packet methods. The link types gathered in the metadata are what parseEnhancedPacket indexes
 * by interface id.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Model.PcapNg.Header;
using PacketData.Utility;
using ReaderAndMetadata = System.Tuple<PacketData.Utility.IByteReader, PacketData.Model.PacketSourceMetadata>;
using ReaderMetadataAndHeader = System.Tuple<PacketData.Utility.IByteReader, PacketData.Model.PacketSourceMetadata, PacketData.Model.PcapNg.Header.SectionHeaderBlock>;
using ReaderAndInterface = System.Tuple<PacketData.Utility.IByteReader, PacketData.Model.PcapNg.Header.InterfaceDescriptionBlock>;

namespace PacketData.Parser
{
    public static class PcapNg
    {
        /// <summary>
        /// Runs after the four block-type bytes are consumed, so the 20 bytes read here are block
        /// length, magic number, major and minor version and the 64-bit section length, decoded
        /// with BitConverter. The 24 marker counts those bytes plus the block type. The result is
        /// always a success; checks come later in the chain.
        /// </summary>
        internal static Bindings.Result<ReaderMetadataAndHeader, string> readSectionHeader(ReaderAndMetadata input)
        {
            var stream = input.Item1;
            var metadata = input.Item2;
            var bytes = stream.ReadBytes(20, 0, false);
            var header = new SectionHeaderBlock(BlockType.SectionHeader, BitConverter.ToUInt32(bytes, 0),
                BitConverter.ToUInt32(bytes, 4), BitConverter.ToUInt16(bytes, 8), BitConverter.ToUInt16(bytes, 10),
                BitConverter.ToUInt64(bytes, 12), 24u);
            return Bindings.Result<ReaderMetadataAndHeader, string>.NewSuccess(Tuple.Create(stream, metadata, header));
        }

        /// <summary>
        /// Skips the bytes between what has been read and the trailing length field, then compares
        /// that field with the leading block length. A 28-byte section header gives 28-24-4=0, so
        /// the trailer is read at once; 32 gives 4, so four option bytes are skipped unread.
        /// Negative or non-multiple-of-4 values fail without reading. A block length below
        /// baseLength wraps as uint, but the int cast makes it negative again: 20 gives -8.
        /// </summary>
        private static bool trailingBlockLengthMatches(uint blockLength, uint baseLength, IByteReader stream)
        {
            var remaining = (int)(blockLength - baseLength) - 4;
            if ((remaining > 0 && remaining % 4 != 0) || remaining < 0)
            {
                return false;
            }

            return ByteConverters.bytesToUInt32(stream.ReadBytes(4, remaining, true)) == blockLength;
        }

        /// <summary>
        /// Base 24 matches the bytes readSectionHeader has consumed, so any options in the section
        /// header are skipped here without being parsed.
        /// </summary>
        private static Bindings.Result<ReaderMetadataAndHeader, string> checkSectionHeaderLength(ReaderMetadataAndHeader input)
        {
            var header = input.Item3;
            if (trailingBlockLengthMatches(header.BlockLength, 24u, input.Item1))
            {
                return Bindings.Result<ReaderMetadataAndHeader, string>.NewSuccess(input);
            }

            return Bindings.Result<ReaderMetadataAndHeader, string>.NewFailure("Header block doesn't match");
        }

        /// <summary>
        /// Base 16 is what readInterfaceDescriptor consumes: 4+4+2+2+4 bytes.
        /// </summary>
        private static Bindings.Result<ReaderAndInterface, string> checkInterfaceDescriptorLength(ReaderAndInterface input)
        {
            var blockDescriptor = input.Item2;
            if (trailingBlockLengthMatches(blockDescriptor.BlockLength, 16u, input.Item1))
            {
                return Bindings.Result<ReaderAndInterface, string>.NewSuccess(input);
            }

            return Bindings.Result<ReaderAndInterface, string>.NewFailure("Interface Descriptor block doesn't match");
        }

        /// <summary>
        /// Unlike the section header, the block type is read here instead of beforehand, because
        /// readInterfaceDescriptors only peeks at it. The fields are taken in file order: type,
        /// length, two 16-bit fields, then a 32-bit field.
        /// </summary>
        internal static Bindings.Result<ReaderAndInterface, string> readInterfaceDescriptor(IByteReader stream)
        {
            var block = new InterfaceDescriptionBlock((BlockType)BitConverter.ToInt32(stream.ReadBytes(4, 0, true), 0),
                BitConverter.ToUInt32(stream.ReadBytes(4, 0, true), 0),
                BitConverter.ToUInt16(stream.ReadBytes(2, 0, true), 0),
                BitConverter.ToUInt16(stream.ReadBytes(2, 0, true), 0),
                BitConverter.ToUInt32(stream.ReadBytes(4, 0, true), 0));
            return Bindings.Result<ReaderAndInterface, string>.NewSuccess(Tuple.Create(stream, block));
        }

        private static Bindings.Result<ReaderMetadataAndHeader, string> determineEndianness(ReaderMetadataAndHeader input)
        {
            var stream = input.Item1;
            var metaData = input.Item2;
            var header = input.Item3;
            // BitConverter decoded the magic number in machine byte order, so which value appears
            // shows whether the file's order matches it.
            switch (header.MagicNumber)
            {
                // 1A 2B 3C 4D
                case 0x1A2B3C4Du:
                    return Bindings.Result<ReaderMetadataAndHeader, string>.NewSuccess(Tuple.Create(stream,
                        new PacketSourceMetadata(metaData.PacketType, EndiannessType.LittleEndian, metaData.LinkTypes),
                        header));
                // 4D 3C 2B 1A: the reader and the header's fields are switched to big-endian.
                case 0x4D3C2B1Au:
                    stream.Endianness = EndiannessType.BigEndian;
                    // BlockReadMarker is kept as it is, being a count of bytes read rather than a
                    // field decoded from the file.
                    return Bindings.Result<ReaderMetadataAndHeader, string>.NewSuccess(Tuple.Create(stream,
                        new PacketSourceMetadata(metaData.PacketType, EndiannessType.BigEndian, metaData.LinkTypes),
                        new SectionHeaderBlock(header.BlockType, BinaryPrimitives.ReverseEndianness(header.BlockLength),
                            BinaryPrimitives.ReverseEndianness(header.MagicNumber), BinaryPrimitives.ReverseEndianness(header.MajorVersion),
                            BinaryPrimitives.ReverseEndianness(header.MinorVersion), BinaryPrimitives.ReverseEndianness(header.SectionLength),
                            header.BlockReadMarker)));
                default:
                    return Bindings.Result<ReaderMetadataAndHeader, string>.NewFailure("Can't determine endianness");
            }
        }

        /// <summary>
        /// Reads interface description blocks as long as the next four bytes peek as block type 1,
        /// appending each link type to the caller's list in file order, so a list index equals the
        /// interface id used by enhanced packet blocks. Zero such blocks give a success with the
        /// list untouched. A length mismatch returns that failure at once, leaving already added
        /// types in the list.
        /// </summary>
        internal static Bindings.Result<Unit, string> readInterfaceDescriptors(IByteReader stream, List<LinkType> linkTypes)
        {
            var checkLength = FSharpFunc<ReaderAndInterface, Bindings.Result<ReaderAndInterface, string>>
                .FromConverter(checkInterfaceDescriptorLength);
            // Peeking leaves the block type in place for readInterfaceDescriptor to consume.
            while (ByteConverters.bytesToUInt32(stream.PeekBytes(4, 0, true)) == 1u)
            {
                var result = Bindings.bindOnSuccess(checkLength, readInterfaceDescriptor(stream));
                var failure = result as Bindings.Result<ReaderAndInterface, string>.Failure;
                if (failure != null)
                {
                    return Bindings.Result<Unit, string>.NewFailure(failure.Item);
                }

                var success = (Bindings.Result<ReaderAndInterface, string>.Success)result;
                linkTypes.Add((LinkType)success.Item.Item2.LinkType);
            }

            return Bindings.Result<Unit, string>.NewSuccess(null);
        }

        /// <summary>
        /// Rebuilds the metadata with the gathered link types, keeping packet type and endianness;
        /// the section header block is dropped from the tuple.
        /// </summary>
        private static Bindings.Result<ReaderAndMetadata, string> readLinkTypes(ReaderMetadataAndHeader input)
        {
            var stream = input.Item1;
            var metaData = input.Item2;
            var linkTypes = new List<LinkType>();
            var result = readInterfaceDescriptors(stream, linkTypes);
            var failure = result as Bindings.Result<Unit, string>.Failure;
            if (failure != null)
            {
                return Bindings.Result<ReaderAndMetadata, string>.NewFailure(failure.Item);
            }

            return Bindings.Result<ReaderAndMetadata, string>.NewSuccess(Tuple.Create(stream,
                new PacketSourceMetadata(metaData.PacketType, metaData.Endianness, linkTypes)));
        }

        /// <summary>
        /// The metadata starts with unknown endianness and an empty link-type list;
        /// determineEndianness and readLinkTypes each build a new instance with their part filled
        /// in.
        /// </summary>
        internal static Bindings.Result<ReaderAndMetadata, string> createPacketSourceMetadata(IByteReader stream)
        {
            var metadata = new PacketSourceMetadata(PacketSourceType.PcapNg, EndiannessType.Unknown,
                FSharpList<LinkType>.Empty);
            // Each step runs only if the previous one succeeded. The first failure message is
            // carried through unchanged.
            // The byte order comes first, so that the length check reads the block lengths in it.
            var endianness = Bindings.bindOnSuccess(
                FSharpFunc<ReaderMetadataAndHeader, Bindings.Result<ReaderMetadataAndHeader, string>>
                    .FromConverter(determineEndianness),
                readSectionHeader(Tuple.Create(stream, metadata)));
            var header = Bindings.bindOnSuccess(
                FSharpFunc<ReaderMetadataAndHeader, Bindings.Result<ReaderMetadataAndHeader, string>>
                    .FromConverter(checkSectionHeaderLength),
                endianness);
            return Bindings.bindOnSuccess(
                FSharpFunc<ReaderMetadataAndHeader, Bindings.Result<ReaderAndMetadata, string>>
                    .FromConverter(readLinkTypes),
                header);
        }

        /// <summary>
        /// The outer result tells whether the stream is pcapng at all: a failure hands back the
        /// reader with the peeked bytes still unread. A success wraps the inner result of the
        /// header pass, which may itself hold a failure message.
        /// </summary>
        public static Bindings.Result<Bindings.Result<ReaderAndMetadata, string>, IByteReader>
            populateMetadataIfValid(IByteReader stream)
        {
            // 0x0A0D0D0A reads the same byte-reversed, so the section header block type can be
            // tested before the byte order is known.
            if (BitConverter.ToInt32(stream.PeekBytes(4, 0, false), 0) == 0x0A0D0D0A)
            {
                // Consumes the peeked block type, since readSectionHeader starts at the block
                // length.
                stream.ReadBytes(4, 0, false);
                return Bindings.Result<Bindings.Result<ReaderAndMetadata, string>, IByteReader>
                    .NewSuccess(createPacketSourceMetadata(stream));
            }

            return Bindings.Result<Bindings.Result<ReaderAndMetadata, string>, IByteReader>.NewFailure(stream);
        }

        /// <summary>
        /// The block type was only peeked by parsePcapNgPacketHeader, so the first read skips those
        /// four bytes to reach the block length, which packetLength holds.
        /// </summary>
        private static Tuple<PacketDescriptor, IByteReader> parseEnhancedPacket(IEnumerable<LinkType> linkTypes,
            PacketDescriptor pd, IByteReader source)
        {
            var packetLength = (int)ByteConverters.bytesToUInt32(source.ReadBytes(4, 4, true));
            var interfaceId = (int)ByteConverters.bytesToUInt32(source.ReadBytes(4, 0, true));
            var timestampUpper = source.ReadBytes(4, 0, true);
            var timestampLower = source.ReadBytes(4, 0, true);
            var capturedLength = (int)ByteConverters.bytesToUInt32(source.ReadBytes(4, 0, true));
            var originalLength = (int)ByteConverters.bytesToUInt32(source.ReadBytes(4, 0, true));

            // The int casts turn values of 2^31 or more negative, so those are rejected here, as
            // is a captured length larger than the block.
            if (packetLength < 0 || capturedLength < 0 || originalLength < 0 || capturedLength > packetLength)
            {
                throw new UnsupportedFileTypeException("Invalid packet length", FSharpOption<Exception>.None);
            }

            // The id indexes the link-type list built from the interface description blocks, so it
            // must be below that list's count.
            if (interfaceId < 0 || interfaceId >= linkTypes.Count())
            {
                throw new UnsupportedFileTypeException("Unknown interface id", FSharpOption<Exception>.None);
            }

            pd.TimestampInUs = ByteConverters.bytesToUInt64(ArrayModule.Append(timestampLower, timestampUpper));

            var navigation = pd.PacketNavigation;
            // 28 is the header size consumed here: 4 type, 4 length, 4 interface id, 8 timestamp,
            // 4 captured and 4 original length. UnParseable is carried over from the incoming
            // descriptor.
            pd.PacketNavigation = new PacketNavigation(packetLength, originalLength, capturedLength, 28,
                navigation.UnParseable);

            var linkType = linkTypes.ElementAt(interfaceId);
            // Each supported link type goes to its own parser, which continues right after the
            // 28-byte header. Plain 802.11 throws an unsupported link type error, and any type not
            // listed throws UnsupportedFileTypeException.
            switch (linkType)
            {
                case LinkType.Ethernet:
                    return EthernetParser.parseEthernetEncapsulatedPacket(source, pd);
                //WLAN (IEEE 802.11)
                case LinkType.Ieee80211:
                    throw new UnsupportedPacketLinkTypeException("Unsupported header type", FSharpOption<Exception>.None);
                //Prism capture header
                case LinkType.Prism:
                    return PrismParser.parsePrismPacket(source, pd);
                //Radiotap capture header
                case LinkType.RadioTap:
                    return RadioTapParser.parseRadioTapPacket(source, pd);
                //PPI Header
                case LinkType.Ppi:
                    return PpiParser.parsePpiPacket(source, pd);
                default:
                    throw new UnsupportedFileTypeException("Unknown file type", FSharpOption<Exception>.None);
            }
        }

        /// <summary>
        /// Only enhanced packet blocks are parsed; any other block type yields an empty
        /// PacketDescriptor and the reader as it was, with that block's bytes still unread.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parsePcapNgPacketHeader(
            IEnumerable<LinkType> linkTypes,
            PacketDescriptor pd, IByteReader source)
        {
            var blockType = (BlockType)ByteConverters.bytesToUInt32(source.PeekBytes(4, 0, true));
            switch (blockType)
            {
                case BlockType.EnhancedPacket:
                    return parseEnhancedPacket(linkTypes, pd, source);
                default:
                    return new Tuple<PacketDescriptor, IByteReader>(new PacketDescriptor(), source);
            }
        }

        /// <summary>
        /// Skips what is left of the block: padding, options and the trailing block length.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parsePcapNgPacketFooter(PacketDescriptor pd, IByteReader source)
        {
            return PcapHelper.skipToEndOfRecord(pd, source, 0, false);
        }
    }
}
