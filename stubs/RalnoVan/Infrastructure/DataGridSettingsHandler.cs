// Stand-in for the maker's shared infrastructure library (RalnoVan.Infrastructure.Windows.Services),
// which cannot be had: the keeper of a data grid's column settings that views hold.
namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Stores a data grid's column order, widths and sorting in the settings; nothing in this
    /// project calls it.
    /// </summary>
    public class DataGridSettingsHandler
    {
    }
}
