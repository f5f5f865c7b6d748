using System.Windows.Controls;
using Filters.ViewModels;

namespace Filters.Views
{
    /// <summary>
    /// User control for the frame subtype filters; it is handed the primary filters' view model.
    /// </summary>
    public class SubframeFilterView : UserControl
    {
        private PrimaryFiltersViewModel primaryFiltersViewModel;

        internal PrimaryFiltersViewModel PrimaryFiltersViewModel
        {
            set { primaryFiltersViewModel = value; }
        }
    }
}
