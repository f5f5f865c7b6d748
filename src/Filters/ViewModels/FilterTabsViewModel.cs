/*
 * Holds the ObservableCollection of ITabElement items, such as FilterElement, that serve as filter
 * tabs.
 */
using Filters.Models;
using RalnoVan.Infrastructure.ViewModels;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Filters.ViewModels
{
    /// <summary>
    /// The class is exported twice. Under MEF's default shared policy both contracts resolve to one
    /// instance, so FiltersView and every holder of IFilterTabHandler share this collection.
    /// </summary>
    [Export(typeof(IFilterTabHandler))]
    [Export(typeof(FilterTabsViewModel))]
    public class FilterTabsViewModel : NotificationObject, IFilterTabHandler
    {
        private ObservableCollection<ITabElement> _itsFilterElements;

        public ObservableCollection<ITabElement> ItsFilterElements
        {
            get { return _itsFilterElements; }
            set { _itsFilterElements = value; }
        }
    }
}
