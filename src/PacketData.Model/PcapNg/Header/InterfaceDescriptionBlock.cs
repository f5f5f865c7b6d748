namespace PacketData.Model.PcapNg.Header
{
    /// <summary>
    /// The fixed part of a pcapng interface description block.
    /// </summary>
    public sealed record InterfaceDescriptionBlock(BlockType BlockType, uint BlockLength, ushort LinkType, ushort Reserved, uint SnapLength);
}
