namespace Infrastructure.Enums
{
    /// <summary>
    /// What the charts measure a node or a time bucket by.
    /// </summary>
    public enum TreepieTypeEnum
    {
        AirTime,
        Packets,
        Bytes
    }
}
