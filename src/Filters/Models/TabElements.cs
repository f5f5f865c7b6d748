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
    }

    /// <summary>
    /// Which filter list an active filter belongs to.
    /// </summary>
    public enum FilterElementType
    {
    }
}

namespace Filters.Models
{
    /// <summary>
    /// An element shown in the header above the tabs, such as the breadcrumb.
    /// </summary>
    public interface IHeaderTabElement
    {
    }
}
