/*
 * Pairs a string value with a selected flag. These items make up the entries of
 * FilterDropDownViewModel's drop-down list.
 */
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
    public class SelectableItem : NotificationObject
    {
        private bool _itsSelectedState;
        private string _itsValue;

        public bool ItsSelectedState
        {
            get { return _itsSelectedState; }
            set { _itsSelectedState = value; }
        }

        public string ItsValue
        {
            get { return _itsValue; }
            set { _itsValue = value; }
        }
    }
}
