/*
 * Holds one filter entry that can be used as a tab element: an inclusive flag, query text, a
 * FilterElementType, a keyboard Key, a remove command and a free-form tag. Instances fit into the
 * ITabElement collection that FilterTabsViewModel exposes.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
    public class FilterElement : NotificationObject, ITabElement
    {
        private bool _itsInclusiveFilterFlag;
        private string _itsFilterText;
        private FilterElementType _itsFilterElementType;
        private Key _itsKey;
        private ICommand _itsRemoveCommand;
        private object _itsTag;

        public FilterElementType ItsFilterElementType
        {
            get { return _itsFilterElementType; }
            set { _itsFilterElementType = value; }
        }

        public bool ItsInclusiveFilterFlag
        {
            get { return _itsInclusiveFilterFlag; }
            set { _itsInclusiveFilterFlag = value; }
        }

        public Key ItsKey
        {
            get { return _itsKey; }
            set { _itsKey = value; }
        }

        /// <summary>
        /// ItsQueryString reads and writes the _itsFilterText field, so query text and filter text
        /// are the same stored value.
        /// </summary>
        public string ItsQueryString
        {
            get { return _itsFilterText; }
            set { _itsFilterText = value; }
        }

        public ICommand ItsRemoveCommand
        {
            get { return _itsRemoveCommand; }
            // The setter is private, so the command can only be assigned from inside this class.
            private set { _itsRemoveCommand = value; }
        }

        public object ItsTag
        {
            get { return _itsTag; }
            set { _itsTag = value; }
        }
    }
}
