/*
 * Holds the time-bucketed view of the packets: every bucket and a filtered subset, the data's
 * start and end times, and the smallest and largest value for each TreepieTypeEnum. It also holds
 * the selected range, both as numbers and as dates. It is exported through MEF, works from an
 * IPacketCollectionContainer, and declares PacketBucketsAvailableEvent for subscribers. Disposing
 * it cancels the bucket work through the cancellation source and releases that source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using Infrastructure.Enums;
using RalnoVan.Infrastructure;
using PacketModel.Interfaces;
using ParserLibInterface;

namespace PacketModel.Services
{
  [Export]
  public class PacketBucketsGenerator : IDisposable
  {
    private const uint TimeBucketInterval = 500;

    private double ItsLastBucketTime;
    private long ItsLastBucketTicks;
    private readonly IPacketCollectionContainer ItsPacketCollectionManager;
    private Range ItsSelectedRangeInternal;
    private List<IPacketDescriptor> ItsDisplayedPackets;
    private CancellationTokenSource ItsPacketBucketCancellationSource;
    private DateTime ItsDataStartTimeInternal;
    private DateTime ItsDataEndTimeInternal;
    private DateTime ItsStartTimeInternal;
    private IList<PacketTimeBucket> ItsAllBucketsInternal;
    private IList<PacketTimeBucket> ItsFilteredBucketsInternal;
    private IDictionary<TreepieTypeEnum, double> ItsPacketBucketsSmallestNumberDictionary;
    private IDictionary<TreepieTypeEnum, double> ItsPacketBucketsLargestNumberDictionary;
    private DateRange ItsSelectedDateRangeInternal;
    public event EventHandler PacketBucketsAvailableEvent;

    public DateTime ItsDataEndTime { get; private set; }
    public DateTime ItsDataStartTime { get; private set; }
    public IList<PacketTimeBucket> ItsAllBuckets { get; private set; }
    public IList<PacketTimeBucket> ItsFilteredBuckets { get; private set; }
    public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMaxDict { get; private set; }
    public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMinDict { get; private set; }
    public Range ItsSelectedRange { get; set; }
    public DateRange ItsSelectedDateRange { get; private set; }

    public void Dispose()
    {
      // Cancel must come before Dispose, because cancelling a disposed source throws
      // ObjectDisposedException. The null checks let Dispose run when no source was ever created.
      ItsPacketBucketCancellationSource?.Cancel();
      ItsPacketBucketCancellationSource?.Dispose();
    }
  }
}
