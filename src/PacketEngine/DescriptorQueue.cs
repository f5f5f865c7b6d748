using System.Collections.Concurrent;
using System.Threading;
using PacketData.Model;
using PacketData.Parser;
using PacketData.Utility;

/// <summary>
/// Runs the parser over one reader into a queue that the collector consumes while it fills.
/// </summary>
internal sealed class DescriptorQueue : IDescriptorQueue
{
    private readonly IByteReader reader;
    private readonly CancellationTokenSource canceller;

    public DescriptorQueue(IByteReader reader, CancellationTokenSource canceller)
    {
        this.reader = reader;
        this.canceller = canceller;
    }

    public BlockingCollection<PacketDescriptor> Descriptors { get; } = new BlockingCollection<PacketDescriptor>();

    public ConcurrentDictionary<ulong, BssidDescriptor> BssidDescriptors { get; } = new ConcurrentDictionary<ulong, BssidDescriptor>();

    public bool IsCompleted => this.Descriptors.IsCompleted;

    /// <summary>
    /// Adding completes however the parse ends, so a consumer never waits on a failed parse.
    /// </summary>
    public void Execute()
    {
        try
        {
            new Dispatcher().parse(this.reader, this.Descriptors, this.BssidDescriptors, this.canceller);
        }
        finally
        {
            this.Descriptors.CompleteAdding();
        }
    }
}
