/*
 * Holds what is selected in the view: an access point, the group type and whether selection is
 * enabled, plus a command for selecting an access point. Each of the three data setters stores the
 * value and raises OnPropertyChanged with the property's name, so bound views update; the command
 * is a plain auto-property.
 */
using System;
using Filters.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Enums;
using System.Windows.Input;

namespace SharedVisualizationModule.ViewModel
{   
    //####################################################################################
    public class SelectedNodeViewModel : NotificationObject
    {
        //################################################################################
        private Boolean m_SelectionEnabledFlag;
        private GroupType m_SelectedGroupType;
        private readonly SelectedGroupTypeSynchronizer m_SelectedGroupTypeSynchronizer;
        private readonly IEventAggregator m_EventAggregator;
        private WiFiAccessPoint m_WiFiAccessPoint;
        private ICommand m_SelectApCommand;

        //################################################################################
        public WiFiAccessPoint ItsAccessPoint
        {
            get { return m_WiFiAccessPoint; }
            set
            {
                m_WiFiAccessPoint = value;
                // The name string must match the property name exactly, or bindings stop updating.
                // The event fires on every set, even when the value is unchanged.
                OnPropertyChanged("ItsAccessPoint");
            }
        }

        public ICommand ItsSelectApCommand
        {
            // Assigning this raises no notification, so a view bound before it is set keeps the
            // old command.
            get; set; 
        }
        /// <summary>
        /// Used to indicate if the currently visualized object parent has a selected item.
        /// <para>FALSE: No item exists in the parent  -or-  TRUE: Some currently
        /// selected item exists in the parent</para></summary>
        public Boolean ItsSelectionEnabledFlag
        {
            get { return m_SelectionEnabledFlag; }
            set
            {
                m_SelectionEnabledFlag = value;
                OnPropertyChanged("ItsSelectionEnabledFlag");
            }
        }

        public GroupType ItsSelectedGroupType
        {
            get
            {
                return m_SelectedGroupType;
            }
            set
            {
                m_SelectedGroupType = value;
                OnPropertyChanged("ItsSelectedGroupType");
            }
        }
    }
}
