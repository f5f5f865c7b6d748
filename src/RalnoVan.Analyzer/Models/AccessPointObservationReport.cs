/*
 * Holds one access point's observation report for display. Two properties raise change
 * notifications through the Prism NotificationObject base, so bound views refresh when they
 * change. The observations list and the access point are plain holders that raise no notification.
 * The access point name and report name are read-only auto-properties, so they can only be given a
 * value during construction.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Shared.CoreWiFi;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// The WiFi analysis report provides a holistic 
    /// assessment of observed WiFi networks in the 
    /// current channel on which the WiFi adapter is 
    /// tuned. It has two observation types, ‘Issues’ 
    /// and ‘Solutions’.
    /// </summary>
    public partial class AccessPointObservationReport : NotificationObject, IReportDelegate
    {
        #region Private Members
        /// <summary>
        /// Readonly, so it can only be assigned during construction.
        /// </summary>
        private readonly IEventAggregator _itsEventAggregator;
        private ICommand _itsTlDrExpandedCommand;
        private bool _itsTLDRExpandedFlag; 
        private List<Observation> _itsObservations;
        private WiFiAccessPoint _itsWiFiAccessPoint;
        #endregion
        #region Public Members
        public string ItsAccessPointName { get;}
        public ICommand ItsTlDrExpandedCommand
        {
            get { return _itsTlDrExpandedCommand; }
            set
            {
                _itsTlDrExpandedCommand = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // or bindings to this property will not refresh.
                RaisePropertyChanged("ItsTlDrExpandedCommand");
            }
        }

        public bool ItsTlDrExpandedFlag
        {
            get { return _itsTLDRExpandedFlag; }
            set
            {
                _itsTLDRExpandedFlag = value;
                // Raises the property's own name, not the field name, which is spelled differently
                // (_itsTLDRExpandedFlag).
                RaisePropertyChanged("ItsTlDrExpandedFlag");
            }
        }
        public List<Observation> ItsObservations
        {
            get { return _itsObservations; }
            // Stores the caller's list reference and raises no change notification, so a bound
            // view does not see a replaced list.
            set { _itsObservations = value; }
        }

        public string ItsReportName { get; }
        
        public WiFiAccessPoint ItsWiFiAccessPoint
        { 
            get {
                return _itsWiFiAccessPoint;
            } 
            set
            {
                // Like the observations setter, this raises no change notification.
                _itsWiFiAccessPoint = value;
            }
        }
        #endregion 
    }
}
