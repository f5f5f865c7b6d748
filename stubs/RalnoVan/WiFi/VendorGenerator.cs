// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Services.VendorGenerator), which cannot be
// had: the vendor name lookup that parts hold a reference to.
using System.ComponentModel.Composition;

namespace RalnoVan.WiFi.Services
{
    /// <summary>
    /// Names the vendor of a MAC address; nothing in this project calls it.
    /// </summary>
    [Export]
    public class VendorGenerator
    {
    }
}
