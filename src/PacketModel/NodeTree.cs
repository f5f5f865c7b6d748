/*
 * Holds a MEF-composed part that keeps event subscription tokens, nodes for the full, filtered and
 * working packet sets, and a cancellation source for background work. MEF runs OnImportsSatisfied
 * once the [Import] fields are filled, and that creates the friendly-name lookup. Dispose releases
 * all four subscription tokens and cancels the source, so nothing the tree started keeps reacting
 * after disposal.
 */
namespace PacketModel
{
    using System;
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
    using PacketModel.Interfaces;

    [Export]
    public partial class NodeTree : IDisposable, IPartImportsSatisfiedNotification
    {
        private SubscriptionToken _tokenParserProgressUpdate;
        private readonly IEventAggregator _eventAggregator;
        private PacketFriendlyNameLookup _packetFriendlyNameLookup;

        [Import]
        private ApAliasService _apAliasService;

        [Import]
        private WiFiAccessPointContainer _wiFiContainer;

        [Import]
        private Infrastructure.ViewModels.ProcessingProgressNotifier _progressNotifier;

        [Import]
        private Infrastructure.ViewModels.ProgressNotificationViewModel _progressViewModel;

        private SubscriptionToken _tokenTreeSetCompleted;
        private SubscriptionToken _tokenApAddCompleted;
        private SubscriptionToken _tokenWirelessPropertiesUpdated;

        private Node _workingNode;
        private Node _fullPacketNode;
        private Node _filteredPacketNode;
        private System.Threading.CancellationTokenSource _cancelToken;

        private static int s_nextId;

        private readonly string _id;
        private readonly object _lock;

        public void OnImportsSatisfied()
        {
            // MEF calls this only after the [Import] fields are set, so the lookup and anything
            // built after it can rely on those imports.
            _packetFriendlyNameLookup = new PacketFriendlyNameLookup();
        }

        /// <summary>
        /// Ends the tree's subscriptions and any background work.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional calls let Dispose run even when a subscription was never made
            // or the source was never created.
            _tokenParserProgressUpdate?.Dispose();
            _tokenTreeSetCompleted?.Dispose();
            _tokenApAddCompleted?.Dispose();
            _tokenWirelessPropertiesUpdated?.Dispose();
            // Cancel only signals the token; it does not wait for running work to stop.
            _cancelToken?.Cancel();
        }
    }
}
