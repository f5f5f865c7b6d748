/*
 * Exposes IRetriever access as direct calls, F# async workflows and Tasks, and prepares the shared
 * PacketProcessing state for packet conversion. CollectPacketDescriptors does its work
 * synchronously: it resets the counters, buffers the input packets, converts them in parallel and
 * returns the descriptors in input order. The async and Task forms wrap it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Models;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using PacketEngine;
using PacketEngine.Interfaces;

internal static class RetrievalWorkflows
{
    internal static List<Bssid> GetBssidList(IRetriever retriever)
    {
        return retriever.GetBssidCollection();
    }

    internal static FSharpAsync<List<Bssid>> FetchBssidsAsync(IRetriever retriever)
    {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        // Delay means the retriever is called only when the workflow runs, and again on each run.
        return builder.Delay(FSharpFunc<Unit, FSharpAsync<List<Bssid>>>.FromConverter(unitVar => builder.Return(retriever.GetBssidCollection())));
    }

    internal static Task<List<Bssid>> FetchBssidsTask(IRetriever retriever)
    {
        // Starts the fetch at once on the thread pool, with no cancellation token.
        return FSharpAsync.StartAsTask(FetchBssidsAsync(retriever), null, null);
    }

    /// <summary>
    /// The shared counters are reset and sized before the parallel conversion. The monitor divides
    /// by StageTotal, so it must be set first.
    /// </summary>
    internal static FSharpList<ManagedPacketDescriptor> CollectPacketDescriptors(IRetriever retriever)
    {
        // Reset first so the monitor ratio for this run starts at 0.
        PacketProcessing.ProcessedCount = 0;
        List<OutPacket> indexedPackets = retriever.GetAllPacketsIndexed();
        FSharpList<OutPacket> inputPackets = SeqModule.ToList(indexedPackets);
        // For example, 1000 packets give 1000; an empty input gives 0, and the resulting 0/0 is
        // skipped by the monitor.
        PacketProcessing.StageTotal = inputPackets.Length;
        PacketProcessing.PacketBuffer = ArrayModule.OfList(inputPackets);
        FSharpList<FSharpAsync<ManagedPacketDescriptor>> descriptorTasks = ListModule.Map(
            FSharpFunc<OutPacket, FSharpAsync<ManagedPacketDescriptor>>.FromConverter(packet => PacketProcessing.ConvertPacketAsync(packet)),
            inputPackets);
        // Parallel starts every conversion at once, blocks until all finish and keeps input order
        // in the array; if any conversion throws, the exception propagates.
        ManagedPacketDescriptor[] packets = FSharpAsync.RunSynchronously(FSharpAsync.Parallel(descriptorTasks), null, null);
        return SeqModule.ToList(packets);
    }

    internal static FSharpAsync<FSharpList<ManagedPacketDescriptor>> CollectPacketDescriptorsAsync(IRetriever retriever)
    {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        // Deferred, so collection and its counter resets happen only when the workflow runs.
        return builder.Delay(FSharpFunc<Unit, FSharpAsync<FSharpList<ManagedPacketDescriptor>>>.FromConverter(unitVar => builder.Return(CollectPacketDescriptors(retriever))));
    }

    internal static Task<FSharpList<ManagedPacketDescriptor>> CollectPacketDescriptorsTask(IRetriever retriever)
    {
        return FSharpAsync.StartAsTask(CollectPacketDescriptorsAsync(retriever), null, null);
    }
}
