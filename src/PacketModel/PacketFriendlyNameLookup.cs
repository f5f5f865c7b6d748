namespace PacketModel
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using ParserLibInterface;
    using RalnoVan.WiFi.Services;

    /// <summary>
    /// Converts non-friendly names like mac id, SSID hex, channel to display names
    /// </summary>
    public class PacketFriendlyNameLookup
    {
        /// <summary>
        /// Cache from a hardware address, packed into a ulong, to its network name.
        /// </summary>
        private readonly Dictionary<ulong, string> _mac_ssidDictionary;
        [Import]
        private VendorGenerator _vendorGenerator;
        /// <summary>
        /// Character table used when building display text for names.
        /// </summary>
        private char[] _charMapping;
    }
}
