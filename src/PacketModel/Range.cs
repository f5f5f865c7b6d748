/*
 * Holds a start and an end value as doubles, which only this class can set.
 */
using System;
using Infrastructure;

namespace PacketModel
{
  public class Range
  {
    private const double Epsilon = 0.000001;
    private double ItsStartValueInternal;
    private double ItsEndValueInternal;

    public double ItsEndValue { get; private set; }
    public double ItsStartValue { get; private set; }
  }
}
