/*
 * MEF-composed container view that passes each imported view model to a named child control. MEF
 * sets the imported properties after the constructor, so InitializeComponent has already created
 * filterTabsView and the other named controls when the setters run.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Filters.ViewModels;

namespace Filters.Views
{
    /// <summary>
    /// Interaction logic for FiltersView.xaml
    /// </summary>
    [Export]
    public partial class FiltersView : UserControl
    {
        public FiltersView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// These set-only private imports act as injection hooks, and nothing reads them back.
        /// </summary>
        [Import]
        private FilterTabsViewModel FilterTabsViewModel
        {
            set
            {
                filterTabsView.DataContext = value;
            }
        }

        [Import]
        private PrimaryFiltersViewModel PrimaryFiltersViewModel
        {
            set
            {
                filterControlsView.DataContext = value;
                // The same instance becomes the data context of the filter controls and is also
                // set on the subframe view as a property.
                subframeFilterView.PrimaryFiltersViewModel = value;
            }
        }

        [Import]
        private SubframeFilterViewModel SubframeFilterViewModel
        {
            set
            {
                subframeFilterView.DataContext = value;
            }
        }
        [Import]
        private GroupTypeSelectorViewModel GroupTypeSelectorViewModel
        {
            set
            {
                groupTypeSelectorView.ItsViewModel = value;
            }
        }
    }
}
