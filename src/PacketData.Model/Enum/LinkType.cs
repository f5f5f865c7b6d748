namespace PacketData.Model.Enum
{
    /// <summary>
    /// Capture link-type numbers, as pcap and pcapng store them.
    /// </summary>
    public enum LinkType
    {
        Ethernet = 1,
        Ieee80211 = 105,
        Prism = 119,
        RadioTap = 127,
        Ppi = 192
    }
}
