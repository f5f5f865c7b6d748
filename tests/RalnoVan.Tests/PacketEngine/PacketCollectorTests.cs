/*
 * Builds small captures with the shared capture helpers, writes each to a temporary file, imports
 * it through the packet collector and reads the rows back through a retriever. Import clears the
 * rows before collecting, so each test sees only its own capture. The tests check per-packet
 * fields, links between packets on the same channel, air time, rates read from radiotap and from
 * an encapsulating header, the BSSID list, reported progress, and that cancelling during
 * collection leaves nothing imported.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketEngine;
using PacketEngine.Interfaces;
using PacketEngine.Services;
using Xunit;
using static RalnoVan.Tests.Captures;

namespace RalnoVan.Tests.PacketEngine
{
    /// <summary>
    /// The engine keeps its rows in static lists, so its tests run one at a time.
    /// </summary>
    [CollectionDefinition("PacketLists", DisableParallelization = true)]
    public class PacketListsCollection
    {
    }

    /// <summary>
    /// Stores the last progress value reported. OnReport lets a test act at that moment, for
    /// example to cancel the collection from inside a report.
    /// </summary>
    internal sealed class RecordingNotifier : IProgressNotifier
    {
        public bool ItsActiveFlag { get; set; } = true;
        public string ItsName => "test";
        public int ItsPriority => 0;
        public float ItsValue { get; private set; }
        public Action OnReport { get; set; }

        public void Report(float value)
        {
            ItsValue = value;
            OnReport?.Invoke();
        }
    }

    [Collection("PacketLists")]
    public class PacketCollectorTests
    {
        internal static byte[] Concat(byte[] a, byte[] b) => a.Concat(b).ToArray();

        /// <summary>
        /// Imports a capture through the program's collector and returns the retriever over it.
        /// </summary>
        internal static async Task<IRetriever> Import(byte[] capture, IProgressNotifier notifier = null, CancellationTokenSource canceller = null)
        {
            // Clear runs before collecting, so rows from an earlier test's import are gone. The
            // same retriever later reads the rows the collector adds.
            var retriever = new Retriever(new NoDatabase());
            retriever.Clear();
            // The file is deleted in the finally block, so it is removed even when collection
            // throws.
            string path = Write(capture);
            try
            {
                // When the caller passes no notifier or canceller, a fresh notifier and an
                // uncancelled source are used.
                var collector = new PacketCollector(notifier ?? new RecordingNotifier(), canceller ?? new CancellationTokenSource());
                await collector.CollectFromFileAsync(path, "capture");
            }
            finally
            {
                File.Delete(path);
            }
            return retriever;
        }

        [Fact]
        public async Task ImportedCaptureIsRetrievedWithChannelNeighboursAndBssids()
        {
            var notifier = new RecordingNotifier();
            // Link type 127 is 802.11 with a radiotap header. The capture holds two beacons on
            // 2437 and 2462 MHz, a to-DS data frame at rate value 108, and an ACK (control subtype
            // 13) on 2437 MHz.
            IRetriever retriever = await Import(Pcap(127, false,
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6)),
                Concat(RadioTap(2462, 2, -50), Beacon(Server, "lab", 11, secured: false)),
                Concat(RadioTap(2437, 108, -55), Data(Ap, Station, Server, toDs: true, fromDs: false)),
                Concat(RadioTap(2437, 48, -60), Control(13, Station))), notifier);

            var packets = retriever.GetAllPacketsIndexed();
            Assert.Equal(new[] { 1, 2, 3, 4 }, packets.Select(p => p.ItsId));
            // Packets 0, 2 and 3 share 2437 MHz, so they link to each other: 0 to 2, 2 to 3, and
            // back. Packet 1 is alone on 2462 MHz, so both its links are -1.
            Assert.Equal(new[] { -1, -1, 0, 2 }, packets.Select(p => p.ItsPrevOnChannelIndex));
            Assert.Equal(new[] { 2, -1, 3, -1 }, packets.Select(p => p.ItsNextOnChannelIndex));

            OutPacket data = packets[2];
            // The data frame was built with toDs set and fromDs clear, and both flags must survive
            // the import.
            Assert.Equal((FrameType.Data, true, false), (data.ItsType, data.ItsToDsFlag, data.ItsFromDsFlag));
            Assert.Equal(((long)Ap, (long)Station, (long)Server), (data.ItsMacAddress1, data.ItsMacAddress2, data.ItsMacAddress3));
            // 2437 MHz maps to channel 6, and rate value 108 is read as 54 Mbps with an OFDM PHY.
            Assert.Equal((6, -55, 54f, PhyType.Ofdm), (data.ItsPlcpChannelNumber, data.ItsRssi, data.ItsDataRateMbps, data.ItsPhyType));
            Assert.Equal(1002000250L, data.ItsTimestampInUs);
            Assert.True(data.ItsValidFlag);
            // 20 us of preamble and header, then ceil((16 + 8 * 31 + 6) / 216) = 2 symbols of 4 us.
            Assert.Equal(28u, data.ItsAirTimeUs);
            // 192 us of long preamble, then 8 * length bits at 1 Mbps.
            Assert.Equal(192u + 8u * packets[0].ItsPacketLength, packets[0].ItsAirTimeUs);

            // The BSSIDs are sorted by channel because the test does not rely on the order the
            // retriever returns them in.
            var bssids = retriever.GetBssidCollection().OrderBy(b => b.ItsChannel).ToList();
            Assert.Equal(new[] { ((long)Ap, 6, "office", true), ((long)Server, 11, "lab", false) },
                bssids.Select(b => (b.ItsBssid, b.ItsChannel, b.ItsEssid, b.ItsWpa2Flag)));
            // When collection finishes, the last progress value reported is 100.
            Assert.Equal(100f, notifier.ItsValue);
        }

        [Fact]
        public async Task FieldsAfterTheAmpduStatusAreReadAtTheirRadioTapOffsets()
        {
            // The VHT record puts an A-MPDU status field before the later radiotap fields. A
            // correct rate and RSSI here show those fields are read at their aligned offsets.
            IRetriever retriever = await Import(Pcap(127, false,
                Concat(RadioTapAmpduVht(2437, -55), Data(Ap, Station, Server, toDs: true, fromDs: false))));

            OutPacket packet = Assert.Single(retriever.GetAllPacketsIndexed());
            Assert.Equal((433.3f, PhyType.Vht, -55), (packet.ItsDataRateMbps, packet.ItsPhyType, packet.ItsRssi));
            Assert.True(packet.ItsAirTimeUs > 0);
        }

        [Fact]
        public async Task TheRateOfAnEthernetEncapsulatedHeaderReachesThePacket()
        {
            // Link type 1 is Ethernet. The 802.11 frame is wrapped in an encapsulation header sent
            // over UDP, so the 6 Mbps rate must come from that header and not from radiotap.
            IRetriever retriever = await Import(Pcap(1, false, OverUdp(PeekV1(Data(Ap, Station, Server, toDs: true, fromDs: false), 12, 6))));

            OutPacket packet = Assert.Single(retriever.GetAllPacketsIndexed());
            Assert.Equal(6f, packet.ItsDataRateMbps);
            Assert.True(packet.ItsAirTimeUs > 0);
        }

        [Fact]
        public async Task ACollectorCancelledWhileItCollectsImportsNothing()
        {
            var canceller = new CancellationTokenSource();
            // The notifier cancels on its first report, which comes during collection. The asserts
            // then show that no partly collected packets or BSSIDs are kept.
            var notifier = new RecordingNotifier { OnReport = canceller.Cancel };
            IRetriever retriever = await Import(Pcap(127, false, Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6)),
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6))), notifier, canceller);

            Assert.Empty(retriever.GetAllPacketsIndexed());
            Assert.Empty(retriever.GetBssidCollection());
        }
    }
}
