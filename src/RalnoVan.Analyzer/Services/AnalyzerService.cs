/*
 * Defines an internal results holder and the MEF-exported analysis service. The service's
 * constructor rejects null dependencies, stores them and creates its own rule controller. Dispose
 * clears the per-pass collections, and the event carries channel reports to subscribers as
 * ObservationReportEventArgs. Both AnalyzerService and ObservationReportEventArgs expose their
 * state through properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using RalnoVan.Analyzer.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;

namespace RalnoVan.Analyzer.Services
{
    internal class AnalysisResults
    {
        internal AnalysisResults()
        {

        }

        #region Private Members

        private double _controlTotal;
        private double _dataTotal;
        private double _managementTotal;
        private double _otherNetwork;
        private double _retransmits;
        private AirTimeBreakdownData _airTimeBreakdownData;
        /// <summary>
        /// Nested maps keyed by ulong, with int counts in the inner map.
        /// </summary>
        private Dictionary<ulong, Dictionary<ulong, int>> _bssidTransmitBitRateProbabilities;
        private Dictionary<ulong, Dictionary<ulong, int>> _ssidTransmitBitRateProbabilities;
        private Dictionary<ulong, IPacketDescriptor> _packetsPerClient;

        /// <summary>
        /// These properties have private setters, so only code inside AnalysisResults can assign
        /// them. They are separate from the private fields above, which they do not read.
        /// </summary>
        internal AirTimeBreakdownData AirTimeBreakdown { get; private set; }
        internal Dictionary<ulong, Dictionary<ulong, int>> SourcePairCounts { get; private set; }
        internal Dictionary<ulong, Dictionary<ulong, int>> DestinationPairCounts { get; private set; }
        internal Dictionary<ulong, IPacketDescriptor> PacketDescriptors { get; private set; }
        #endregion
    }

    #region class AnalyzerService
    /// <summary>
    /// Class for computing and mapping traffic statistics
    /// </summary>
    [Export]
    public partial class AnalyzerService : IDisposable
    {
        #region Event Handling
        /// <summary>
        /// Subscribers receive a read-only collection of channel reports through the event
        /// arguments.
        /// </summary>
        public event EventHandler<ObservationReportEventArgs> ChannelObservationReportsAvailableEvent;
        #endregion
        #region Private Members

        private Dictionary<ulong, WiFiAccessPoint> _bssids;
        private Dictionary<int, IList<IPacketDescriptor>> _packetsPerChannel;
        private Dictionary<ulong, List<WiFiClient>> _associationsPerAP;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPacketCollectionContainer _packetCollectionContainer;
        private readonly WiFiAccessPointContainer _accessPointContainer;
        private readonly AnalysisRuleController _analysisRuleController;
        #endregion
        #region Public Constructor
        /// <summary>
        /// Tells MEF to build the service through this constructor and to supply both parameters
        /// from the container.
        /// </summary>
        [ImportingConstructor]
        public AnalyzerService([NotNull] IEventAggregator eventAggregator, [NotNull] IPacketCollectionContainer packetCollectionContainer)
        {
            // Both checks run before any field is assigned, so a failed construction leaves no
            // partly built service.
            if (eventAggregator == null)
                throw new ArgumentNullException("eventAggregator");
            if (packetCollectionContainer == null)
                throw new ArgumentNullException("packetCollectionContainer");

            _eventAggregator = eventAggregator;
            _packetCollectionContainer = packetCollectionContainer;
            // Created directly for each service instance instead of being imported.
            _analysisRuleController = new AnalysisRuleController();
        }
        #endregion

        /// <summary>
        /// Lets go of the collections that an analysis pass filled.
        /// </summary>
        public void Dispose()
        {
            // Only the three per-pass collections are cleared. The readonly dependencies stay
            // assigned, and any code that reads these fields after Dispose sees null.
            _bssids = null;
            _packetsPerChannel = null;
            _associationsPerAP = null;
        }
    }
}
#endregion
