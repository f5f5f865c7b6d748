namespace PacketModel
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Windows.Input;
    using RalnoVan.Infrastructure;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using PacketData.Model;
    using PacketModel.Interfaces;
    using ParserLibInterface;
    using Infrastructure.Models;
    using Infrastructure.Events;
    using Infrastructure.Messages;

    [Export]
    public partial class PacketParser : IDisposable, IPartImportsSatisfiedNotification
    {
        private readonly ICommand _stopWorkCommand;
        /// <summary>
        /// Set while a load runs so a second load or the stop command can tell work is in progress.
        /// </summary>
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
        /// <summary>
        /// Cancels file loading, kept apart from the general token so a load can stop on its own.
        /// </summary>
        private CancellationTokenSource _cancelLoadingToken;
        private readonly WiFiAccessPointContainer _wiFiContainer;
        private System.Threading.CancellationTokenSource _cancelToken;
        /// <summary>
        /// Parsing moves through these states in order: Idle, Parsing, Completed.
        /// </summary>
        private ParseState _parseState;

        private enum ParseState
        {
            /// <summary>
            /// Zero, so a new parser starts Idle without assignment.
            /// </summary>
            Idle = 0,
            Parsing,
            Completed
        }
    }
}
