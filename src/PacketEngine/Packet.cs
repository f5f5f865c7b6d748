/*
 * Holds one captured 802.11 frame as plain settable properties: header fields, four address
 * fields, PHY and PLCP details, raw bytes and a microsecond timestamp. PacketCollector.ToPacket
 * fills them from a parsed descriptor, and the packets go to a database in one batch.
 */
namespace PacketEngine
{
    using PacketData.Model.Enum;

    public class Packet
    {
        /// <summary>
        /// Taken from the collector's running packet counter, so the first packet a collector
        /// imports gets 1.
        /// </summary>
        private int itsId;
        private FrameType itsType;
        private FrameSubType itsSubType;
        private FrameSuperType itsSuperType;
        private bool itsToDsFlag;
        private bool itsFromDsFlag;
        private bool itsRetryFlag;
        private ushort itsDuration;
        private ushort itsAssociationId;
        /// <summary>
        /// The four address fields hold MAC addresses as 64-bit integers cast from the descriptor's
        /// values; which one is receiver, transmitter or BSSID depends on the ToDS and FromDS
        /// flags.
        /// </summary>
        private long itsMacAddress1;
        private long itsMacAddress2;
        private long itsMacAddress3;
        private long itsMacAddress4;
        private PhyType itsPhyType;
        private bool itsValidFlag;
        /// <summary>
        /// Not read from the frame: ToPacket computes it with PacketCollector.AirTimeUs from PHY
        /// type, length, rate and the PLCP short-preamble flag, and it is 0 when the rate is zero
        /// or negative or the PHY is not DSSS, OFDM, HT or VHT.
        /// </summary>
        private uint itsAirTimeUs;
        private ushort itsQosControl;
        private uint itsHtControl;
        /// <summary>
        /// The FCS flags, channel number and RSSI come from the descriptor's PLCP info, not from
        /// the 802.11 header.
        /// </summary>
        private bool itsPlcpFcsPresent;
        private bool itsFcsBadFlag;
        private float itsDataRateMbps;
        private int itsPlcpChannelNumber;
        private int itsRssi;
        private byte[] itsPacketBytes;
        private uint itsPacketLength;
        /// <summary>
        /// Microseconds, cast to long from the descriptor's timestamp.
        /// </summary>
        private long itsTimestampInUs;

        public int ItsId { get => this.itsId; set => this.itsId = value; }
        public FrameType ItsType { get => this.itsType; set => this.itsType = value; }
        public FrameSubType ItsSubType { get => this.itsSubType; set => this.itsSubType = value; }
        public FrameSuperType ItsSuperType { get => this.itsSuperType; set => this.itsSuperType = value; }
        public bool ItsToDsFlag { get => this.itsToDsFlag; set => this.itsToDsFlag = value; }
        public bool ItsFromDsFlag { get => this.itsFromDsFlag; set => this.itsFromDsFlag = value; }
        public bool ItsRetryFlag { get => this.itsRetryFlag; set => this.itsRetryFlag = value; }
        public ushort ItsDuration { get => this.itsDuration; set => this.itsDuration = value; }
        public ushort ItsAssociationId { get => this.itsAssociationId; set => this.itsAssociationId = value; }
        public long ItsMacAddress1 { get => this.itsMacAddress1; set => this.itsMacAddress1 = value; }
        public long ItsMacAddress2 { get => this.itsMacAddress2; set => this.itsMacAddress2 = value; }
        public long ItsMacAddress3 { get => this.itsMacAddress3; set => this.itsMacAddress3 = value; }
        public long ItsMacAddress4 { get => this.itsMacAddress4; set => this.itsMacAddress4 = value; }
        public PhyType ItsPhyType { get => this.itsPhyType; set => this.itsPhyType = value; }
        public bool ItsValidFlag { get => this.itsValidFlag; set => this.itsValidFlag = value; }
        public uint ItsAirTimeUs { get => this.itsAirTimeUs; set => this.itsAirTimeUs = value; }
        public ushort ItsQosControl { get => this.itsQosControl; set => this.itsQosControl = value; }
        public uint ItsHtControl { get => this.itsHtControl; set => this.itsHtControl = value; }
        public bool ItsPlcpFcsPresent { get => this.itsPlcpFcsPresent; set => this.itsPlcpFcsPresent = value; }
        public bool ItsFcsBadFlag { get => this.itsFcsBadFlag; set => this.itsFcsBadFlag = value; }
        public float ItsDataRateMbps { get => this.itsDataRateMbps; set => this.itsDataRateMbps = value; }
        public int ItsPlcpChannelNumber { get => this.itsPlcpChannelNumber; set => this.itsPlcpChannelNumber = value; }
        public int ItsRssi { get => this.itsRssi; set => this.itsRssi = value; }
        public byte[] ItsPacketBytes { get => this.itsPacketBytes; set => this.itsPacketBytes = value; }
        public uint ItsPacketLength { get => this.itsPacketLength; set => this.itsPacketLength = value; }
        public long ItsTimestampInUs { get => this.itsTimestampInUs; set => this.itsTimestampInUs = value; }
    }
}
