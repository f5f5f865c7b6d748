// Stand-in for the maker's shared WiFi model (RalnoVan.Shared.CoreWiFi), which cannot be had: the
// access point and client records with the members that this project sets and reads.
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Shared.CoreWiFi
{
    public class WiFiAccessPoint
    {
        public IMacAddress ItsMacAddress { get; set; }
        public List<string> ItsSsidList { get; set; } = new List<string>();
        public List<byte> ItsChannelList { get; set; } = new List<byte>();
        public string ItsDeviceName { get; set; }
        public bool ItsWpsFlag { get; set; }
        public bool Its80211gProtectionFlag { get; set; }
        public bool Its80211bFlag { get; set; }
        public bool Its80211nFlag { get; set; }
        public List<byte> ItsRawIeData { get; set; } = new List<byte>();
        public uint ItsSecurityModeInt { get; set; }
        public List<float> ItsSupportedRates { get; set; } = new List<float>();
        public ushort ItsBeaconInterval { get; set; }
        public ushort ItsCapabilities { get; set; }
        public List<PhyTypeEnum> ItsObservedPhyTypes { get; set; } = new List<PhyTypeEnum>();
        public List<WiFiClient> ItsClients { get; set; } = new List<WiFiClient>();
        public string ItsRadioString { get; set; }
    }

    public class WiFiClient
    {
    }
}
