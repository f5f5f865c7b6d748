/*
 * Describes one subframe filter entry: a display name, a WPF Color, a selection flag, and the
 * IEEE80211FrameSupertypeEnumeration and IEEE80211FrameTypeEnumeration values it is tied to.
 * SubframeSuperFilter derives from it, so the same fields serve both a single entry and a group.
 */
using System.Windows.Media;
using Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
    public class SubframeFilter : NotificationObject
    {
        private Color _itsColor;
        private string _itsDisplayName;
        /// <summary>
        /// This is a nullable bool, so it can hold null as well as true and false, and readers must
        /// handle all three values.
        /// </summary>
        private bool? _itsFilterSelectedFlag;
        private IEEE80211FrameSupertypeEnumeration _itsFrameSuperType;
        private IEEE80211FrameTypeEnumeration _itsFrameType;

        public Color ItsColor
        {
            get { return _itsColor; }
            set { _itsColor = value; }
        }

        public string ItsDisplayName
        {
            get { return _itsDisplayName; }
            set { _itsDisplayName = value; }
        }

        public bool? ItsFilterSelectedFlag
        {
            get { return _itsFilterSelectedFlag; }
            set { _itsFilterSelectedFlag = value; }
        }

        public IEEE80211FrameSupertypeEnumeration ItsFrameSuperType
        {
            get { return _itsFrameSuperType; }
            set { _itsFrameSuperType = value; }
        }

        public IEEE80211FrameTypeEnumeration ItsFrameType
        {
            get { return _itsFrameType; }
            set { _itsFrameType = value; }
        }
    }
}
