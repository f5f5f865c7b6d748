/*
 * Builds the application's composition container and opens temporary capture files through its
 * exported file opener. It then checks what the exported access point, packet and progress objects
 * hold after the load. Further tests show that a file of the wrong type leaves the loaded data in
 * place and that the next file still loads. The last test uses the packet collection container on
 * its own with managed descriptors to check how full and working collections relate when the
 * working one is replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.ViewModels;
using PacketData.Model.Exceptions;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Interfaces;
using Xunit;
using static RalnoVan.Tests.Captures;
using static RalnoVan.Tests.PacketEngine.PacketCollectorTests;

namespace RalnoVan.Tests.PacketModel
{
    [Collection("PacketLists")]
    public class LoadingTests
    {
        /// <summary>
        /// The opener is taken from the container under test, so the load runs through the same
        /// composed parts that the asserts then inspect.
        /// </summary>
        private static async Task Open(CompositionContainer container, byte[] capture)
        {
            string path = Write(capture);
            try
            {
                await container.GetExportedValue<IPacketCaptureFileOpener>().OpenCaptureFileAsync(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Radiotap flags 0x10 (FCS included) and 0x40 (failed FCS check) are set on the third
        /// record, and four bytes are appended as its FCS. That record is the one bad packet the
        /// load is expected to count.
        /// </summary>
        private static byte[] Capture()
        {
            return Pcap(127, false,
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6)),
                Concat(RadioTap(2437, 108, -50), Data(Ap, Station, Server, toDs: true, fromDs: false)),
                Concat(RadioTap(2437, 2, -40, flags: 0x50), Beacon(Ap, "office", 6).Concat(new byte[4]).ToArray()),
                Concat(RadioTap(2462, 2, -60), Beacon(Server, "lab", 11, secured: false)));
        }

        [Fact]
        public async Task OpeningACaptureFillsTheAccessPointAndPacketContainers()
        {
            using var container = Program.Compose();
            await Open(container, Capture());

            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>();
            // Each access point's first SSID is checked, sorted, so the test does not depend on
            // the order the access points are listed in.
            Assert.Equal(new[] { "lab", "office" }, accessPoints.ItsWiFiAccessPoints.Select(ap => ap.ItsSsidList[0]).OrderBy(s => s));
            Assert.Equal(new[] { 6, 11 }, accessPoints.ItsUniqueChannelList);

            var packets = container.GetExportedValue<IPacketCollectionContainer>();
            Assert.Equal(4, packets.ItsFullPacketCollection.Count());
            Assert.Equal(1u, packets.ItsBadPacketCount);
            // Right after a load, the working collection holds the same packets as the full one.
            Assert.Equal(packets.ItsFullPacketCollection.ItsPackets, packets.ItsWorkingPacketCollection.ItsPackets);
            // The time from the first to the last of the four packets is three seconds.
            Assert.Equal(3, (packets.ItsFullPacketCollection.ItsEndTime - packets.ItsFullPacketCollection.ItsStartTime).TotalSeconds);
            Assert.Equal("office", packets.ItsBssidToSsidDictionary[Ap]);
            Assert.Equal(100f, container.GetExportedValue<LoadingProgressNotifier>().ItsValue);
            // After the load, the progress notifier stands at 100 and is no longer active.
            Assert.False(container.GetExportedValue<LoadingProgressNotifier>().ItsActiveFlag);
        }

        [Fact]
        public async Task AFailedLoadLeavesTheContainersAndTheParserReadyForTheNextFile()
        {
            using var container = Program.Compose();
            await Open(container, Capture());
            var packets = container.GetExportedValue<IPacketCollectionContainer>();
            PacketCollection loaded = packets.ItsFullPacketCollection;

            // 100 zero bytes are not a recognized capture format. The failed open must leave the
            // previously loaded collection in place as the same instance.
            await Assert.ThrowsAsync<UnsupportedFileTypeException>(() => Open(container, new byte[100]));
            Assert.Same(loaded, packets.ItsFullPacketCollection);

            // A good file loaded after the failure yields just its own single packet, so the
            // failure left nothing behind that blocks the next load.
            await Open(container, Pcap(127, false, Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6))));
            Assert.Single(packets.ItsFullPacketCollection);
        }

        private static IList<IPacketDescriptor> Descriptors(params int[] seconds)
        {
            // Each descriptor has only its timestamp set, s seconds after a fixed midnight.
            return seconds.Select(s => (IPacketDescriptor)new ManagedPacketDescriptor { ItsTimeStamp = new DateTime(2026, 1, 1).AddSeconds(s) }).ToList();
        }

        [Fact]
        public async Task ReplacingTheWorkingCollectionKeepsTheFullOneAndALaterReplacementWins()
        {
            var container = new PacketCollectionContainer();
            container.InitializeManaged(Descriptors(0, 1, 2, 3), new Dictionary<ulong, string>());
            var full = container.ItsFullPacketCollection;

            // Replacing at the current depth changes only the depth view. The working collection
            // keeps its four packets.
            container.ReplaceWorkingPacketCollectionAtCurrentDepth(Descriptors(1));
            Assert.Single(container.ItsWorkingPacketCollectionAtCurrentDepth);
            Assert.Equal(4, container.ItsWorkingPacketCollection.Count());

            // The first replacement is not awaited before the second starts. Task.WhenAny waits
            // for it to finish without rethrowing any fault or cancellation, and the later
            // replacement's three packets are what remain.
            Task superseded = container.ReplaceWorkingPacketCollection(Descriptors(0, 1));
            await container.ReplaceWorkingPacketCollection(Descriptors(2, 3, 5));
            await Task.WhenAny(superseded);

            Assert.Equal(3, container.ItsWorkingPacketCollection.Count());
            Assert.Equal(3, container.ItsWorkingPacketCollectionAtCurrentDepth.Count());
            // The replacement covers seconds 2 to 5, a span of 3 s.
            Assert.Equal(TimeSpan.FromSeconds(3), container.ItsWorkingPacketCollection.ItsEndTime - container.ItsWorkingPacketCollection.ItsStartTime);
            Assert.Same(full, container.ItsFullPacketCollection);
        }
    }
}
