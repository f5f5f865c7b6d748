/// <summary>
/// Exposes packet descriptors in a blocking collection, with a completion flag and an Execute
/// operation.
/// </summary>
internal interface IDescriptorQueue
{
  System.Collections.Concurrent.BlockingCollection<PacketData.Model.PacketDescriptor> Descriptors { get; }

  bool IsCompleted { get; }

  void Execute();
}
