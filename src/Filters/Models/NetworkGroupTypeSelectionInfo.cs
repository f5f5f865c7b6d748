/*
 * Pairs a GroupType value with a GroupTypeSelectionSourceType value. Both setters are private, so
 * these values can only be set from inside the class.
 */
using RalnoVan.Infrastructure.Events;
using Filters.Models.Enums;
using RalnoVan.WiFi.Enums;

namespace Filters.Models
{
    public class NetworkGroupTypeSelectionInfo
    {
        private GroupType _itsGroupType;
        private GroupTypeSelectionSourceType _itsSelectionSourceType;

        public GroupType ItsGroupType { get { return _itsGroupType; }private set { _itsGroupType = value; } }
        public GroupTypeSelectionSourceType ItsSelectionSourceType { get { return _itsSelectionSourceType; } private set { _itsSelectionSourceType = value; } }
    }
}
