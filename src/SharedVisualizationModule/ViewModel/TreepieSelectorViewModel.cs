using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using System.Windows.Input;
using System.ComponentModel.Composition;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>Allows the user to select between AP/Client packets and AP/Client air time</summary>
    [Export]
    public partial class TreepieSelectorViewModel : NotificationObject, IDisposable
    {
        //####################################################################################
        private Boolean? m_BytesCheckedFlag;
        readonly IEventAggregator m_EventAggregator;
        private Boolean? m_PacketsCheckedFlag;
        SubscriptionToken SubscriberToken;
        private Boolean m_SelectorsEnabledFlag;
        private Boolean? m_TimeCheckedFlag;
        SubscriptionToken SubscriberToken2;
        SubscriptionToken SubscriberToken3;
        private ICommand m_BytesCheckedHandler;
        private ICommand m_PacketsCheckedHandler;
        private ICommand m_TimeCheckedHandler;
     
        /// <summary>Used to show if the bytes button is checked or not checked</summary>
        public Boolean? ItsBytesCheckedFlag
        {
            // Null means neither state is shown, which the ActiveSelection and NetworkSummary
            // reports need.
            get { return m_BytesCheckedFlag; }
            set
            {
                // No change notification is raised, unlike the other flags in these view models.
                m_BytesCheckedFlag = value;
                // The bytes/packet buttons behave differently based on what is being visualized.
                // For the nonAggregable report, the value is a bool (i.e. one of them is always checked). 
                // For the ActiveSelection and NetworkSummary Reports, the value is a bool? so we need to be able
                // to uncheck the buttons as well.
            }
        }

        public ICommand ItsBytesCheckedHandler
        {
            get; set;
        }

        /// <summary>Used to show if the Packets button is checked or not checked</summary>
        public Boolean? ItsPacketsCheckedFlag
        {
            // Null follows the same rule as ItsBytesCheckedFlag.
            get { return m_PacketsCheckedFlag; }
            set
            {
                m_PacketsCheckedFlag = value;
                // The bytes/packet buttons behave differently based on what is being visualized.
                // For the nonAggregable report, the value is a bool (i.e. one of them is always checked). 
                // For the ActiveSelection and NetworkSummary Reports, the value is a bool? so we need to be able
                // to uncheck the buttons as well.
            }
        }

        public ICommand ItsPacketsCheckedHandler
        {
            get; set;
        }

        /// <summary>Used to indicate if either the bytes or packets button is enabled
        /// or disabled (i.e. when mixed watches are visualized)</summary>
        public Boolean ItsSelectorsEnabledFlag
        {
            // Assigning raises no change notification. Bound controls see the value only when they
            // read it again.
            get { return m_SelectorsEnabledFlag; }
            set
            {
                m_SelectorsEnabledFlag = value;
            }
        }

        /// <summary>Used to show if the air time button is checked or not checked</summary>
        public Boolean? ItsTimeCheckedFlag
        {
            // Air time uses a nullable flag like bytes and packets, so it too can be left
            // unchecked.
            get { return m_TimeCheckedFlag; }
            set
            {
                m_TimeCheckedFlag = value;
            }
        }

        /// <summary>
        /// The three handlers are assigned from outside. Each must be set before the view binds to
        /// it.
        /// </summary>
        public ICommand ItsTimeCheckedHandler
        {
            get; set; 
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
