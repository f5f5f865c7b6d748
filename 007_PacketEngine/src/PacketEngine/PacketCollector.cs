namespace PacketEngine
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketData.Parser.Services;
    using PacketData.Utility;
    using PacketEngine.Interfaces;
    using PacketEngine.Services;

    [Export]
    public partial class PacketCollector : IPacketCollector, IDisposable
    {
        private ulong packetIndex;
        private bool isCollecting;
        private NoDatabase itsDatabase;
        private readonly CancellationTokenSource itsCaptureCanceller;
        private readonly IProgressNotifier itsProgressNotifier;
        private bool isDisposed;

        internal bool IsCollecting { get => this.isCollecting; set => this.isCollecting = value; }
        internal ulong PacketCount => this.packetIndex;

        public async Task GetData(string entryName, IDatabase database, string entryKey)
        {
            Logging.SimpleLog(LogType.Info, "Opening Isolated PacketEngine");
            var engine = WrappedFileDataSource.HandleUserSelectedFile(entryName);
            // ImportData runs on a thread-pool thread so the caller is not blocked. With
            // ConfigureAwait(false), the closing log may run off the caller's context.
            await Task.Run(() => this.ImportData(database, entryKey, engine)).ConfigureAwait(false);
            // Not written if the import throws.
            Logging.SimpleLog(LogType.Info, "Closing Isolated PacketEngine");
        }
    }
}
