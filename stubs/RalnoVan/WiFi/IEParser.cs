// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Services.IEParser, RalnoVan.WiFi.Models.PhyTypeSettings
// and RalnoVan.WiFi.Enums), which cannot be had: reads security and supported rates from 802.11
// information elements.
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Enums
{
    public enum PhyTypeEnum
    {
    }

    /// <summary>
    /// The strongest security that the elements announce.
    /// </summary>
    public enum SecurityAuthenticationEnum : uint
    {
        Open = 0,
        Wpa = 1,
        Wpa2 = 2
    }
}

namespace RalnoVan.WiFi.Models
{
    public class PhyTypeSettings
    {
        public SecurityAuthenticationEnum ItsSecurityAuthentication { get; set; }

        /// <summary>
        /// In Mbps, in the order the elements give them.
        /// </summary>
        public List<double> ItsSupportedRates { get; set; } = new List<double>();
    }
}

namespace RalnoVan.WiFi.Services
{
    public static class IEParser
    {
        /// <summary>
        /// Walks the elements: supported (1) and extended (50) rates in units of 500 kbps, RSN (48)
        /// for WPA2, and the WPA vendor element (221, 00:50:F2 type 1).
        /// </summary>
        public static PhyTypeSettings Parse(byte[] elements)
        {
            var settings = new PhyTypeSettings();
            for (int i = 0; i + 2 <= elements.Length && i + 2 + elements[i + 1] <= elements.Length; i += 2 + elements[i + 1])
            {
                int id = elements[i], length = elements[i + 1], data = i + 2;
                if (id == 1 || id == 50)
                {
                    for (int r = 0; r < length; r++)
                    {
                        settings.ItsSupportedRates.Add((elements[data + r] & 0x7F) / 2.0);
                    }
                }
                else if (id == 48)
                {
                    settings.ItsSecurityAuthentication = SecurityAuthenticationEnum.Wpa2;
                }
                else if (id == 221 && length >= 4 && elements[data] == 0x00 && elements[data + 1] == 0x50 && elements[data + 2] == 0xF2
                         && elements[data + 3] == 1 && settings.ItsSecurityAuthentication == SecurityAuthenticationEnum.Open)
                {
                    settings.ItsSecurityAuthentication = SecurityAuthenticationEnum.Wpa;
                }
            }
            return settings;
        }
    }
}
