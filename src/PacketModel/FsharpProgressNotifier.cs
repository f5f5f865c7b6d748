/*
 * Adapts a ProgressNotifier so it can be passed wherever an IProgressNotifier or an
 * IProgress<float> is expected; each value given to Report is written onto the wrapped notifier.
 */
using System;
using Infrastructure.ViewModels;
using PacketEngine.Interfaces;

namespace PacketModel
{
  public class FsharpProgressNotifier : IProgressNotifier, IProgress<float>
  {
    private readonly ProgressNotifier ItsFsharpNotifier;

    public bool ItsActiveFlag { get; set; }
    public string ItsName { get; }
    public int ItsPriority { get; }
    public float ItsValue { get; }

    public FsharpProgressNotifier(ProgressNotifier notifier)
    {
      this.ItsFsharpNotifier = notifier;
      // Name and priority are copied once here, so later changes on the wrapped notifier do not
      // show through this object.
      this.ItsName = notifier.ItsName;
      this.ItsPriority = notifier.ItsPriority;
      this.ItsActiveFlag = true;
    }

    /// <summary>
    /// Hands the engine's progress on to the program's notifier.
    /// </summary>
    public void Report(float value)
    {
      this.ItsFsharpNotifier.ItsValue = value;
    }
  }
}
