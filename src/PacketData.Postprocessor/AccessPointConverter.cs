/// <summary>
/// Converts packet-engine BSSID records into WiFiAccessPoint objects and keeps process-wide
/// counters, timestamp unit conversions and a progress scaler alongside. ConvertAll stores the
/// input length in LastBssidCount, then maps each BSSID through BssidToAccessPointMapper to
/// ToAccessPoint. ToAccessPoint copies the record's fields, parses its information-element bytes
/// when present, fills the remaining fields with fixed values and bumps ScanCount. ConvertAllAsync
/// defers that same work until the async is started. The counters live in ScanCounters and are
/// reached through AccessPointConverter's properties, so every converter call writes shared static
/// state. ProgressHandler maps a per-stage fraction into one band of an overall progress bar.
/// </summary>
internal static class PacketQueueState
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly System.DateTime EpochStart;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static PacketEngine.OutPacket[] OutPackets;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int ProcessedCount;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int StageTotal;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int ErrorCount;

    /// <summary>
    /// Runs once, before the first access to any static member of this class.
    /// </summary>
    static PacketQueueState()
    {
        EpochStart = new System.DateTime(1970, 1, 1, 0, 0, 0);
        OutPackets = new PacketEngine.OutPacket[0];
        ProcessedCount = 0;
        // The stage total starts at 1, so the packet monitor reads 0 rather than NaN before a
        // stage sets it.
        StageTotal = 1;
    }
}

