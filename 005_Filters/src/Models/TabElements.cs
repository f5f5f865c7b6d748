using System.Collections.ObjectModel;

namespace Filters.Models
{
    /// <summary>
    /// An element shown as a tab, such as an active filter.
    /// </summary>
    public interface ITabElement
    {
    }

    /// <summary>
    /// Holds the filter tabs that are shown.
    /// </summary>
    public interface IFilterTabHandler
    {
        ObservableCollection<ITabElement> ItsFilterElements { get; }
    }

    /// <summary>
    /// Which filter list an active filter belongs to.
    /// </summary>
    public enum FilterElementType
    {
        Channel,
        DataRate,
        Mac,
        Rssi,
        SsidOrVendor
    }
}

namespace Filters.Models
{
    /// <summary>
    /// An element shown in the header above the tabs, such as the breadcrumb.
    /// </summary>
    public interface IHeaderTabElement
    {
        object ItsTag { get; set; }
    }
}
