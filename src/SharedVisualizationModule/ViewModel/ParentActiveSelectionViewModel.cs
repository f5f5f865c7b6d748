using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Models;
using PacketModel;
using PacketModel.Services;
using Filters.Services;
using Enum = SharedVisualizationModule.Events.Enum;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>A view model that displays the active selection details (detection details, traffic details and channel history)</summary>
    [System.ComponentModel.Composition.Export]
    public partial class ParentActiveSelectionViewModel : NotificationObject, IReportDelegate, IDisposable
    {
        //################################################################################
        private DateRange m_DateRange;
        readonly IEventAggregator m_EventAggregator;
        SubscriptionToken SubscriberToken;
        SubscriptionToken SubscriberToken2;
        SelectedNodeViewModel m_SelectedNodeViewModel;
        RootNodeViewModel m_RootNodeViewModel;
        SubscriptionToken SubscriberToken3;

        private readonly WiFiAccessPointContainer m_WiFiAccessPointContainer;
        private readonly SelectedGroupTypeSynchronizer m_SelectedGroupTypeSynchronizer;

        /// <summary>Name of the active report</summary>
        public String ItsReportName
        {
            // Enum here is the events alias declared in the using block, not System.Enum.
            get { return Enum.ActiveSelectionReport; }
        }

        /// <summary>Stays in sync with the current selected access point and/or client</summary>
        public SelectedNodeViewModel ItsSelectedNodeViewModel
        {
            get { return m_SelectedNodeViewModel; }
            // No change notification is raised here. A binding picks up a new instance only when
            // it reads the property again.
            set
            {
                m_SelectedNodeViewModel = value;
            }
        }

        /// <summary>Stays in sync with the root node parent</summary>
        public RootNodeViewModel ItsRootNodeViewModel
        {
            get { return m_RootNodeViewModel; }
            // Like ItsSelectedNodeViewModel, assigning this raises no change notification.
            set
            {
                m_RootNodeViewModel = value;
            }
        }

        /// <summary>
        /// Ends the subscriptions that this view model holds.
        /// </summary>
        public void Dispose()
        {
            SubscriberToken?.Dispose();
            SubscriberToken2?.Dispose();
            SubscriberToken3?.Dispose();
        }
    }
}
