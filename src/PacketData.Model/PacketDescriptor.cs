using PacketData.Model.Enum;

namespace PacketData.Model
{
    /// <summary>
    /// Everything the parser learns of one capture record. A new one has all-zero navigation and
    /// PLCP values, so a record header that could not be read leaves TotalRecordLength at 0.
    /// </summary>
    public class PacketDescriptor
    {
        public PacketNavigation PacketNavigation { get; set; } = new PacketNavigation(0, 0, 0, 0, false);
        public PlcpInfo PlcpInfo { get; set; } = new PlcpInfo(false, false, false, false, false, 0f, 0, 0, false, false, false,
            false, false, false, false, false, 0, 0, false, false, 0, 0, 0, false, 0, 0, 0, 0);
        public ulong TimestampInUs { get; set; }
        public float DataRateMbps { get; set; }
        public bool IsValid { get; set; }
        public FrameType FrameType { get; set; }
        public FrameSubType FrameSubType { get; set; }
        public FrameSuperType FrameSuperType { get; set; }
        public bool ToDsFlag { get; set; }
        public bool FromDsFlag { get; set; }
        public bool RetryFlag { get; set; }
        public ushort Duration { get; set; }
        public ushort AssociationId { get; set; }
        public ulong MacAddress1 { get; set; }
        public ulong MacAddress2 { get; set; }
        public ulong MacAddress3 { get; set; }
        public ulong MacAddress4 { get; set; }
        public PhyType PhyType { get; set; }
        public ushort QosControl { get; set; }
        public uint HtControl { get; set; }
        public byte[] PacketBytes { get; set; } = new byte[0];
        public uint PacketLength { get; set; }
        public BssidDescriptor BssidDescriptor { get; set; } = new BssidDescriptor();
    }

    /// <summary>
    /// The access point that a beacon or probe response announces. Bssid stays 0 for other frames.
    /// </summary>
    public class BssidDescriptor
    {
        public ulong Bssid { get; set; }
        public BssidParsedInfo ParsedInfo { get; set; } = new BssidParsedInfo();
    }

    /// <summary>
    /// What the information elements and fixed fields of a beacon or probe response say.
    /// </summary>
    public class BssidParsedInfo
    {
        public string Ssid { get; set; }
        public int PrimaryChannel { get; set; }
        public int SecondaryChannel { get; set; }
        public int ChannelWidth { get; set; } = 20;
        public uint[] SupportedRatesKhz { get; set; } = new uint[0];
        public bool Privacy { get; set; }
        public bool Rsn { get; set; }
        public bool Wpa { get; set; }
        public bool Wps { get; set; }
        public bool BProtection { get; set; }
        public bool GProtection { get; set; }
        public byte[] InformationElementBytes { get; set; } = new byte[0];
    }
}
