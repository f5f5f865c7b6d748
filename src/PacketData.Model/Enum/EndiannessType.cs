namespace PacketData.Model.Enum
{
    /// <summary>
    /// Byte order of a capture file's numbers. Unknown until the file's magic number is read.
    /// </summary>
    public enum EndiannessType
    {
        Unknown = 0,
        LittleEndian = 1,
        BigEndian = 2
    }
}
