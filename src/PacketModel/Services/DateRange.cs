/*
 * Holds a start and end time, and a duration that only this class can set.
 */
using System;

namespace PacketModel.Services
{
  public class DateRange
  {
    private DateTime ItsStartTimeInternal;
    private DateTime ItsEndTimeInternal;
    private TimeSpan ItsDurationInternal;

    public DateTime ItsStartTime { get; set; }
    public DateTime ItsEndTime { get; set; }
    public TimeSpan ItsDuration { get; private set; }
  }
}
