/*
 * Builds two F# async polling loops that report progress while a retrieval stage runs: each loop
 * reads a flag on the postprocessor, turns shared static counters into a 0 to 1 ratio, reports it
 * and sleeps. A loop keeps repeating until the postprocessor clears its flag, which the flag is
 * checked for before each tick.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using PacketData.Postprocessor;

internal static class MonitorWorkflows
{
    internal static FSharpAsync<Unit> CreateBssidMonitorWorkflow(Postprocessor postprocessor, Unit unit)
    {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        // Delay defers the whole loop, so the flag is first read when the workflow is started, not
        // when it is created.
        return builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(start =>
            builder.While(
                FSharpFunc<Unit, bool>.FromConverter(check => postprocessor.monitorBssidFlag),
                builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(step =>
                {
                    // Ratio of scanned access points to the expected count, for example 30 of 120
                    // gives 0.25; it is refreshed every 50 ms.
                    double progressValue = (double)AccessPointConverter.ScanCount / (double)AccessPointConverter.LastBssidCount;
                    return ReportAndSleep(builder, postprocessor, progressValue, 50);
                })))));
    }

    internal static FSharpAsync<Unit> CreatePacketMonitorWorkflow(Postprocessor postprocessor, Unit unit)
    {
        FSharpAsyncBuilder builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
        return builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(start =>
            builder.While(
                FSharpFunc<Unit, bool>.FromConverter(check => postprocessor.monitorPacketsFlag),
                builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(step =>
                {
                    // ProcessedCount over StageTotal, where StageTotal is the input packet
                    // count. For example, 250 of 1000 gives 0.25.
                    double progressValue = (double)PacketProcessing.ProcessedCount / (double)PacketProcessing.StageTotal;
                    // Polled every 10 ms, five times as often as the access point monitor.
                    return ReportAndSleep(builder, postprocessor, progressValue, 10);
                })))));
    }

    private static FSharpAsync<Unit> ReportAndSleep(FSharpAsyncBuilder builder, Postprocessor postprocessor, double progressValue, int delayMilliseconds)
    {
        // Both counters at zero give 0/0, which is NaN, so such a tick reports nothing but still
        // sleeps.
        if (!double.IsNaN(progressValue))
            postprocessor.progress.Report(progressValue);
        // The sleep comes before the next flag check, so a cleared flag ends the loop up to one
        // interval later.
        return builder.Bind(FSharpAsync.Sleep(delayMilliseconds), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(done => builder.Return<Unit>(null)));
    }
}
