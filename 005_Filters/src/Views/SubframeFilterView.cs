using System.Windows.Controls;
using Filters.ViewModels;

namespace Filters.Views
{
    /// <summary>
    /// User control for the frame subtype filters; it shows them beside the primary filters, whose
    /// view model it is handed.
    /// </summary>
    public class SubframeFilterView : UserControl
    {
        internal PrimaryFiltersViewModel PrimaryFiltersViewModel { get; set; }
    }
}
