/*
 * Extends SubframeFilter with a collection of child SubframeFilter entries. A group therefore
 * carries its own name, colour and selection flag as well as its members.
 */
using System.Collections.ObjectModel;

namespace Filters.Models
{
    public class SubframeSuperFilter : SubframeFilter
    {
        private bool _itsAllFiltersSelectedFlag;
        private ObservableCollection<SubframeFilter> _itsSubframeFilters;

        public ObservableCollection<SubframeFilter> ItsSubframeFilters
        {
            get { return _itsSubframeFilters; }
            set { _itsSubframeFilters = value; }
        }
    }
}
