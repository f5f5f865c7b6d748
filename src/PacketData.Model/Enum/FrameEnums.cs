namespace PacketData.Model.Enum
{
    /// <summary>
    /// The 802.11 frame type number from the frame control field.
    /// </summary>
    public enum FrameType
    {
        Management = 0,
        Control = 1,
        Data = 2
    }

    /// <summary>
    /// The 4-bit 802.11 subtype number; its meaning depends on the frame type.
    /// </summary>
    public enum FrameSubType
    {
    }

    /// <summary>
    /// Type and subtype in one value: type * 4 | 1 &lt;&lt; (subtype + 4), so every type and
    /// subtype pair has its own value.
    /// </summary>
    public enum FrameSuperType : uint
    {
        Rts = 1 * 4 | 1u << (11 + 4)
    }

    /// <summary>
    /// The physical layer a frame was sent with, as far as the radio header tells.
    /// </summary>
    public enum PhyType
    {
        Unknown = 0,
        Dsss = 1,
        Ofdm = 2,
        Ht = 3,
        Vht = 4
    }
}
