// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Interfaces), which cannot be had: how a
// capture adapter bonds a second channel to its primary one.
namespace RalnoVan.WiFi.Interfaces
{
    public enum ChannelBondValuesEnum
    {
    }
}
