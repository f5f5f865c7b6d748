/*
 * Exposes the state a slidie view binds to: the presenters that draw its bitmaps, the drawing
 * size, a reset trigger and reset command, and whether the air-time-invalid text shows. Each
 * setter stores the value and then raises OnPropertyChanged with its property name. The class
 * holds event subscription tokens, and Dispose ends them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using PacketModel.Services;
using System.ComponentModel.Composition;
using SharedVisualizationModule.Events;
using PacketModel.Interfaces;
using Infrastructure.Enums;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using System.Collections.Generic;
using SharedVisualizationModule.Properties;

//########################################################################################
namespace SharedVisualizationModule.ViewModel
{
    //####################################################################################
    [Export]
    public sealed partial class SlidieViewModel : NotificationObject, IDisposable
    {
        //################################################################################
        private Boolean m_AirTimeInvalidTextVisibilityFlag;
        private PacketTimeBucketPresenter m_PacketClientTimeBucketPresenter;
        private AxesGenerator m_AxesGenerator;
        private Boolean m_DataHasChangedFlag;
        private readonly IEventAggregator m_EventAggregator;
        private readonly IAppSettingsAccessor m_AppSettingsAccessor;
        private PacketTimeBucketPresenter m_PacketTimeBucketPresenter;
        private SubscriptionToken m_PacketBytesResetToken;
        private SubscriptionToken m_SlidieRangeChangedToken;
        private readonly PacketBucketsGenerator m_PacketBucketsGenerator;
        private readonly IPacketCollectionContainer m_PacketCollectionContainer;
        private IList<AbstractPresenter> m_Presenters;
        private SubscriptionToken m_RedrawPresenterBitmapsToken;
        private Boolean m_ResetFlag;
        private Size m_Size;
        private ICommand m_ResetSlidieRangeCommand;


        //#################################################################
        public Boolean ItsAirTimeInvalidTextVisibilityFlag
        {
            get { return m_AirTimeInvalidTextVisibilityFlag; }
            set
            {
                m_AirTimeInvalidTextVisibilityFlag = value;
                OnPropertyChanged("ItsAirTimeInvalidTextVisibilityFlag");
            }
        }

        /// <summary>
        /// A list of PacketTimeBucketPresenter types. Currently there are two: one corresponding to
        /// AP Packet TimeBuckets, and one corresponding to Client Packet Timebuckets.
        /// </summary>
        public IList<AbstractPresenter> ItsPresenters
        {
            get { return m_Presenters; }
            set
            {
                // Only replacing the list notifies; bindings do not see presenters added or
                // removed in place, since IList raises no change events.
                m_Presenters = value;
                OnPropertyChanged("ItsPresenters");
            }
        }

        public ICommand ItsResetSlidieRangeCommand
        {
            get { return m_ResetSlidieRangeCommand; }
            // Private setter: only this class supplies the command, and the notification lets a
            // view that bound earlier pick it up.
            private set
            {
                m_ResetSlidieRangeCommand = value;
                OnPropertyChanged("ItsResetSlidieRangeCommand");
            }
        }

        //#################################################################
        public Boolean ItsResetTrigger
        {
            get { return m_ResetFlag; }
            set
            {
                // Raised on every assignment, even with the same value, so setting it again still
                // tells listeners.
                m_ResetFlag = value;
                OnPropertyChanged("ItsResetTrigger");
            }
        }

        //#################################################################
        public Size ItsSize
        {
            get { return m_Size; }
            set
            {
                // Size is a struct, so the stored value is a copy; to change it, assign a whole
                // new Size here so listeners hear of it.
                m_Size = value;
                OnPropertyChanged("ItsSize");
            }
        }

        /// <summary>
        /// Ends the subscriptions that this view model holds.
        /// </summary>
        public void Dispose()
        {
            // Null-conditional calls skip tokens never assigned, so Dispose works whether or not
            // each subscription was made.
            m_PacketBytesResetToken?.Dispose();
            m_SlidieRangeChangedToken?.Dispose();
            m_RedrawPresenterBitmapsToken?.Dispose();
        }
    }
}
