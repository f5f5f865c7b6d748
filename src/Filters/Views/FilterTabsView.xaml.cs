using System.Windows.Controls;

namespace Filters.Views
{
    /// <summary>
    /// User control hosting the filter tabs; its layout is defined in XAML.
    /// </summary>
    public partial class FilterTabsView : UserControl
    {
    }
}
