namespace PacketData.Model.PcapNg.Header
{
    /// <summary>
    /// The pcapng block type numbers that the parser reads.
    /// </summary>
    public enum BlockType
    {
        EnhancedPacket = 6,
        SectionHeader = 0x0A0D0D0A
    }
}
