/*
 * Wraps a list of packet descriptors with the times of the earliest and latest packet.
 * Enumeration, generic or not, walks ItsPackets directly, so ItsPackets must be set before the
 * collection is enumerated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParserLibInterface;

namespace PacketModel
{
  public class PacketCollection : IEnumerable<IPacketDescriptor>
  {
    private DateTime ItsStartTimeInternal;
    private IList<IPacketDescriptor> ItsPacketsInternal;
    private DateTime ItsEndTimeInternal;
    public event EventHandler CollectionUpdatedEvent;

    public DateTime ItsEndTime { get; set; }
    /// <summary>
    /// The setter is internal, so only this assembly can swap the list behind a collection.
    /// </summary>
    public IList<IPacketDescriptor> ItsPackets { get; internal set; }
    public DateTime ItsStartTime { get; set; }

    public IEnumerator<IPacketDescriptor> GetEnumerator()
    {
      return this.ItsPackets.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
