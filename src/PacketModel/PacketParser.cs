/*
 * Loads a capture file into the model. ParseFileAsync collects packets from the file into a
 * database object, then a postprocessor builds access points and packet descriptors from it. The
 * results go into the Wi-Fi container and the packet collection container. A running flag stops
 * loads from overlapping, the parse state records how far a load got, and the loading notifier is
 * active only while a load runs. Dispose cancels both the per-load source and the source made in
 * OnImportsSatisfied.
 */
namespace PacketModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using RalnoVan.Infrastructure;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using PacketData.Model;
    using PacketData.Postprocessor;
    using PacketEngine;
    using PacketEngine.Services;
    using PacketModel.Interfaces;
    using ParserLibInterface;
    using Infrastructure.Models;

    [Export]
    public partial class PacketParser : IDisposable, IPartImportsSatisfiedNotification
    {
        private readonly ICommand _stopWorkCommand;
        private bool _isAsynchronousTaskRunning;
        private string _analysisText;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnilyticsLogger _unilyticsLogger;
        [Import]
        private Infrastructure.ViewModels.ProgressNotificationViewModel _progressNotificationViewModel;

        [Import]
        public Infrastructure.ViewModels.LoadingProgressNotifier _progressNotifier;

        [Import]
        private RalnoVan.Infrastructure.Interfaces.IAppSettingsAccessor _appSettingsAccessor;
        private readonly IPacketCollectionContainer _packetCollectionManager;
        private CancellationTokenSource _cancelLoadingToken;
        private readonly WiFiAccessPointContainer _wiFiContainer;
        private System.Threading.CancellationTokenSource _cancelToken;
        private ParseState _parseState;

        /// <summary>
        /// Completed is set only after both containers are filled; a failed load goes back to Idle.
        /// </summary>
        private enum ParseState
        {
            Idle = 0,
            Parsing,
            Completed
        }

        [ImportingConstructor]
        public PacketParser(IPacketCollectionContainer packetCollectionManager, WiFiAccessPointContainer wiFiContainer)
        {
            _packetCollectionManager = packetCollectionManager;
            _wiFiContainer = wiFiContainer;
        }

        /// <summary>
        /// Imports the capture with the packet engine, turns it into access points and packets,
        /// and fills the access point and packet containers. Progress goes to the loading
        /// notifier; a load that is already running makes this one return at once. A file that
        /// cannot be loaded leaves the parser idle and the containers as they were.
        /// </summary>
        public async Task ParseFileAsync(string filePath)
        {
            // A second call during a load returns a finished task and leaves the containers and
            // state alone; only the finally block clears the flag.
            if (_isAsynchronousTaskRunning)
            {
                return;
            }
            _isAsynchronousTaskRunning = true;
            _parseState = ParseState.Parsing;
            // Each load gets a new source, and Dispose cancels the latest one. The collector and
            // the postprocessor share it, so one cancel reaches both stages.
            _cancelLoadingToken = new CancellationTokenSource();
            var notifier = new FsharpProgressNotifier(_progressNotifier);
            _progressNotifier.ItsActiveFlag = true;
            try
            {
                var database = new NoDatabase();
                var retriever = new Retriever(database);
                // The collector fills the same database instance the retriever was built on, which
                // is how the postprocessor gets at the collected packets.
                retriever.Clear();
                await new PacketCollector(notifier, _cancelLoadingToken).CollectFromFileAsync(filePath, null, database);
                var postprocessor = new Postprocessor(retriever, notifier) { CancelToken = _cancelLoadingToken.Token };
                // The two builds run one after the other, each through Task.Run; access points
                // come first.
                var accessPoints = await Task.Run(() => postprocessor.BuildBssidCollectionAsync());
                var packets = await Task.Run(() => postprocessor.BuildPacketCollectionAsync());
                postprocessor.Close();

                // The containers are assigned only after both builds and Close, so an exception
                // earlier leaves them as they were.
                _wiFiContainer.ItsWiFiAccessPoints = accessPoints;
                _wiFiContainer.ItsWiFiClients = accessPoints.SelectMany(ap => ap.ItsClients).ToList();
                // Channels from every access point are flattened, made distinct and sorted; for
                // example 6, 1, 6, 11 becomes 1, 6, 11.
                _wiFiContainer.ItsUniqueChannelList = accessPoints.SelectMany(ap => ap.ItsChannelList).Select(c => (int)c).Distinct().OrderBy(c => c).ToList();
                var bssidToSsid = new Dictionary<ulong, string>();
                foreach (var accessPoint in accessPoints)
                {
                    // The indexer overwrites, so a repeated MAC keeps the SSID of the last access
                    // point; FirstOrDefault yields null for an empty SSID list.
                    bssidToSsid[accessPoint.ItsMacAddress.ItsUlongValue] = accessPoint.ItsSsidList.FirstOrDefault();
                }
                _packetCollectionManager.InitializeManaged(packets.Cast<IPacketDescriptor>().ToList(), bssidToSsid);
                _parseState = ParseState.Completed;
            }
            catch
            {
                // Any exception resets the state to Idle and is rethrown to the caller.
                _parseState = ParseState.Idle;
                throw;
            }
            finally
            {
                // This runs on success and on failure, so the notifier is switched off and the
                // next call can start a load.
                _progressNotifier.ItsActiveFlag = false;
                _isAsynchronousTaskRunning = false;
            }
        }

        public void OnImportsSatisfied()
        {
            // This source is made once per composed part, unlike the per-load source, and only
            // Dispose cancels it.
            _cancelToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Stops a load that is running and any other work of the parser.
        /// </summary>
        public void Dispose()
        {
            // This is null until the first load starts.
            _cancelLoadingToken?.Cancel();
            _cancelToken?.Cancel();
        }
    }
}
