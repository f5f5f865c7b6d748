/*
 * Converts captured frames into ManagedPacketDescriptor records and then resolves BSSID and client
 * addresses across a list of them. ConvertPacket copies header fields through CreateDescriptor. It
 * then picks address roles by frame type: management frames by subtype, control frames by subtype
 * with a look at neighbouring frames in the shared packet buffer, and data frames by their to-DS
 * and from-DS flags. ProcessPackets takes a list of descriptors, gathers known BSSIDs and clients,
 * then fixes descriptors still holding the broadcast value in four ordered passes. The packet
 * buffer, the epoch and the progress counters live in PacketQueueState and are shared by every
 * call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Models;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using PacketData.Model.Enum;
using PacketEngine;

internal static class PacketProcessing
{
    // Frame subtype values as stored in ManagedPacketDescriptor.ItsFrameSubtype (subtype << 4).
    private const uint AssociationResponseSubtype = 16u;
    private const uint ReassociationResponseSubtype = 48u;
    private const uint ProbeResponseSubtype = 80u;
    private const uint TimingAdvertisementSubtype = 96u;
    private const uint ReservedSubtype7 = 112u;
    private const uint BeaconSubtype = 128u;
    private const uint AtimSubtype = 144u;
    private const uint DisassociationSubtype = 160u;
    private const uint AuthenticationSubtype = 176u;
    private const uint DeauthenticationSubtype = 192u;
    private const uint ActionSubtype = 208u;
    private const uint ActionNoAckSubtype = 224u;
    private const uint ReservedSubtype15 = 240u;

    /// <summary>
    /// Control-frame subtype values on the same subtype*16 scale. They reuse numbers from the
    /// management constants (160, 192, 208) and are only tested in AssignDataAddresses' switch,
    /// which ConvertPacket reaches for control frames.
    /// </summary>
    private const uint PsPollSubtype = 160u;
    private const uint CtsSubtype = 192u;
    private const uint AckSubtype = 208u;

    /// <summary>
    /// Compared by exact equality in the broadcast filters and used as an exclusive upper bound in
    /// the validity filters, so an address at or above it never enters the BSSID or client sets.
    /// </summary>
    private const ulong BroadcastAddressValue = 281474976710654ul;

    /// <summary>
    /// Base instant for packet timestamps; CreateDescriptor adds each packet's microsecond offset
    /// to its ticks.
    /// </summary>
    internal static DateTime TimestampEpoch
    {
        get { return PacketQueueState.EpochStart; }
    }

    /// <summary>
    /// Shared frame array that control frames' neighbour indexes point into; replacing it changes
    /// what every later GetPacketAt call sees.
    /// </summary>
    internal static OutPacket[] PacketBuffer
    {
        get { return PacketQueueState.OutPackets; }
        set { PacketQueueState.OutPackets = value; }
    }

    /// <summary>
    /// Bounds-checked lookup: an index below zero or past the end, such as -1, returns a newly
    /// constructed OutPacket instead of throwing, so callers test that placeholder's default
    /// fields.
    /// </summary>
    internal static OutPacket GetPacketAt(int index)
    {
        return (index >= 0 && index < PacketBuffer.Length) ? PacketBuffer[index] : new OutPacket();
    }

    /// <summary>
    /// Progress counter shared through PacketQueueState. ConvertPacket adds one per frame, each
    /// FilteredSetAction pass adds one, and ProcessPackets resets it to 0 against a StageTotal of
    /// 4.
    /// </summary>
    internal static int ProcessedCount
    {
        get { return PacketQueueState.ProcessedCount; }
        set { PacketQueueState.ProcessedCount = value; }
    }

    internal static int StageTotal
    {
        get { return PacketQueueState.StageTotal; }
        set { PacketQueueState.StageTotal = value; }
    }

    internal static void IncrementProcessedCount() { ProcessedCount++; }

    /// <summary>
    /// Copies transmitter into source and receiver into destination, leaving BSSID and client as
    /// they were.
    /// </summary>
    internal static void AssignSourceAndDestination(ManagedPacketDescriptor descriptor)
    {
        descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsDestinationMacAddress = descriptor.ItsReceiverMacAddress;
    }

    /// <summary>
    /// Transmitter is taken as BSSID and receiver as client, on top of the source and destination
    /// copy.
    /// </summary>
    internal static void AssignAddressesTransmitterBssid(ManagedPacketDescriptor descriptor)
    {
        AssignSourceAndDestination(descriptor);
        descriptor.ItsBssidMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsClientMacAddress = descriptor.ItsReceiverMacAddress;
    }

    /// <summary>
    /// Mirror of the method above: receiver becomes BSSID and transmitter becomes client.
    /// </summary>
    internal static void AssignAddressesReceiverBssid(ManagedPacketDescriptor descriptor)
    {
        AssignSourceAndDestination(descriptor);
        descriptor.ItsBssidMacAddress = descriptor.ItsReceiverMacAddress;
        descriptor.ItsClientMacAddress = descriptor.ItsTransmitterMacAddress;
    }

    /// <summary>
    /// Chooses address roles for a management frame from ItsFrameSubtype, which holds subtype*16.
    /// For example, subtype 8 is stored as 128 and takes the transmitter-as-BSSID branch.
    /// </summary>
    internal static void AssignManagementAddresses(ManagedPacketDescriptor descriptor)
    {
        switch (descriptor.ItsFrameSubtype)
        {
            case AssociationResponseSubtype:
            case ReassociationResponseSubtype:
            case ProbeResponseSubtype:
            case BeaconSubtype:
            case ReservedSubtype15:
                AssignAddressesTransmitterBssid(descriptor);
                return;
            case TimingAdvertisementSubtype:
            case ReservedSubtype7:
            case AtimSubtype:
            case DisassociationSubtype:
            case AuthenticationSubtype:
            case DeauthenticationSubtype:
            case ActionSubtype:
            case ActionNoAckSubtype:
                // These subtypes get only source and destination; BSSID and client keep the
                // Unresolved value CreateDescriptor gave them.
                AssignSourceAndDestination(descriptor);
                return;
            // Every value not listed above, for example 0, 32 or 64, lands here and treats the
            // receiver as BSSID.
            default:
                AssignAddressesReceiverBssid(descriptor);
                return;
        }
    }

    /// <summary>
    /// True only when the descriptor has no problem flag and the neighbour's address 2, the field
    /// CreateDescriptor maps to a transmitter, equals this frame's receiver.
    /// </summary>
    internal static bool MatchesReceiverAddress(ManagedPacketDescriptor descriptor, OutPacket packet, Unit unit)
    {
        if (descriptor.ItsProblemFlags > 0)
        {
            return false;
        }
        return packet.ItsMacAddress2 == (long)descriptor.ItsReceiverMacAddress.ItsUlongValue;
    }

    /// <summary>
    /// Used for subtype 208. If the previous frame is a data frame whose address 2 equals this
    /// frame's receiver, that frame's address 1 becomes this frame's transmitter and source.
    /// Destination keeps the receiver, and BSSID and client are not touched.
    /// </summary>
    internal static void AssignTransmitterFromPacket(ManagedPacketDescriptor descriptor, int index)
    {
        OutPacket packet = GetPacketAt(index);
        if (packet.ItsType == FrameType.Data && MatchesReceiverAddress(descriptor, packet, null))
        {
            descriptor.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)packet.ItsMacAddress1);
            descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        }
    }

    /// <summary>
    /// Requires no problem flag and the neighbour's address 2 equal to this descriptor's receiver.
    /// </summary>
    internal static bool MatchesPacketAddress(ManagedPacketDescriptor descriptor, OutPacket packet)
    {
        if (descriptor.ItsProblemFlags > 0)
        {
            return false;
        }
        return (long)descriptor.ItsReceiverMacAddress.ItsUlongValue == packet.ItsMacAddress2;
    }

    /// <summary>
    /// Resolves a transmitter for subtype 192 from neighbours. A preceding frame with supertype Rts
    /// is checked first and wins; the following data frame is checked only if that fails. The
    /// neighbour's address 1 becomes transmitter and source. With no match, the transmitter from
    /// CreateDescriptor stays.
    /// </summary>
    internal static void AssignTransmitterFromFirstMatch(ManagedPacketDescriptor descriptor, int previousIndex, int nextIndex)
    {
        OutPacket previous = GetPacketAt(previousIndex);
        OutPacket next = GetPacketAt(nextIndex);

        if (previous.ItsSuperType == FrameSuperType.Rts && MatchesPacketAddress(descriptor, previous))
        {
            descriptor.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)previous.ItsMacAddress1);
            descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
            return;
        }

        if (next.ItsType == FrameType.Data && MatchesPacketAddress(descriptor, next))
        {
            descriptor.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)next.ItsMacAddress1);
            descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        }
    }

    /// <summary>
    /// Handles control frames. Source and destination are copied first because the 192 and 208
    /// branches only replace transmitter and source, so destination comes from this copy. Subtype
    /// 160 treats the receiver as BSSID, and any other subtype keeps the plain copy.
    /// </summary>
    internal static void AssignDataAddresses(ManagedPacketDescriptor descriptor, int previousIndex, int nextIndex)
    {
        descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsDestinationMacAddress = descriptor.ItsReceiverMacAddress;
        switch (descriptor.ItsFrameSubtype)
        {
            case PsPollSubtype:
                AssignAddressesReceiverBssid(descriptor);
                return;
            case CtsSubtype:
                AssignTransmitterFromFirstMatch(descriptor, previousIndex, nextIndex);
                return;
            case AckSubtype:
                AssignTransmitterFromPacket(descriptor, previousIndex);
                return;
            default:
                AssignSourceAndDestination(descriptor);
                return;
        }
    }

    /// <summary>
    /// Neither DS flag set: address 3 is the BSSID, the transmitter is source and client, and the
    /// receiver is destination. Client is assigned after source, so it picks up the transmitter.
    /// </summary>
    internal static void AssignBssidFromAddress(ManagedPacketDescriptor descriptor, ulong address, Unit unit)
    {
        descriptor.ItsBssidMacAddress = new RalnoVan.WiFi.Models.MacAddress(address);
        descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsDestinationMacAddress = descriptor.ItsReceiverMacAddress;
        descriptor.ItsClientMacAddress = descriptor.ItsSourceMacAddress;
    }

    /// <summary>
    /// To-DS only: the receiver is BSSID, address 3 is destination, and the transmitter is source
    /// and client.
    /// </summary>
    internal static void AssignDestinationAddress(ManagedPacketDescriptor descriptor, ulong address, Unit unit)
    {
        descriptor.ItsBssidMacAddress = descriptor.ItsReceiverMacAddress;
        descriptor.ItsDestinationMacAddress = new RalnoVan.WiFi.Models.MacAddress(address);
        descriptor.ItsSourceMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsClientMacAddress = descriptor.ItsSourceMacAddress;
    }

    /// <summary>
    /// From-DS only: the transmitter is BSSID, address 3 is source, and the receiver is destination
    /// and client.
    /// </summary>
    internal static void AssignSourceAddress(ManagedPacketDescriptor descriptor, ulong address, Unit unit)
    {
        descriptor.ItsBssidMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsDestinationMacAddress = descriptor.ItsReceiverMacAddress;
        descriptor.ItsSourceMacAddress = new RalnoVan.WiFi.Models.MacAddress(address);
        descriptor.ItsClientMacAddress = descriptor.ItsReceiverMacAddress;
    }

    /// <summary>
    /// Both DS flags: the transmitter is BSSID, the receiver is client, and the two extra addresses
    /// become source and destination.
    /// </summary>
    internal static void AssignSourceAndDestinationAddresses(ManagedPacketDescriptor descriptor, ulong source, ulong destination, Unit unit)
    {
        descriptor.ItsBssidMacAddress = descriptor.ItsTransmitterMacAddress;
        descriptor.ItsDestinationMacAddress = new RalnoVan.WiFi.Models.MacAddress(destination);
        descriptor.ItsSourceMacAddress = new RalnoVan.WiFi.Models.MacAddress(source);
        descriptor.ItsClientMacAddress = descriptor.ItsReceiverMacAddress;
    }

    /// <summary>
    /// Data-frame dispatch on the two DS flags. With both flags set, address 4 is passed as source
    /// and address 3 as destination, so argument order matters.
    /// </summary>
    internal static void AssignAddressesByDirection(ManagedPacketDescriptor descriptor, bool fromDs, bool toDs, ulong address3, ulong address4)
    {
        if (toDs)
        {
            if (fromDs)
            {
                AssignSourceAndDestinationAddresses(descriptor, address4, address3, null);
                return;
            }
            AssignDestinationAddress(descriptor, address3, null);
            return;
        }
        if (fromDs)
        {
            AssignSourceAddress(descriptor, address3, null);
            return;
        }
        AssignBssidFromAddress(descriptor, address3, null);
    }

    /// <summary>
    /// Packs type and subtype into one bit pattern: type*4 in the low bits, OR'd with a single bit
    /// at position subtype+4. Example: type value 2 and subtype 8 give 8 | (1 &lt;&lt; 12) = 8 |
    /// 4096 = 4104.
    /// </summary>
    internal static uint ComputeFrameSupertype(Packet packet)
    {
        int shift = (int)packet.ItsSubType + 4;
        return (uint)packet.ItsType * 4u | 1u << shift;
    }

    /// <summary>
    /// Copies header fields into a new descriptor and converts units. Only receiver and transmitter
    /// come from the frame; the other four address roles start Unresolved for ConvertPacket's
    /// type-specific step.
    /// </summary>
    internal static ManagedPacketDescriptor CreateDescriptor(OutPacket packet)
    {
        ManagedPacketDescriptor descriptor = new ManagedPacketDescriptor()
        {
            ItsFromDsFlag = packet.ItsFromDsFlag
        };
        descriptor.ItsToDsFlag = packet.ItsToDsFlag;
        uint airTimeUs = packet.ItsAirTimeUs;
        // Microseconds to milliseconds as a double: 1500 µs becomes 1.5.
        descriptor.ItsAirTimeMs = airTimeUs / 1000d;
        descriptor.ItsByteCount = packet.ItsPacketLength;
        descriptor.ItsChannel = (uint)packet.ItsPlcpChannelNumber;
        descriptor.ItsDataRate = packet.ItsDataRateMbps;
        descriptor.ItsDuration = packet.ItsDuration;
        descriptor.ItsFrameType = (uint)packet.ItsType;
        // Scaled by 16 to match the constants at the top of the class, so subtype 13 becomes 208.
        descriptor.ItsFrameSubtype = (uint)packet.ItsSubType * 16u;
        descriptor.ItsFrameSupertype = ComputeFrameSupertype(packet);
        // A DateTime tick is 100 ns, so there are ten ticks per microsecond: 2,000,000 µs become
        // 20,000,000 ticks, two seconds after TimestampEpoch. The value is built as UTC and then
        // converted to local time.
        long timestampTicks = packet.ItsTimestampInUs * 10L;
        DateTime timestamp = new DateTime(timestampTicks + TimestampEpoch.Ticks, DateTimeKind.Utc);
        descriptor.ItsTimeStamp = timestamp.ToLocalTime();
        descriptor.ItsPacketCount = (uint)packet.ItsId;
        descriptor.ItsPhyType = packet.ItsPhyType;
        // Keeps the low byte and reinterprets it as signed: 200 becomes -56 in the default
        // unchecked context.
        descriptor.ItsRssi = (sbyte)(packet.ItsRssi & 255);
        descriptor.ItsRetryFlag = packet.ItsRetryFlag;
        descriptor.ItsReceiverMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)packet.ItsMacAddress1);
        // Invalid frames get flag 1; the match helpers and both validity filters reject any
        // descriptor whose flag is nonzero.
        descriptor.ItsProblemFlags = packet.ItsValidFlag ? (byte)0 : (byte)1;
        // Address 2 is used only when positive; zero, and any value with the sign bit set, leave
        // the transmitter Unresolved.
        if (packet.ItsMacAddress2 > 0L)
        {
            descriptor.ItsTransmitterMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)packet.ItsMacAddress2);
        }
        else
        {
            descriptor.ItsTransmitterMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        }

        descriptor.ItsBssidMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        descriptor.ItsClientMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        descriptor.ItsSourceMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        descriptor.ItsDestinationMacAddress = RalnoVan.WiFi.Models.MacAddress.Unresolved();
        return descriptor;
    }

    /// <summary>
    /// Builds the descriptor, applies the address rules for its frame type and counts it. A frame
    /// type other than the three handled keeps only receiver and transmitter set.
    /// </summary>
    internal static ManagedPacketDescriptor ConvertPacket(OutPacket packet)
    {
        ManagedPacketDescriptor descriptor = CreateDescriptor(packet);
        switch (packet.ItsType)
        {
            case FrameType.Management:
                AssignManagementAddresses(descriptor);
                break;
            case FrameType.Control:
                AssignDataAddresses(descriptor, packet.ItsPrevOnChannelIndex, packet.ItsNextOnChannelIndex);
                break;
            case FrameType.Data:
                AssignAddressesByDirection(descriptor, packet.ItsFromDsFlag, packet.ItsToDsFlag, (ulong)packet.ItsMacAddress3, (ulong)packet.ItsMacAddress4);
                break;
        }
        ProcessedCount++;
        return descriptor;
    }

    /// <summary>
    /// Wraps ConvertPacket in an F# async. Because of Delay, the conversion and its counter
    /// increment run only when the async is started, not when this method returns.
    /// </summary>
    internal static FSharpAsync<ManagedPacketDescriptor> ConvertPacketAsync(OutPacket packet)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<ManagedPacketDescriptor>(
          new AsyncPacketConverter(packet)
        );
    }

    /// <summary>
    /// Returns a new list of the descriptors whose BSSID exactly equals the broadcast value.
    /// </summary>
    internal static FSharpList<ManagedPacketDescriptor> FilterBroadcastBssid(FSharpList<ManagedPacketDescriptor> descriptors, Unit unit)
    {
        return ListModule.Filter<ManagedPacketDescriptor>(
          new BroadcastBssidFilter(),
          descriptors
        );
    }

    /// <summary>
    /// Same as above, but tests the client address.
    /// </summary>
    internal static FSharpList<ManagedPacketDescriptor> FilterBroadcastClient(FSharpList<ManagedPacketDescriptor> descriptors, Unit unit)
    {
        return ListModule.Filter<ManagedPacketDescriptor>(
          new BroadcastClientFilter(),
          descriptors
        );
    }

    /// <summary>
    /// Pairs a predicate with a setter into one list action; see FilteredSetAction.
    /// </summary>
    internal static FSharpFunc<FSharpList<T>, Unit> CreateFilteredAction<T>(FSharpFunc<T, bool> filterFunction, FSharpFunc<T, Unit> setFunction)
    {
        return new FilteredSetAction<T>(filterFunction, setFunction);
    }

    /// <summary>
    /// Works in two phases. First, each descriptor that passes a validity filter adds its BSSID or
    /// client to an immutable set; both sets are fixed before any change, so values filled in later
    /// never join them. Then four passes run on descriptors still at the broadcast value, and the
    /// setters reach those descriptors through the filtered lists.
    /// </summary>
    internal static void ProcessPackets(FSharpList<ManagedPacketDescriptor> descriptors)
    {
        // Four passes follow, each adding one to ProcessedCount, so progress goes from 0 to 4.
        StageTotal = 4;
        ProcessedCount = 0;
        FSharpFunc<ManagedPacketDescriptor, bool> validBssid = new ValidBssidFilter();
        FSharpFunc<ManagedPacketDescriptor, bool> validClient = new ValidClientFilter();
        FSharpFunc<ManagedPacketDescriptor, ulong> bssidSelector = new BssidSelector();
        FSharpFunc<ManagedPacketDescriptor, ulong> clientSelector = new ClientSelector();

        FSharpList<ulong> addresses = ListModule.Map<ManagedPacketDescriptor, ulong>(bssidSelector, ListModule.Filter<ManagedPacketDescriptor>(validBssid, descriptors));
        FSharpSet<ulong> bssids = new FSharpSet<ulong>(addresses);
        addresses = ListModule.Map<ManagedPacketDescriptor, ulong>(clientSelector, ListModule.Filter<ManagedPacketDescriptor>(validClient, descriptors));
        FSharpSet<ulong> clients = new FSharpSet<ulong>(addresses);

        FSharpFunc<ManagedPacketDescriptor, Unit> transmitterBssidReceiverClient = new TransmitterBssidReceiverClientSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> receiverBssidTransmitterClient = new ReceiverBssidTransmitterClientSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> transmitterClient = new TransmitterClientSetter();
        FSharpFunc<ManagedPacketDescriptor, Unit> receiverClient = new ReceiverClientSetter();
        FSharpFunc<ManagedPacketDescriptor, bool> transmitterIsBssid = new TransmitterBssidMembership(bssids);
        FSharpFunc<ManagedPacketDescriptor, bool> receiverIsBssid = new ReceiverBssidMembership(bssids);
        FSharpFunc<ManagedPacketDescriptor, bool> transmitterIsClient = new TransmitterClientMembership(clients);
        FSharpFunc<ManagedPacketDescriptor, bool> receiverIsClient = new ReceiverClientMembership(clients);

        // Pass 1: where the transmitter is a known BSSID, it becomes the BSSID and the receiver
        // becomes client. The set holds only values below the broadcast value, so these
        // descriptors drop out of pass 2's filter.
        FSharpList<ManagedPacketDescriptor> unresolved = FilterBroadcastBssid(descriptors, null);
        CreateFilteredAction<ManagedPacketDescriptor>(transmitterIsBssid, transmitterBssidReceiverClient).Invoke(unresolved);
        // Re-filtered after pass 1, so only descriptors that pass 1 left at the broadcast BSSID
        // are tried with the receiver; the transmitter rule therefore takes precedence.
        unresolved = FilterBroadcastBssid(descriptors, null);
        CreateFilteredAction<ManagedPacketDescriptor>(receiverIsBssid, receiverBssidTransmitterClient).Invoke(unresolved);
        // The client passes filter again after the BSSID passes, which may already have
        // overwritten the client.
        unresolved = FilterBroadcastClient(descriptors, null);
        CreateFilteredAction<ManagedPacketDescriptor>(transmitterIsClient, transmitterClient).Invoke(unresolved);
        // Receiver-as-client is tried only on descriptors that pass 3 left at the broadcast
        // client.
        unresolved = FilterBroadcastClient(descriptors, null);
        CreateFilteredAction<ManagedPacketDescriptor>(receiverIsClient, receiverClient).Invoke(unresolved);
    }

    /// <summary>
    /// Defers ProcessPackets into an F# async without running it.
    /// </summary>
    internal static FSharpAsync<Unit> ProcessPacketsAsync(FSharpList<ManagedPacketDescriptor> descriptors)
    {
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(
          new ProcessCollectionAsync(descriptors)
        );
    }

    /// <summary>
    /// Starts the async at once as a Task with no creation options and no cancellation token (null
    /// is F#'s None); the Task completes after all four passes.
    /// </summary>
    internal static Task<Unit> ProcessPacketsTask(FSharpList<ManagedPacketDescriptor> descriptors)
    {
        FSharpAsync<Unit> computation = ProcessPacketsAsync(descriptors);
        return FSharpAsync.StartAsTask<Unit>(computation, (FSharpOption<TaskCreationOptions>)null, (FSharpOption<CancellationToken>)null);
    }

    /// <summary>
    /// Closure behind ConvertPacketAsync that holds the frame to convert.
    /// </summary>
    [Serializable]
    internal sealed class AsyncPacketConverter : FSharpFunc<Unit, FSharpAsync<ManagedPacketDescriptor>>
    {
        public OutPacket packet;

        [System.Diagnostics.DebuggerNonUserCode]
        internal AsyncPacketConverter(OutPacket packet)
        {
            this.packet = packet;
        }

        public override FSharpAsync<ManagedPacketDescriptor> Invoke(Unit unitVar)
        {
            // The conversion runs synchronously inside the async, and its result is returned.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<ManagedPacketDescriptor>(PacketProcessing.ConvertPacket(packet));
        }
    }

    [Serializable]
    internal sealed class BroadcastBssidFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BroadcastBssidFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor mpd)
        {
            return mpd.ItsBssidMacAddress.ItsUlongValue == BroadcastAddressValue;
        }
    }

    [Serializable]
    internal sealed class BroadcastClientFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BroadcastClientFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor mpd)
        {
            return mpd.ItsClientMacAddress.ItsUlongValue == BroadcastAddressValue;
        }
    }

    /// <summary>
    /// Accepts a BSSID only if it is set, nonzero and below the broadcast value, and the frame has
    /// no problem flag; only these feed the BSSID set.
    /// </summary>
    [Serializable]
    internal sealed class ValidBssidFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ValidBssidFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsBssidMacAddress != null
                && pd.ItsBssidMacAddress.ItsUlongValue != 0ul
                && pd.ItsBssidMacAddress.ItsUlongValue < BroadcastAddressValue
                && pd.ItsProblemFlags == 0;
        }
    }

    /// <summary>
    /// Client counterpart of ValidBssidFilter, feeding the client set.
    /// </summary>
    [Serializable]
    internal sealed class ValidClientFilter : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ValidClientFilter()
        {
        }

        public override bool Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsClientMacAddress != null
                && pd.ItsClientMacAddress.ItsUlongValue != 0ul
                && pd.ItsClientMacAddress.ItsUlongValue < BroadcastAddressValue
                && pd.ItsProblemFlags == 0;
        }
    }

    /// <summary>
    /// Projection to the numeric BSSID, applied only after ValidBssidFilter has passed the
    /// descriptor.
    /// </summary>
    [Serializable]
    internal sealed class BssidSelector : FSharpFunc<ManagedPacketDescriptor, ulong>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BssidSelector()
        {
        }

        public override ulong Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsBssidMacAddress.ItsUlongValue;
        }
    }

    /// <summary>
    /// Projection to the numeric client, applied only after ValidClientFilter has passed the
    /// descriptor.
    /// </summary>
    [Serializable]
    internal sealed class ClientSelector : FSharpFunc<ManagedPacketDescriptor, ulong>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ClientSelector()
        {
        }

        public override ulong Invoke(ManagedPacketDescriptor pd)
        {
            return pd.ItsClientMacAddress.ItsUlongValue;
        }
    }

    /// <summary>
    /// Setter for pass 1: transmitter becomes BSSID and receiver becomes client.
    /// </summary>
    [Serializable]
    internal sealed class TransmitterBssidReceiverClientSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal TransmitterBssidReceiverClientSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsBssidMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsReceiverMacAddress;
            return null;
        }
    }

    /// <summary>
    /// Setter for pass 2: receiver becomes BSSID and transmitter becomes client.
    /// </summary>
    [Serializable]
    internal sealed class ReceiverBssidTransmitterClientSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ReceiverBssidTransmitterClientSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsBssidMacAddress = packetDescriptor.ItsReceiverMacAddress;
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            return null;
        }
    }

    /// <summary>
    /// Setter for pass 3: only the client changes, so BSSID keeps whatever the earlier passes set.
    /// </summary>
    [Serializable]
    internal sealed class TransmitterClientSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal TransmitterClientSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsTransmitterMacAddress;
            return null;
        }
    }

    /// <summary>
    /// Setter for pass 4: the receiver becomes client.
    /// </summary>
    [Serializable]
    internal sealed class ReceiverClientSetter : FSharpFunc<ManagedPacketDescriptor, Unit>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal ReceiverClientSetter()
        {
        }

        public override Unit Invoke(ManagedPacketDescriptor packetDescriptor)
        {
            packetDescriptor.ItsClientMacAddress = packetDescriptor.ItsReceiverMacAddress;
            return null;
        }
    }

    /// <summary>
    /// Tests the transmitter's numeric address against the BSSID set built in ProcessPackets;
    /// FSharpSet is an ordered tree, so each lookup is logarithmic.
    /// </summary>
    [Serializable]
    internal sealed class TransmitterBssidMembership : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> bssidList;

        [System.Diagnostics.DebuggerNonUserCode]
        internal TransmitterBssidMembership(FSharpSet<ulong> bssidList)
        {
            this.bssidList = bssidList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return bssidList.Contains(descriptor.ItsTransmitterMacAddress.ItsUlongValue);
        }
    }

    /// <summary>
    /// Same lookup as above, using the receiver's numeric address.
    /// </summary>
    [Serializable]
    internal sealed class ReceiverBssidMembership : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> bssidList;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ReceiverBssidMembership(FSharpSet<ulong> bssidList)
        {
            this.bssidList = bssidList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return bssidList.Contains(descriptor.ItsReceiverMacAddress.ItsUlongValue);
        }
    }

    /// <summary>
    /// Tests the transmitter's numeric address against the client set from ProcessPackets.
    /// </summary>
    [Serializable]
    internal sealed class TransmitterClientMembership : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> clientList;

        [System.Diagnostics.DebuggerNonUserCode]
        internal TransmitterClientMembership(FSharpSet<ulong> clientList)
        {
            this.clientList = clientList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return clientList.Contains(descriptor.ItsTransmitterMacAddress.ItsUlongValue);
        }
    }

    /// <summary>
    /// Tests the receiver's numeric address against the client set from ProcessPackets.
    /// </summary>
    [Serializable]
    internal sealed class ReceiverClientMembership : FSharpFunc<ManagedPacketDescriptor, bool>
    {
        public FSharpSet<ulong> clientList;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ReceiverClientMembership(FSharpSet<ulong> clientList)
        {
            this.clientList = clientList;
        }

        public override bool Invoke(ManagedPacketDescriptor descriptor)
        {
            return clientList.Contains(descriptor.ItsReceiverMacAddress.ItsUlongValue);
        }
    }

    /// <summary>
    /// Applies setFunction to each element that passes filterFunction. It then adds one to
    /// ProcessedCount per invocation, even when nothing matched, which is how ProcessPackets counts
    /// its stages.
    /// </summary>
    [Serializable]
    internal sealed class FilteredSetAction<T> : FSharpFunc<FSharpList<T>, Unit>
    {
        public FSharpFunc<T, bool> filterFunction;
        public FSharpFunc<T, Unit> setFunction;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FilteredSetAction(FSharpFunc<T, bool> filterFunction, FSharpFunc<T, Unit> setFunction)
        {
            this.filterFunction = filterFunction;
            this.setFunction = setFunction;
        }

        public override Unit Invoke(FSharpList<T> coll)
        {
            ListModule.Iterate<T>(setFunction, ListModule.Filter<T>(filterFunction, coll));
            PacketProcessing.ProcessedCount++;
            return null;
        }
    }

    /// <summary>
    /// Closure behind ProcessPacketsAsync. Invoke runs all of ProcessPackets synchronously and then
    /// returns an empty async, so the work is not split into async steps.
    /// </summary>
    [Serializable]
    internal sealed class ProcessCollectionAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        public FSharpList<ManagedPacketDescriptor> collection;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ProcessCollectionAsync(FSharpList<ManagedPacketDescriptor> collection)
        {
            this.collection = collection;
        }

        public override FSharpAsync<Unit> Invoke(Unit unitVar)
        {
            PacketProcessing.ProcessPackets(collection);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
    }
}