[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
internal static class AccessPointConverter
{
    /// <summary>
    /// Backed by ScanCounters.ScanCount, so every reader and writer of either name shares one
    /// counter, with no locking.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    internal static int ScanCount
    {
        get
        {
            return ScanCounters.ScanCount;
        }
        
        set
        {
            ScanCounters.ScanCount = value;
        }
    }

    /// <summary>
    /// Backed by ScanCounters.LastBssidCount, which starts at 1, so it reads 1 before any
    /// ConvertAll call.
    /// </summary>
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    internal static int LastBssidCount
    {
        get
        {
            return ScanCounters.LastBssidCount;
        }
        
        set
        {
            ScanCounters.LastBssidCount = value;
        }
    }

    /// <summary>
    /// Reads and then writes ScanCounters.ScanCount through the property. This is the same counter
    /// ToAccessPoint raises once per converted BSSID.
    /// </summary>
    internal static void IncrementScanCount()
    {
        AccessPointConverter.ScanCount++;
    }

    /// <summary>
    /// Copies the input into an F# list and casts each double to float. Each result is then
    /// appended to a new List in the original order. For example, [5.5; 54.0] becomes [5.5f; 54f],
    /// and an empty input gives an empty list.
    /// </summary>
    internal static System.Collections.Generic.List<float> ToFloatList(System.Collections.Generic.List<double> values)
    {
        System.Collections.Generic.List<float> @out;
        @out = new System.Collections.Generic.List<float>();
        Microsoft.FSharp.Collections.ListModule.Iterate<float>(new AccessPointConverter.FloatCollector(@out), Microsoft.FSharp.Collections.ListModule.Map<double, float>(new AccessPointConverter.DoubleToFloatConverter(), Microsoft.FSharp.Collections.SeqModule.ToList<double>(values)));
        return @out;
    }

    internal static RalnoVan.Shared.CoreWiFi.WiFiAccessPoint ToAccessPoint(PacketEngine.Bssid bssid)
    {
        RalnoVan.Shared.CoreWiFi.WiFiAccessPoint accessPoint;
        accessPoint = new RalnoVan.Shared.CoreWiFi.WiFiAccessPoint();
        accessPoint.ItsWpsFlag = bssid.ItsWpsFlag;
        accessPoint.Its80211gProtectionFlag = bssid.ItsGProtectionFlag;
        // Convert.ToByte is checked, so a channel value that does not fit in a byte throws instead
        // of wrapping.
        accessPoint.ItsChannelList = new System.Collections.Generic.List<byte>();
        accessPoint.ItsChannelList.Add(System.Convert.ToByte(bssid.ItsChannel));
        accessPoint.ItsDeviceName = bssid.ItsDeviceName;
        accessPoint.ItsMacAddress = new RalnoVan.WiFi.Models.MacAddress((ulong)bssid.ItsBssid);
        accessPoint.ItsSsidList = new System.Collections.Generic.List<string>();
        accessPoint.ItsSsidList.Add(bssid.ItsEssid);
        // True only when the array is null. An empty array is not null, so it takes the parsing
        // branch and yields an empty raw list.
        if (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<byte[]>(bssid.ItsInformationElementBytes, null))
        {
            // With no IE bytes, security mode and supported rates are left at whatever the
            // WiFiAccessPoint constructor gives them.
            accessPoint.ItsRawIeData = new System.Collections.Generic.List<byte>();
        }
        else
        {
            // ToList copies the bytes, so later changes to the BSSID's array do not reach
            // ItsRawIeData.
            accessPoint.ItsRawIeData = System.Linq.Enumerable.ToList<byte>(bssid.ItsInformationElementBytes);
            RalnoVan.WiFi.Models.PhyTypeSettings phySettings = RalnoVan.WiFi.Services.IEParser.Parse(bssid.ItsInformationElementBytes);
            // Checked conversion, so an authentication value outside the uint range throws here.
            accessPoint.ItsSecurityModeInt = System.Convert.ToUInt32(phySettings.ItsSecurityAuthentication);
            accessPoint.ItsSupportedRates = AccessPointConverter.ToFloatList(phySettings.ItsSupportedRates);
        }

        // These fields are set to fixed values on every conversion, whether or not IE data was
        // parsed. Each call also creates fresh empty lists, so no two access points share a list
        // instance.
        accessPoint.Its80211bFlag = false;
        accessPoint.Its80211nFlag = false;
        accessPoint.ItsBeaconInterval = (ushort) 0;
        accessPoint.ItsCapabilities = (ushort) 0;
        accessPoint.ItsObservedPhyTypes = new System.Collections.Generic.List<RalnoVan.WiFi.Enums.PhyTypeEnum>();
        accessPoint.ItsClients = new System.Collections.Generic.List<RalnoVan.Shared.CoreWiFi.WiFiClient>();
        accessPoint.ItsRadioString = string.Empty;
        // Raised once per BSSID. If a conversion throws partway through ConvertAll, the BSSIDs
        // converted before it have already been counted.
        AccessPointConverter.ScanCount++;
        return accessPoint;
    }

    internal static Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint> ConvertAll(Microsoft.FSharp.Collections.FSharpList<PacketEngine.Bssid> bssids)
    {
        // Set before mapping, so it records the input length even when a later conversion throws.
        // An empty list stores 0 and returns an empty list.
        AccessPointConverter.LastBssidCount = bssids.Length;
        return Microsoft.FSharp.Collections.ListModule.Map<PacketEngine.Bssid, RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>(new AccessPointConverter.BssidToAccessPointMapper(), bssids);
    }

    internal static Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>> ConvertAllAsync(Microsoft.FSharp.Collections.FSharpList<PacketEngine.Bssid> bssids)
    {
        // Delay means nothing is converted until the async is started. Each start calls ConvertAll
        // again and updates both counters again.
        return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>>(new AccessPointConverter.AccessPointListAsyncFactory(bssids));
    }

    [System.Serializable]
    internal class FloatCollector : Microsoft.FSharp.Core.FSharpFunc<float, Microsoft.FSharp.Core.Unit>
    {
        /// <summary>
        /// The caller's list, not a copy. Invoke appends to it, which is how ToFloatList collects
        /// its results.
        /// </summary>
        public System.Collections.Generic.List<float> @out;
        [System.Diagnostics.DebuggerNonUserCode]
        internal FloatCollector(System.Collections.Generic.List<float> target)
        {
            this.@out = target;
        }

        public override Microsoft.FSharp.Core.Unit Invoke(float n)
        {
            this.@out.Add(n);
            // Null is the F# unit value.
            return null;
        }

    }

    [System.Serializable]
    internal class DoubleToFloatConverter : Microsoft.FSharp.Core.FSharpFunc<double, float>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal DoubleToFloatConverter()
        {
        }

        public override float Invoke(double n)
        {
            // The cast rounds to the nearest float. A double beyond float's range becomes infinity
            // instead of throwing.
            return (float)n;
        }

    }

    [System.Serializable]
    internal class BssidToAccessPointMapper : Microsoft.FSharp.Core.FSharpFunc<PacketEngine.Bssid, RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>
    {
        [System.Diagnostics.DebuggerNonUserCode]
        internal BssidToAccessPointMapper()
        {
        }

        public override RalnoVan.Shared.CoreWiFi.WiFiAccessPoint Invoke(PacketEngine.Bssid bssid)
        {
            return AccessPointConverter.ToAccessPoint(bssid);
        }

    }

    [System.Serializable]
    internal class AccessPointListAsyncFactory : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>>>
    {
        /// <summary>
        /// Captured when the async is built, and only read when Invoke runs.
        /// </summary>
        public Microsoft.FSharp.Collections.FSharpList<PacketEngine.Bssid> bssidList;
        [System.Diagnostics.DebuggerNonUserCode]
        internal AccessPointListAsyncFactory(Microsoft.FSharp.Collections.FSharpList<PacketEngine.Bssid> bssids)
        {
            this.bssidList = bssids;
        }

        public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>> Invoke(Microsoft.FSharp.Core.Unit unitVar)
        {
            // ConvertAll runs synchronously on the thread that starts the async. Return only wraps
            // the finished list.
            return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Microsoft.FSharp.Collections.FSharpList<RalnoVan.Shared.CoreWiFi.WiFiAccessPoint>>(AccessPointConverter.ConvertAll(this.bssidList));
        }

    }

}

