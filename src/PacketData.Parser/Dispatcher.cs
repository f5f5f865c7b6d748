/*
 * Reads a packet capture, detects its format, then loops over its records, parsing each header,
 * 802.11 body and footer, and adds every parseable packet's descriptor to a caller-supplied
 * blocking collection. BSSID descriptors found along the way are recorded in a shared concurrent
 * dictionary. The metadata from format detection chooses which header and footer parser runs on
 * every iteration, so detection must finish before any packet is read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PacketData.Utility;
using System.Threading;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Parser;

namespace PacketData.Parser
{
    [System.Serializable]
    public class Dispatcher
    {
        /// <summary>
        /// Returns the same collection it was given, after the loop ends; packets are added while
        /// parsing runs, and this method does not mark the collection complete.
        /// </summary>
        public BlockingCollection<PacketDescriptor> parse(IByteReader source, BlockingCollection<PacketDescriptor> packetDescriptors, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors, CancellationTokenSource cancellationTokenSource)
        {
            var fileType = populateMetadataIfValid(source);

            parsePackets(source, packetDescriptors, cancellationTokenSource, bssidDescriptors, fileType);

            return packetDescriptors;
        }

        private void parsePackets(IByteReader source, BlockingCollection<PacketDescriptor> packetDescriptors, CancellationTokenSource cancellationTokenSource, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors, PacketSourceMetadata packetSourceMetadata)
        {
            while (true)
            {
                // A fresh descriptor is used for each record; the header parser returns it
                // together with the reader to use for the body.
                var header = parsePacketBasedOnPacketType(packetSourceMetadata, new PacketDescriptor())(source);

                // A zero record length ends the loop as the end-of-input signal. Cancellation is
                // checked only here, so it takes effect after the next header has been read.
                if (header.Item1.PacketNavigation.TotalRecordLength == 0 || cancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                // Unparseable records are dropped, and the loop moves straight to the next header.
                if (!header.Item1.PacketNavigation.UnParseable)
                {
                    var body = EightOhTwoElevenParser.parse80211Packet(header.Item1, header.Item2);
                    var packetDescriptor = parsePacket(packetSourceMetadata, body.Item1, body.Item2).Item1;
                    // BSSID extraction runs before the descriptor is published to consumers of the
                    // collection.
                    generateBssidDescriptors(packetDescriptor, bssidDescriptors);
                    packetDescriptors.Add(packetDescriptor);
                }
            }
        }

        internal PacketSourceMetadata populateMetadataIfValid(IByteReader source)
        {
            // PcapNg detection runs on the source first, and Pcap detection is passed to
            // bindOnFail along with that result.
            var popAndRetVal = Bindings.bindOnFail<IByteReader, Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>(
                FSharpFunc<IByteReader, Bindings.Result<Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>>.FromConverter(Pcap.populateMetadataIfValid),
                PcapNg.populateMetadataIfValid(source));

            // The outer result holds a detector's own result on Success. An inner Failure message
            // becomes the exception text, while an outer failure gives "Unrecognized file".
            if (popAndRetVal is Bindings.Result<Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.Success)
            {
                var successData = ((Bindings.Result<Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>, IByteReader>.Success)popAndRetVal).Item;
                if (successData is Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>.Success)
                {
                    var validFileData = (Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>.Success)successData;

                    return validFileData.Item.Item2; //source metadata of the valid file
                }
                else
                {
                    var invalidFileData = (Bindings.Result<Tuple<IByteReader, PacketSourceMetadata>, string>.Failure)successData;
                    string errorData = invalidFileData.Item;
                    throw new UnsupportedFileTypeException(errorData, FSharpOption<Exception>.Some(null));
                }
            }
            else
            {
                throw new UnsupportedFileTypeException("Unrecognized file", FSharpOption<Exception>.Some(null));
            }

        }

        /// <summary>
        /// Converts the link types to an F# list once and returns a closure over that list and the
        /// given descriptor, so the same descriptor instance is filled in when the closure runs.
        /// </summary>
        internal Func<IByteReader, Tuple<PacketDescriptor,IByteReader>> parsePacketBasedOnPacketType(PacketSourceMetadata packetSourceMetadata, PacketDescriptor packetDescriptor)
        {
            switch (packetSourceMetadata.PacketType.Tag)
            {
                case PacketSourceTypeReal.Tags.Pcap:
                    {
                        var linkTypes = SeqModule.ToList(packetSourceMetadata.LinkTypes);
                        return source => Pcap.parsePcapPacketHeader(linkTypes, packetDescriptor, source);
                    }
                case PacketSourceTypeReal.Tags.PcapNg:
                    {
                        var linkTypes = SeqModule.ToList(packetSourceMetadata.LinkTypes);
                        return source => PcapNg.parsePcapNgPacketHeader(linkTypes, packetDescriptor, source);
                    }
                default: throw new UnsupportedPacketSourceTypeException("Unsupported source type", FSharpOption<Exception>.None);
            }
        }

        /// <summary>
        /// Must use the same metadata as the header step, so a record's header and footer are read
        /// by the same format's parser.
        /// </summary>
        internal Tuple<PacketDescriptor, IByteReader> parsePacket(PacketSourceMetadata packetSourceMetadata, PacketDescriptor packetDescriptor, IByteReader source)
        {
            switch (packetSourceMetadata.PacketType.Tag)
            {
                case PacketSourceTypeReal.Tags.Pcap:
                    {
                        return Pcap.parsePcapPacketFooter(packetDescriptor, source);
                    }
                case PacketSourceTypeReal.Tags.PcapNg:
                    {
                        return PcapNg.parsePcapNgPacketFooter(packetDescriptor, source);
                    }
                default: throw new UnsupportedPacketSourceTypeException("Unsupported source type", FSharpOption<Exception>.None);
            }
        }


        internal void generateBssidDescriptors(PacketDescriptor packetDescriptor, ConcurrentDictionary<ulong, BssidDescriptor> bssidDescriptors)
        {
            // A descriptor counts only when it has a nonzero BSSID or at least one supported rate.
            var validBssidDescriptor = packetDescriptor.BssidDescriptor.Bssid > 0 || packetDescriptor.BssidDescriptor.ParsedInfo.SupportedRatesKhz.Length > 0;


            // && binds tighter than ||, so this accepts primary channels 1–14 or 30–165. For
            // example, 6 and 36 pass, while 0, 15 and 166 fail.
            var hasValidChannel = packetDescriptor.BssidDescriptor.ParsedInfo.PrimaryChannel > 0 && packetDescriptor.BssidDescriptor.ParsedInfo.PrimaryChannel < 15
                               || packetDescriptor.BssidDescriptor.ParsedInfo.PrimaryChannel > 29 && packetDescriptor.BssidDescriptor.ParsedInfo.PrimaryChannel < 166;
            if (packetDescriptor.IsValid && validBssidDescriptor && hasValidChannel)
            {
                // The PLCP channel number fills the top 16 bits and the BSSID the lower bits. For
                // example, channel 6 and BSSID 0x1 give 0x0006000000000001. The key uses
                // PlcpInfo.ChannelNumber, while the filter above checks ParsedInfo.PrimaryChannel.
                var descriptorKey = ((ulong)packetDescriptor.PlcpInfo.ChannelNumber << 48) + packetDescriptor.BssidDescriptor.Bssid;
                // TryAdd keeps the first descriptor stored under a key, and later packets with the
                // same key are ignored.
                bssidDescriptors.TryAdd(descriptorKey, packetDescriptor.BssidDescriptor);
            }
        }
    }
}
