/*
 * Imports a nine-frame capture through the collector, then gives the retriever to the
 * postprocessor. The postprocessor builds one access point per MAC address and gives each packet
 * its BSSID, client, source, destination and transmitter addresses. Control frames that lack some
 * addresses get them from neighbouring frames and from later fill passes. A token cancelled before
 * any build makes both builders return empty lists.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketEngine.Interfaces;
using RalnoVan.Tests.PacketEngine;
using Xunit;
using static RalnoVan.Tests.Captures;
using static RalnoVan.Tests.PacketEngine.PacketCollectorTests;

namespace RalnoVan.Tests.Postprocessor
{
    [Collection("PacketLists")]
    public class PostprocessorTests
    {
        /// <summary>
        /// OtherAp is a MAC address that never sends a beacon.
        /// </summary>
        private const ulong Unresolved = 0xFFFFFFFFFFFE, OtherAp = 0x00CAFE000001;

        private static Task<IRetriever> ImportCapture()
        {
            // Ap beacons on both channel 6 and channel 1. Control subtypes 13, 11 and 12 are ACK,
            // RTS and CTS, and the fifth frame is a four-address frame with both DS flags set.
            return Import(Pcap(127, false,
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6)),
                Concat(RadioTap(2437, 108, -50), Data(Ap, Station, Server, toDs: true, fromDs: false)),
                Concat(RadioTap(2437, 24, -50), Control(13, Station)),
                Concat(RadioTap(2437, 108, -50), Data(Station, Ap, Server, toDs: false, fromDs: true)),
                Concat(RadioTap(2437, 108, -50), Data(OtherAp, Ap, Server, toDs: true, fromDs: true, address4: Station)),
                Concat(RadioTap(2437, 24, -50), Control(11, Ap, Station)),
                Concat(RadioTap(2437, 24, -50), Control(12, Station)),
                Concat(RadioTap(2462, 2, -60), Beacon(Server, "lab", 11, secured: false)),
                Concat(RadioTap(2412, 2, -60), Beacon(Ap, "office", 1))));
        }

        [Fact]
        public async Task AccessPointsAreBuiltOnePerMacAddress()
        {
            var postprocessor = new PacketData.Postprocessor.Postprocessor(await ImportCapture(), new RecordingNotifier());

            // The access points are sorted by MAC value. Server's value is lower than Ap's, so
            // Server comes first.
            var accessPoints = postprocessor.BuildBssidCollectionAsync().OrderBy(ap => ap.ItsMacAddress.ItsUlongValue).ToList();

            Assert.Equal(new[] { Server, Ap }, accessPoints.Select(ap => ap.ItsMacAddress.ItsUlongValue));
            var office = accessPoints[1];
            // The two beacons from Ap give one access point with one SSID and one channel. The
            // test accepts either channel, since which one is kept is not fixed.
            Assert.Equal("office", Assert.Single(office.ItsSsidList));
            byte channel = Assert.Single(office.ItsChannelList);
            Assert.Contains(channel, new byte[] { 1, 6 });
            // The raw IE data is the beacon after its 24-byte header and its 12 bytes of fixed
            // fields (timestamp, interval and capabilities).
            Assert.Equal(Beacon(Ap, "office", channel).Skip(36), office.ItsRawIeData);
            Assert.Equal(("lab", (byte)11), (accessPoints[0].ItsSsidList[0], accessPoints[0].ItsChannelList[0]));
        }

        [Fact]
        public async Task PacketAddressesAreResolvedByFrameKindNeighboursAndFillPasses()
        {
            var notifier = new RecordingNotifier();
            var postprocessor = new PacketData.Postprocessor.Postprocessor(await ImportCapture(), notifier);

            var packets = postprocessor.BuildPacketCollectionAsync();

            // Each packet's four roles are compared as one tuple of MAC values per packet.
            var roles = packets.Select(p => (p.ItsBssidMacAddress.ItsUlongValue, p.ItsClientMacAddress.ItsUlongValue,
                p.ItsSourceMacAddress.ItsUlongValue, p.ItsDestinationMacAddress.ItsUlongValue)).ToList();
            Assert.Equal((Ap, Broadcast, Ap, Broadcast), roles[0]);            // beacon
            Assert.Equal((Ap, Station, Station, Server), roles[1]);            // to DS
            Assert.Equal((Ap, Station, Ap, Station), roles[2]);                // ACK borrows the data frame's receiver, fill sets the BSSID
            Assert.Equal((Ap, Station, Server, Station), roles[3]);            // from DS
            Assert.Equal((Ap, OtherAp, Station, Server), roles[4]);            // four addresses
            Assert.Equal((Ap, Station, Station, Ap), roles[5]);                // RTS, resolved by the fill passes
            Assert.Equal((Ap, Station, Ap, Station), roles[6]);                // CTS borrows the RTS's receiver
            Assert.Equal(Ap, packets[6].ItsTransmitterMacAddress.ItsUlongValue);
            // Packet counts are positions in the capture, numbered from 1.
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, packets.Select(p => p.ItsPacketCount));
            Assert.Equal(6u, packets[1].ItsChannel);

            // The monitor stops within one poll; after it the progress stands at the top of the last band.
            await Task.Delay(100);
            Assert.Equal(100f, notifier.ItsValue);
        }

        [Fact]
        public async Task ACancelledTokenGivesEmptyLists()
        {
            var postprocessor = new PacketData.Postprocessor.Postprocessor(await ImportCapture(), new RecordingNotifier());
            var canceller = new CancellationTokenSource();
            // The token is cancelled before either build starts, and both builders return empty
            // lists instead of throwing.
            canceller.Cancel();
            postprocessor.CancelToken = canceller.Token;

            Assert.Empty(postprocessor.BuildBssidCollectionAsync());
            Assert.Empty(postprocessor.BuildPacketCollectionAsync());
        }
    }
}
