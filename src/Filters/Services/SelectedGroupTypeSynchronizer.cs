/*
 * MEF-exported service that holds the currently selected GroupType. It also keeps an event
 * aggregator, an app settings accessor, a workflow status provider and a logger.
 */
using System.ComponentModel.Composition;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Enums;


namespace Filters.Services
{
    [Export]
    public class SelectedGroupTypeSynchronizer
    {
        /// <summary>
        /// A public const is compiled into every assembly that uses it, so changing the value means
        /// rebuilding those callers.
        /// </summary>
        public const string SELECTED_GROUP_TYPE_SETTINGS_KEY = "_selectedGroupType";
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IAppSettingsAccessor _itsSettings;
        private GroupType _itsSelectedGroupType;
        private readonly IWorkflowStatusProvider _itsWorkflowTransitionNotifier;
        private readonly IUnilyticsLogger _itsUnilyticsLogger;

        public GroupType ItsSelectedGroupType { get { return _itsSelectedGroupType; } private set { _itsSelectedGroupType = value; } }
    }
}
