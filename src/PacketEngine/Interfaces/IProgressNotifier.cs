/*
 * Extends IProgress<float>, so progress arrives through Report, and adds a settable active flag
 * and a read-only name, priority and value.
 */
using System;

namespace PacketEngine.Interfaces
{
    public interface IProgressNotifier : IProgress<float>
    {
        bool ItsActiveFlag { get; set; }

        string ItsName { get; }

        int ItsPriority { get; }

        float ItsValue { get; }
    }
}