internal static class ScanCounters
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int ScanCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int LastBssidCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int ScanReserved;

    static ScanCounters()
    {
        ScanCount = 0;
        LastBssidCount = 1;
    }
}

[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
internal static class TimestampConverter
{
    internal static double MillisecondsToSeconds(uint value)
    {
        // 2500 becomes 2.5.
        return value / 1000d;
    }

    internal static double TicksToSeconds(uint value)
    {
        // Same arithmetic as MillisecondsToSeconds, so 2500 becomes 2.5.
        return value / 1000d;
    }

    internal static double MicrosecondsToSeconds(uint value)
    {
        // Divides by 1000 twice, so 1,500,000 becomes 1.5. Every uint converts to double exactly.
        return value / 1000d / 1000d;
    }
}
namespace PacketData.Postprocessor
{
    [System.Serializable]
    [Microsoft.FSharp.Core.AllowNullLiteral]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public class ProgressHandler
    {
        internal PacketEngine.Interfaces.IProgressNotifier notifier;
        internal double minimum;
        internal double maximum;

        /// <summary>
        /// The band is not validated. If maximum is below minimum, rising fractions report falling
        /// values.
        /// </summary>
        public ProgressHandler(PacketEngine.Interfaces.IProgressNotifier notifier, double minimum, double maximum)
        {
            this.notifier = notifier;
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>
        /// Maps a fraction of the current stage into the band [minimum, maximum] and reports it.
        /// </summary>
        public void Report(double fraction)
        {
            // With minimum 0.2 and maximum 0.6, a fraction of 0.5 reports 0.2 + 0.5 × 0.4 = 0.4.
            // The fraction is not clamped, so 1.5 reports 0.8, past maximum.
            this.notifier.Report((float)(this.minimum + fraction * (this.maximum - this.minimum)));
        }
    }

}
