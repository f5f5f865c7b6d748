namespace PacketData.Model.RadioTapHeader
{
    /// <summary>
    /// What the radiotap parser has read so far: the running offset that alignment is computed
    /// against, the header's lengths, and the values of the fields it parses.
    /// </summary>
    public sealed record RadioTapHeader(int radiotapAlignment, int radiotapFixedLength, int radiotapTotalLength, byte radiotapFlags,
        uint dataRateMbps, int rssi, bool channelPresent, uint channelFrequency, uint channelFlags,
        bool xChannelPresent, uint xChannelNumber, uint xChannelFrequency, uint xChannelFlags, uint xChannelMaxPower,
        bool htPresent, uint htKnown, uint htFlags, uint htMcs, bool vhtPresent, uint vhtKnown,
        uint vhtFlags, uint vhtMcsNss, uint vhtBandwidth);

    /// <summary>
    /// The values of the fields that a radiotap header does not carry.
    /// </summary>
    public static class Rth
    {
        public const byte radiotapFlags = 0;
        public const uint dataRateMbps = 0;
        public const int rssi = 0;
        public const bool channelPresent = false;
        public const uint channelFrequency = 0;
        public const uint channelFlags = 0;
        public const bool xChannelPresent = false;
        public const uint xChannelNumber = 0;
        public const uint xChannelFrequency = 0;
        public const uint xChannelFlags = 0;
        public const uint xChannelMaxPower = 0;
        public const bool htPresent = false;
        public const uint htKnown = 0;
        public const uint htFlags = 0;
        public const uint htMcs = 0;
        public const bool vhtPresent = false;
        public const uint vhtKnown = 0;
        public const uint vhtFlags = 0;
        public const uint vhtMcsNss = 0;
        public const uint vhtBandwidth = 0;
    }
}

namespace PacketData.Model
{
    /// <summary>
    /// PPI header: the base header and the values of the 802.11 fields it carries. channel is the
    /// frequency in MHz; fcsValid is false when the FCS or the PHY reported an error.
    /// </summary>
    public static class Ppi
    {
        public sealed record Header(byte version, bool aligned, ushort length, uint linkType, bool fcsPresent, bool fcsValid,
            float dataRateMbps, ushort channel, short antSignal, short antNoise, bool ofdm, bool cck, bool twoGhz, bool fiveGhz,
            bool greenfield, bool retransmit, bool channel40MHz, bool shortGuard);

        public sealed record Field(ushort fieldType, byte[] data);

        public static class Defaults
        {
            public static readonly Header defaultHeader = new Header(0, false, 0, 0, false, true, 0f, 0, 0, 0,
                false, false, false, false, false, false, false, false);
        }
    }

    /// <summary>
    /// Prism header: message code and length, and the values of the tagged items the parser reads.
    /// </summary>
    public static class PrismHeader
    {
        public sealed record Header(uint messageCode, uint headerLength, uint channel, int rssi, float dataRateMbps, int frameLength);

        public sealed record Field(uint fieldType, byte[] data);

        /// <summary>
        /// A PRISM_800 header: message code 0x44 and 144 bytes.
        /// </summary>
        public static readonly Header defaultHeader = new Header(0x44u, 144u, 0u, 0, 0f, 0);
    }
}
