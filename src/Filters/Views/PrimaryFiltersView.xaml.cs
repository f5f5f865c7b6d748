using System.Windows.Controls;

namespace Filters.Views
{
    /// <summary>
    /// User control for the primary filters; its layout is defined in XAML.
    /// </summary>
    public partial class PrimaryFiltersView : UserControl
    {
    }
}
