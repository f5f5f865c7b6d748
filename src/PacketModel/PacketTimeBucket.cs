/*
 * A data holder for one time bucket: start and end ticks, packet and byte counts, summed air time
 * in ticks, and a time value.
 */
namespace PacketModel
{
  public class PacketTimeBucket
  {
    private long ItsStartTicksInternal;
    private uint ItsPacketsInternal;
    private long ItsEndTicksInternal;
    private uint ItsBytesInternal;
    private long ItsAggregateAirTimeTicksInternal;
    private double ItsTimeInternal;

    public long ItsAggregateAirTimeTicks { get; set; }
    public uint ItsBytes { get; set; }
    public long ItsEndTicks { get; set; }
    public uint ItsPackets { get; set; }
    public long ItsStartTicks { get; set; }
    public double ItsTime { get; set; }
  }
}
