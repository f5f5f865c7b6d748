// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Enums.GroupType), which cannot be had: how
// the charts group networks.
namespace RalnoVan.WiFi.Enums
{
    public enum GroupType
    {
        SSID = 0,
        VENUE = 1
    }
}
