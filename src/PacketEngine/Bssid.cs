namespace PacketEngine
{
    using System.Linq;

    /// <summary>
    /// An aggregated view of all packets from a single BSSID.
    /// </summary>
    public class Bssid
    {
        /// <summary>
        /// Stays 0 until assigned; nothing in this class hands out IDs.
        /// </summary>
        private int itsId;
        /// <summary>
        /// The MAC address is held as a number, and a 48-bit address fits within a 64-bit long, so
        /// BSSIDs compare as integers.
        /// </summary>
        private long itsBssid;
        private int itsChannelWidth;
        private int itsChannel;
        /// <summary>
        /// Read this only when the channel width is 40 MHz. For other widths it carries no meaning
        /// and stays 0 unless set.
        /// </summary>
        private int itsSecondaryChannel;
        private bool itsBProtectionFlag;
        private bool itsGProtectionFlag;
        /// <summary>
        /// Stays null when no name could be derived.
        /// </summary>
        private string itsDeviceName;
        /// <summary>
        /// The getter returns this array itself, so a caller that edits its elements changes this
        /// Bssid.
        /// </summary>
        private byte[] itsSupportedRates;
        private string itsEssid;
        private bool itsWepFlag;
        /// <summary>
        /// The WEP, WPA, WPA2 and WPS flags are independent, and nothing here stops several from
        /// being true at once.
        /// </summary>
        private bool itsWpaFlag;
        private bool itsWpa2Flag;
        private bool itsWpsFlag;
        /// <summary>
        /// Returned by reference like the rates array, so edits through the property reach this
        /// object.
        /// </summary>
        private byte[] itsInformationElementBytes;

        /// <summary>
        /// Gets or sets the ID for this BSSID.
        /// </summary>
        public int ItsId { get => this.itsId; set => this.itsId = value; }

        /// <summary>
        /// Gets or sets the MAC address for this BSSID.
        /// </summary>
        public long ItsBssid { get => this.itsBssid; set => this.itsBssid = value; }

        /// <summary>
        /// Gets or sets the channel width, in MHz.
        /// </summary>
        public int ItsChannelWidth { get => this.itsChannelWidth; set => this.itsChannelWidth = value; }

        /// <summary>
        /// Gets or sets the channel number we've seen this BSSID advertised on.
        /// </summary>
        public int ItsChannel { get => this.itsChannel; set => this.itsChannel = value; }

        /// <summary>
        /// Gets or sets the secondary channel number, valid only for 40MHz BSSIDs.
        /// </summary>
        public int ItsSecondaryChannel { get => this.itsSecondaryChannel; set => this.itsSecondaryChannel = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the 802.11b protection flag is set on this Bssid's beaconing.
        /// </summary>
        public bool ItsBProtectionFlag { get => this.itsBProtectionFlag; set => this.itsBProtectionFlag = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not the 802.11g protection flag is set on this Bssid's beaconing.
        /// </summary>
        public bool ItsGProtectionFlag { get => this.itsGProtectionFlag; set => this.itsGProtectionFlag = value; }

        /// <summary>
        /// Gets or sets the OUI-derived device name, if available.
        /// </summary>
        public string ItsDeviceName { get => this.itsDeviceName; set => this.itsDeviceName = value; }

        /// <summary>
        /// Gets a byte array of rates supported by this BSSID.
        /// </summary>
        public byte[] ItsSupportedRates { get => this.itsSupportedRates; private set => this.itsSupportedRates = value; }

        /// <summary>
        /// Gets or sets the ESSID of this network.
        /// </summary>
        public string ItsEssid { get => this.itsEssid; set => this.itsEssid = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not WEP is enabled on this BSSID.
        /// </summary>
        public bool ItsWepFlag { get => this.itsWepFlag; set => this.itsWepFlag = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not WPA is enabled on this BSSID.
        /// </summary>
        public bool ItsWpaFlag { get => this.itsWpaFlag; set => this.itsWpaFlag = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not WPA 2.0 is enabled on this BSSID.
        /// </summary>
        public bool ItsWpa2Flag { get => this.itsWpa2Flag; set => this.itsWpa2Flag = value; }

        /// <summary>
        /// Gets or sets a value indicating whether or not WPS is enabled on this BSSID.
        /// </summary>
        public bool ItsWpsFlag { get => this.itsWpsFlag; set => this.itsWpsFlag = value; }

        /// <summary>
        /// Gets or sets a byte array of information elements included in Beacons for this BSSID.
        /// </summary>
        public byte[] ItsInformationElementBytes { get => this.itsInformationElementBytes; set => this.itsInformationElementBytes = value; }
    }
}
