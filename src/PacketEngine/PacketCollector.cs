/*
 * Imports a capture file into a packet database. GetData opens the file as a byte reader and runs
 * ImportData on the thread pool, where a DescriptorQueue parses on a second task while ImportData
 * drains the queued descriptors, converts each to an OutPacket and reports progress. Unless
 * capture was cancelled, all packets and then all gathered BSSIDs are inserted in one batch each.
 * The packet counter and the IsCollecting flag are instance state, and the reader is closed on
 * every exit path.
 */
namespace PacketEngine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketData.Model;
    using PacketData.Model.Enum;
    using PacketData.Parser.Services;
    using PacketData.Utility;
    using PacketEngine.Interfaces;
    using PacketEngine.Services;

    [Export]
    public partial class PacketCollector : IPacketCollector, IDisposable
    {
        /// <summary>
        /// Never reset, so packet IDs keep rising across imports made by the same collector.
        /// </summary>
        private ulong packetIndex;
        private bool isCollecting;
        private NoDatabase itsDatabase;
        private readonly CancellationTokenSource itsCaptureCanceller;
        private readonly IProgressNotifier itsProgressNotifier;
        private bool isDisposed;

        internal bool IsCollecting { get => this.isCollecting; set => this.isCollecting = value; }
        internal ulong PacketCount => this.packetIndex;

        /// <summary>
        /// The collector reports the reader's progress in percent to the notifier and stops when the
        /// canceller is cancelled.
        /// </summary>
        public PacketCollector(IProgressNotifier progressNotifier, CancellationTokenSource captureCanceller)
        {
            this.itsProgressNotifier = progressNotifier;
            this.itsCaptureCanceller = captureCanceller;
            // Used when a caller passes no database; Dispose closes only this one.
            this.itsDatabase = new NoDatabase();
        }

        /// <summary>
        /// Imports the capture into the given database, or into the collector's own NoDatabase.
        /// </summary>
        public Task CollectFromFileAsync(string capturefilePath, string databasePath, IDatabase database = null)
        {
            return this.GetData(capturefilePath, database ?? this.itsDatabase, databasePath);
        }

        /// <summary>
        /// Parses the capture on another thread while numbering and converting the descriptors it
        /// queues, then inserts the packets and the BSSIDs. A parser failure is rethrown once
        /// the parse has ended. The entry key is for databases that keep several captures.
        /// </summary>
        internal void ImportData(IDatabase database, string entryKey, IByteReader reader)
        {
            this.IsCollecting = true;
            try
            {
                var queue = new DescriptorQueue(reader, this.itsCaptureCanceller);
                // Parsing runs concurrently; the consuming loop below blocks on the queue until
                // descriptors arrive.
                Task parse = Task.Run(queue.Execute);
                var packets = new List<Packet>();
                foreach (PacketDescriptor descriptor in queue.Descriptors.GetConsumingEnumerable())
                {
                    // Incremented before use, so the first packet gets ID 1.
                    this.packetIndex++;
                    packets.Add(ToPacket(descriptor, (int)this.packetIndex));
                    this.itsProgressNotifier?.Report((float)(reader.GetProgress * 100));
                }
                // Waits for the parse task once the queue is drained; GetResult rethrows a parser
                // exception directly, not wrapped in an AggregateException.
                parse.GetAwaiter().GetResult();
                // On cancellation nothing is inserted, yet the finally block still closes the
                // reader and clears IsCollecting.
                if (this.itsCaptureCanceller.IsCancellationRequested)
                {
                    return;
                }
                database.InsertPackets(packets);
                int bssidId = 0;
                // BSSIDs are numbered from 1 in the dictionary's enumeration order by
                // pre-incrementing the captured counter, and ToList runs the query before the
                // insert.
                database.InsertBssids(queue.BssidDescriptors.Values.Select(b => ToBssid(b, ++bssidId)).ToList());
                this.itsProgressNotifier?.Report(100f);
            }
            finally
            {
                reader.Close();
                this.IsCollecting = false;
            }
        }

        /// <summary>
        /// The only computed field is air time; the next and previous channel indexes are left at
        /// 0.
        /// </summary>
        internal static OutPacket ToPacket(PacketDescriptor descriptor, int id)
        {
            PlcpInfo plcp = descriptor.PlcpInfo;
            return new OutPacket
            {
                ItsId = id,
                ItsType = descriptor.FrameType,
                ItsSubType = descriptor.FrameSubType,
                ItsSuperType = descriptor.FrameSuperType,
                ItsToDsFlag = descriptor.ToDsFlag,
                ItsFromDsFlag = descriptor.FromDsFlag,
                ItsRetryFlag = descriptor.RetryFlag,
                ItsDuration = descriptor.Duration,
                ItsAssociationId = descriptor.AssociationId,
                ItsMacAddress1 = (long)descriptor.MacAddress1,
                ItsMacAddress2 = (long)descriptor.MacAddress2,
                ItsMacAddress3 = (long)descriptor.MacAddress3,
                ItsMacAddress4 = (long)descriptor.MacAddress4,
                ItsPhyType = descriptor.PhyType,
                ItsValidFlag = descriptor.IsValid,
                ItsAirTimeUs = AirTimeUs(descriptor.PhyType, descriptor.PacketLength, descriptor.DataRateMbps, plcp.ShortPreamble),
                ItsQosControl = descriptor.QosControl,
                ItsHtControl = descriptor.HtControl,
                ItsPlcpFcsPresent = plcp.FcsPresent,
                ItsFcsBadFlag = plcp.FcsIsBad,
                ItsDataRateMbps = descriptor.DataRateMbps,
                ItsPlcpChannelNumber = plcp.ChannelNumber,
                ItsRssi = plcp.Rssi,
                ItsPacketBytes = descriptor.PacketBytes,
                ItsPacketLength = descriptor.PacketLength,
                ItsTimestampInUs = (long)descriptor.TimestampInUs
            };
        }

        /// <summary>
        /// Device name and supported rates stay unset. WEP is flagged only when the privacy bit is
        /// set and neither WPA nor RSN is present, so a WPA2 network is flagged WPA2 but not WEP.
        /// </summary>
        internal static Bssid ToBssid(BssidDescriptor descriptor, int id)
        {
            BssidParsedInfo info = descriptor.ParsedInfo;
            return new Bssid
            {
                ItsId = id,
                ItsBssid = (long)descriptor.Bssid,
                ItsChannelWidth = info.ChannelWidth,
                ItsChannel = info.PrimaryChannel,
                ItsSecondaryChannel = info.SecondaryChannel,
                ItsBProtectionFlag = info.BProtection,
                ItsGProtectionFlag = info.GProtection,
                ItsEssid = info.Ssid,
                ItsWepFlag = info.Privacy && !info.Wpa && !info.Rsn,
                ItsWpaFlag = info.Wpa,
                ItsWpa2Flag = info.Rsn,
                ItsWpsFlag = info.Wps,
                ItsInformationElementBytes = info.InformationElementBytes
            };
        }

        /// <summary>
        /// Microseconds on air: the preamble and header of the PHY, then the frame's bits at its
        /// data rate; OFDM PHYs send whole 4 us symbols with 16 service and 6 tail bits. 0 where
        /// the rate or PHY is unknown.
        /// </summary>
        internal static uint AirTimeUs(PhyType phy, uint lengthBytes, float rateMbps, bool shortPreamble)
        {
            // A zero or negative rate returns 0 before it can be divided by.
            if (rateMbps <= 0f)
            {
                return 0u;
            }
            // Computed in double, so lengthBytes times 8 cannot overflow uint.
            double bits = lengthBytes * 8.0;
            switch (phy)
            {
                case PhyType.Dsss:
                    // DSSS uses a 192 us long or 96 us short preamble plus bits over rate, rounded
                    // up; 100 bytes at 2 Mbps with long preamble gives 192 + 800 / 2 = 592.
                    return (uint)Math.Ceiling((shortPreamble ? 96 : 192) + bits / rateMbps);
                case PhyType.Ofdm:
                    // OFDM uses a 20 us preamble plus whole symbols; 100 bytes at 6 Mbps gives (16
                    // + 800 + 6) / 24 = 34.25, rounded up to 35 symbols, so 20 + 140 = 160.
                    return (uint)(20 + 4 * Math.Ceiling((16 + bits + 6) / (4 * rateMbps)));
                case PhyType.Ht:
                case PhyType.Vht:
                    // HT and VHT use the same symbol count with a fixed 36 us preamble, so the
                    // same frame takes 196 us, and the short-preamble flag plays no part.
                    return (uint)(36 + 4 * Math.Ceiling((16 + bits + 6) / (4 * rateMbps)));
                default:
                    return 0u;
            }
        }

        public void Dispose()
        {
            // Calls after the first do nothing.
            if (this.isDisposed)
            {
                return;
            }
            this.isDisposed = true;
            this.itsDatabase.Close();
        }

        /// <summary>
        /// The capture file is opened on the calling thread before the import moves to the thread
        /// pool.
        /// </summary>
        public async Task GetData(string entryName, IDatabase database, string entryKey)
        {
            Logging.SimpleLog(LogType.Info, "Opening Isolated PacketEngine");
            var reader = WrappedFileDataSource.HandleUserSelectedFile(entryName);
            await Task.Run(() => this.ImportData(database, entryKey, reader)).ConfigureAwait(false);
            Logging.SimpleLog(LogType.Info, "Closing Isolated PacketEngine");
        }
    }
}
