/*
 * Keeps three views of the capture: the full collection, a working collection and the working
 * collection at the current depth. InitializeManaged must run first. It sets all three to the
 * whole capture, stores the BSSID to SSID map and counts bad packets.
 * ReplaceWorkingPacketCollection rebuilds the working pair on a thread-pool task. A shared lock
 * and a cancellation source make sure that only the newest request, if it is not cancelled, writes
 * its result.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Services;
using PacketModel.Interfaces;
using ParserLibInterface;

namespace PacketModel
{
  [Export(typeof(IPacketCollectionContainer))]
  public class PacketCollectionContainer : IPacketCollectionContainer
  {
    /// <summary>
    /// MEF fills this field after construction, so it is still null while a constructor runs.
    /// </summary>
    [Import]
    private ApAliasService ItsApAliasService;
    /// <summary>
    /// 0xffffffffffff keeps the low 48 bits of a ulong, the six bytes of a MAC address.
    /// </summary>
    private const ulong MacAddressMaskValue = 0xffffffffffff;
    private const int MinimumPacketsPerMacAddressThreshold = 10;
    private const ulong EmptyProbeRequestMac = 0;
    private Dictionary<ulong, int> ItsNumberOfPacketForMacAddressInternal;
    private List<ulong> ItsLastRemovedMacAddresses;
    private readonly NodeTree ItsNodeTree; 
    private readonly IEventAggregator ItsEventAggregator;
    private PacketFriendlyNameLookup ItsFriendlyNameLookup;
    private VendorGenerator ItsVendorGenerator;
    private IPacketDescriptor ItsSelectedPacketInternal;
    private uint ItsBadPacketCountInternal;
    private Dictionary<ulong, string> ItsBssidToSsidDictionaryInternal;
    private List<ulong> ItsDeAuthSpooferListInternal;
    private PacketCollection ItsFullPacketCollectionInternal;
    private Dictionary<ulong, string> ItsMacToVendorDictionaryInternal;
    private PacketCollection ItsWorkingPacketCollectionInternal;
    private PacketCollection ItsWorkingPacketCollectionAtCurrentDepthInternal;

    public uint ItsBadPacketCount { get; private set; }
    public Dictionary<ulong, string> ItsBssidToSsidDictionary { get; private set; }
    public List<ulong> ItsDeAuthSpooferList { get; private set; }
    public PacketCollection ItsFullPacketCollection { get; private set; }
    public Dictionary<ulong, string> ItsMacToVendorDictionary { get; private set; }
    public PacketCollection ItsWorkingPacketCollection { get; private set; }
    public PacketCollection ItsWorkingPacketCollectionAtCurrentDepth { get; private set; }
    public IPacketDescriptor ItsSelectedPacket { get; set; }

    /// <summary>
    /// Cancels the replacement of the working collection that is still pending.
    /// </summary>
    private CancellationTokenSource ItsPendingTaskCancellationSource;
    /// <summary>
    /// Guards the cancellation source and the paired writes that the background task makes.
    /// </summary>
    private readonly object ItsPendingTaskLock = new object();

    private static PacketCollection CreateCollection(IList<IPacketDescriptor> packets)
    {
      var collection = new PacketCollection { ItsPackets = packets };
      // An empty list skips Min and Max, which would throw on an empty sequence, and leaves both
      // times at default(DateTime). Example: timestamps at 3 s, 1 s and 7 s give a start of 1 s
      // and an end of 7 s.
      if (packets.Count > 0)
      {
        collection.ItsStartTime = packets.Min(p => p.ItsTimeStamp);
        collection.ItsEndTime = packets.Max(p => p.ItsTimeStamp);
      }
      return collection;
    }

    /// <summary>
    /// Another collection over the same packets and times, so the times are not scanned again.
    /// </summary>
    private static PacketCollection CopyOf(PacketCollection collection)
    {
      // The packet list is shared, not copied, so a change to it shows in every collection made
      // from it.
      return new PacketCollection { ItsPackets = collection.ItsPackets, ItsStartTime = collection.ItsStartTime, ItsEndTime = collection.ItsEndTime };
    }

    /// <summary>
    /// The full, working and current depth collections all start as the whole capture.
    /// </summary>
    public void InitializeManaged(IList<IPacketDescriptor> packetDescriptors, Dictionary<ulong, string> bssids)
    {
      // Cancelling first means a replacement that started earlier fails its locked token check and
      // cannot later overwrite these fresh collections.
      CancelPendingTask();
      ItsFullPacketCollection = CreateCollection(packetDescriptors);
      ItsWorkingPacketCollection = CopyOf(ItsFullPacketCollection);
      ItsWorkingPacketCollectionAtCurrentDepth = CopyOf(ItsFullPacketCollection);
      // Stored by reference, so later edits by the caller show here.
      ItsBssidToSsidDictionary = bssids;
      // A packet counts as bad when ItsProblemFlags is above zero. For example, flags of 0, 2, 0
      // and 1 give a count of 2.
      ItsBadPacketCount = (uint)packetDescriptors.Count(p => p.ItsProblemFlags > 0);
    }

    public void ReplaceWorkingPacketCollectionAtCurrentDepth(IList<IPacketDescriptor> newPackets)
    {
      // Only the depth view changes here, synchronously. A replacement still pending will
      // overwrite this view when it completes.
      ItsWorkingPacketCollectionAtCurrentDepth = CreateCollection(newPackets);
    }

    /// <summary>
    /// Builds the new working collection in the background; the view at the current depth starts
    /// over from it. A replacement cancelled before it ran changes nothing.
    /// </summary>
    public Task ReplaceWorkingPacketCollection(IList<IPacketDescriptor> newPackets)
    {
      CancellationToken token;
      // The previous source is cancelled and a new one made under the lock, so only the latest
      // call holds a live token. With calls A then B, A's token is cancelled and B's is live.
      lock (ItsPendingTaskLock)
      {
        ItsPendingTaskCancellationSource?.Cancel();
        ItsPendingTaskCancellationSource = new CancellationTokenSource();
        token = ItsPendingTaskCancellationSource.Token;
      }
      // The token also goes to Task.Run, so a task cancelled before it starts skips its body and
      // ends Canceled.
      return Task.Run(() =>
      {
        // The collections are built outside the lock, so the Min and Max scans do not block other
        // callers.
        PacketCollection working = CreateCollection(newPackets);
        PacketCollection atCurrentDepth = CopyOf(working);
        lock (ItsPendingTaskLock)
        {
          // The check runs inside the same lock that cancels, so once a newer call or
          // CancelPendingTask has cancelled this token, neither field can be written. The throw
          // ends the task as Canceled.
          token.ThrowIfCancellationRequested();
          ItsWorkingPacketCollection = working;
          ItsWorkingPacketCollectionAtCurrentDepth = atCurrentDepth;
        }
      }, token);
    }

    public void CancelPendingTask()
    {
      lock (ItsPendingTaskLock)
      {
        // The source is cancelled but not replaced. Cancelling it again on the next replace has no
        // further effect.
        ItsPendingTaskCancellationSource?.Cancel();
      }
    }
  }
}
