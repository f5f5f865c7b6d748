/*
 * Builds captures with Captures, writes them to a temp file and runs the Dispatcher over them. The
 * test then reads back the packet descriptors it queued and the BSSID descriptors it stored. Tests
 * cover pcap and pcapng in both byte orders and each capture header kind. They also cover which
 * beacon sets a BSSID, bad-FCS frames, rejected files, and skipping of records that cannot be
 * parsed.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Model.Exceptions;
using PacketData.Parser;
using PacketData.Utility;
using Xunit;
using static RalnoVan.Tests.Captures;
using PpiRecords = PacketData.Model.Ppi;

namespace RalnoVan.Tests.PacketDataParser
{
    public class DispatcherTests
    {
        /// <summary>
        /// The reader is closed before the file is deleted, as deleting a file still held open can
        /// fail. The results are taken as snapshots after parse returns.
        /// </summary>
        private static (PacketDescriptor[] Packets, BssidDescriptor[] Bssids) Parse(byte[] capture)
        {
            string path = Write(capture);
            var reader = new ByteReader(new FileDataStream(path));
            try
            {
                var packets = new BlockingCollection<PacketDescriptor>();
                var bssids = new ConcurrentDictionary<ulong, BssidDescriptor>();
                new Dispatcher().parse(reader, packets, bssids, new CancellationTokenSource());
                return (packets.ToArray(), bssids.Values.ToArray());
            }
            finally
            {
                reader.Close();
                File.Delete(path);
            }
        }

        /// <summary>
        /// A beacon at 1 Mbps (rate 2), a to-DS data frame at 54 Mbps (108) and an ACK at 24 Mbps
        /// (48), all on 2437 MHz.
        /// </summary>
        private static byte[][] RadioTapRecords()
        {
            return new[]
            {
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "office", 6)),
                Concat(RadioTap(2437, 108, -55), Data(Ap, Station, Server, toDs: true, fromDs: false)),
                Concat(RadioTap(2437, 48, -60), Control(13, Station))
            };
        }

        private static byte[] Concat(byte[] a, byte[] b) => a.Concat(b).ToArray();

        private static void AssertRadioTapCapture((PacketDescriptor[] Packets, BssidDescriptor[] Bssids) parsed)
        {
            Assert.Equal(3, parsed.Packets.Length);
            PacketDescriptor beacon = parsed.Packets[0], data = parsed.Packets[1], ack = parsed.Packets[2];
            Assert.Equal((FrameType.Management, (FrameSubType)8), (beacon.FrameType, beacon.FrameSubType));
            Assert.Equal((Broadcast, Ap, Ap), (beacon.MacAddress1, beacon.MacAddress2, beacon.MacAddress3));
            // 2437 MHz gives channel 6, and rate 2 in 500 kbps units gives 1 Mbps.
            Assert.Equal((6, 2437, -40, 1f), (beacon.PlcpInfo.ChannelNumber, beacon.PlcpInfo.ChannelFrequencyMhz, beacon.PlcpInfo.Rssi, beacon.DataRateMbps));
            Assert.Equal(PhyType.Dsss, beacon.PhyType);
            Assert.True(beacon.IsValid);

            Assert.Equal(FrameType.Data, data.FrameType);
            Assert.True(data.ToDsFlag && !data.FromDsFlag);
            Assert.Equal((Ap, Station, Server), (data.MacAddress1, data.MacAddress2, data.MacAddress3));
            // 54 Mbps is an OFDM rate, as 1 Mbps was DSSS; duration 44 comes from the 0x2C byte of
            // Captures.Data.
            Assert.Equal((54f, (ushort)44, PhyType.Ofdm), (data.DataRateMbps, data.Duration, data.PhyType));
            Assert.Equal((uint)data.PacketBytes.Length, data.PacketLength);

            // An ACK has no transmitter address, so address 2 reads 0.
            Assert.Equal((FrameType.Control, (FrameSubType)13, Station, 0ul), (ack.FrameType, ack.FrameSubType, ack.MacAddress1, ack.MacAddress2));

            // Only the beacon yields a BSSID descriptor.
            BssidDescriptor bssid = Assert.Single(parsed.Bssids);
            Assert.Equal(Ap, bssid.Bssid);
            Assert.Equal(("office", 6), (bssid.ParsedInfo.Ssid, bssid.ParsedInfo.PrimaryChannel));
            // Both rate elements are merged in kHz with the basic-rate bit dropped: 0x82 → 1000,
            // 0x6C → 54000.
            Assert.Equal(new uint[] { 1000, 2000, 5500, 11000, 54000 }, bssid.ParsedInfo.SupportedRatesKhz);
            Assert.True(bssid.ParsedInfo.Rsn && bssid.ParsedInfo.Privacy);
        }

        [Fact]
        public void PcapWithRadioTapGivesPacketAndBssidDescriptors()
        {
            var parsed = Parse(Pcap(127, false, RadioTapRecords()));
            AssertRadioTapCapture(parsed);
            // 1000 s × 1000000 + 250 µs.
            Assert.Equal(1000000250ul, parsed.Packets[0].TimestampInUs);
        }

        [Fact]
        public void PcapNgWithRadioTapGivesTheSameDescriptors()
        {
            // The second block's timestamp is 5000000 + 1000.
            var parsed = Parse(PcapNg(127, false, RadioTapRecords()));
            AssertRadioTapCapture(parsed);
            Assert.Equal(5001000ul, parsed.Packets[1].TimestampInUs);
        }

        [Fact]
        public void BigEndianPcapAndPcapNgAreReadInTheirByteOrder()
        {
            AssertRadioTapCapture(Parse(Pcap(127, true, RadioTapRecords())));
            var parsed = Parse(PcapNg(127, true, RadioTapRecords()));
            AssertRadioTapCapture(parsed);
            Assert.Equal(5001000ul, parsed.Packets[1].TimestampInUs);
        }

        [Fact]
        public void FirstBeaconPerChannelAndBssidWinsAndFramesWithABadFcsAreInvalid()
        {
            // Link type 127 is radiotap. The second beacon, a probe response on the same channel
            // and BSSID, does not replace the first. The same BSSID on channel 11 gets its own
            // descriptor. Flags 0x50 mark an FCS at the end and a bad FCS, and 4 zero bytes are
            // appended as that FCS.
            var parsed = Parse(Pcap(127, false,
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "first", 6)),
                Concat(RadioTap(2437, 2, -40), Beacon(Ap, "second", 6, subtype: 5)),
                Concat(RadioTap(2462, 2, -40), Beacon(Ap, "other channel", 11, secured: false)),
                Concat(RadioTap(2437, 2, -40, flags: 0x50), Beacon(Station, "bad fcs", 6).Concat(new byte[4]).ToArray())));

            Assert.Equal(4, parsed.Packets.Length);
            Assert.False(parsed.Packets[3].IsValid);
            Assert.True(parsed.Packets[3].PlcpInfo.FcsPresent);
            // The bad-FCS beacon is still listed as a packet but sets no BSSID.
            Assert.Equal(new[] { "first", "other channel" }, parsed.Bssids.Select(b => b.ParsedInfo.Ssid).OrderBy(s => s));
            Assert.False(parsed.Bssids.Single(b => b.ParsedInfo.Ssid == "other channel").ParsedInfo.Rsn);
        }

        /// <summary>
        /// Worked cases: PPI rate 12 → 6 Mbps and 2412 MHz → channel 1. Prism rate 22 → 11 Mbps
        /// with no frequency. Peek v1 108 → 54 Mbps. Peek v2 31 bytes in 31 µs → 8 Mbps. Type 0/3
        /// 540 tenths → 54. AirMagnet 240 → 24 with channel 0. A radiotap rate byte 0x89 with the
        /// high bit set is MCS 9, two streams of MCS 1 at 20 MHz, 13 × 2 = 26. PPI after 16 bytes
        /// of UDP payload gives 5200 MHz → channel 40 and 36 → 18 Mbps.
        /// </summary>
        public static TheoryData<string, byte[], int, int, float, int> HeaderKinds()
        {
            byte[] frame = Data(Ap, Station, Server, toDs: true, fromDs: false);
            return new TheoryData<string, byte[], int, int, float, int>
            {
                // kind, capture, channel and frequency (MHz) the header gives, rate, RSSI
                { "ppi", Pcap(192, false, Ppi(2412, 12, -50).Concat(frame).ToArray()), 1, 2412, 6f, -50 },
                { "prism", Pcap(119, false, Prism(11, -45, 22).Concat(frame).ToArray()), 11, 0, 11f, -45 },
                { "peek v1", Pcap(1, false, OverUdp(PeekV1(frame, 108, 36))), 36, 0, 54f, 200 },
                { "peek v2", Pcap(1, false, OverUdp(PeekV2(frame, 36, (uint)frame.Length, 40))), 36, 0, 8f, 40 },
                { "type 0/3", Pcap(1, false, OverUdp(Type0Or3(frame, 540, 44, 30))), 44, 0, 54f, 30 },
                { "airmagnet", Pcap(1, false, OverUdp(AirMagnet(frame, 60, 240))), 0, 0, 24f, 60 },
                { "radiotap mcs 9", Pcap(127, false, RadioTap(2437, 0x89, -40).Concat(frame).ToArray()), 6, 2437, 26f, -40 },
                { "ppi over udp", Pcap(1, false, OverUdp(new byte[16].Concat(Ppi(5200, 36, -62)).Concat(frame).ToArray())), 40, 5200, 18f, -62 },
            };
        }

        [Theory]
        [MemberData(nameof(HeaderKinds))]
        public void EveryCaptureHeaderKindLeadsToThe80211Frame(string kind, byte[] capture, int channel, int frequency, float rate, int rssi)
        {
            PacketDescriptor packet = Assert.Single(Parse(capture).Packets);
            Assert.Equal((Ap, Station, Server), (packet.MacAddress1, packet.MacAddress2, packet.MacAddress3));
            Assert.Equal((channel, frequency), (packet.PlcpInfo.ChannelNumber, packet.PlcpInfo.ChannelFrequencyMhz));
            Assert.Equal(rate, packet.PlcpInfo.DataRateMbps);
            Assert.Equal(rssi, packet.PlcpInfo.Rssi);
            Assert.True(packet.IsValid, kind);
        }

        [Fact]
        public void PpiFieldsGiveSignedDbmAndTheHtFlagsOfTheirOwnBits()
        {
            byte[] common = new byte[20];
            common[18] = unchecked((byte)-50);
            common[19] = unchecked((byte)-90);
            // Signal and noise are the last two bytes of the 20-byte common field and are read as
            // signed.
            PpiRecords.Header header = PpiParserHelper.parseField(new PpiRecords.Field(2, common), PpiRecords.Defaults.defaultHeader);
            Assert.Equal(((short)-50, (short)-90), (header.antSignal, header.antNoise));

            // In field type 3's flag word, bit 0x02 sets only 40 MHz and bit 0x04 only the short
            // guard interval.
            PpiRecords.Header wide = PpiParserHelper.parseField(new PpiRecords.Field(3, new byte[] { 0x02, 0, 0, 0 }), header);
            PpiRecords.Header shortGuard = PpiParserHelper.parseField(new PpiRecords.Field(3, new byte[] { 0x04, 0, 0, 0 }), header);
            Assert.Equal((true, false, false, true), (wide.channel40MHz, wide.shortGuard, shortGuard.channel40MHz, shortGuard.shortGuard));
        }

        [Fact]
        public void AFileOfAnotherFormatIsRejected()
        {
            // 64 zero bytes match neither file format.
            var error = Assert.Throws<UnsupportedFileTypeException>(() => Parse(new byte[64]));
            Assert.Equal("Unrecognized file", error.Message);
        }

        [Fact]
        public void APcapOfAnotherLinkTypeIsRejected()
        {
            // A pcap whose link type is 105 is refused, even though its record holds a bare 802.11
            // frame.
            var error = Assert.Throws<UnsupportedFileTypeException>(() => Parse(Pcap(105, false, Control(13, Station))));
            Assert.Equal("Unsupported Link Type", error.Message);
        }

        [Fact]
        public void UnparseableRecordsAreSkippedAndATruncatedEndStopsTheLoop()
        {
            byte[] frame = Data(Ap, Station, Server, toDs: true, fromDs: false);
            // EtherType 0x86DD is not IPv4, so this record is skipped.
            byte[] notIp = new byte[12].Concat(new byte[] { 0x86, 0xDD }).Concat(new byte[80]).ToArray();
            byte[] tooShort = new byte[60];
            byte[] unknownUdpPayload = OverUdp(new byte[40]);
            // An IPv6 record, a Peek v1 on channel 36, 60 zero bytes, a zero UDP payload and a
            // Peek v1 on channel 1; only the two Peek records should yield packets.
            byte[] capture = Pcap(1, false, notIp, OverUdp(PeekV1(frame, 108, 36)), tooShort, unknownUdpPayload, OverUdp(PeekV1(frame, 2, 1)));

            // 10 trailing bytes, shorter than a 16-byte record header, end the loop without an
            // error.
            var parsed = Parse(capture.Concat(new byte[10]).ToArray());

            Assert.Equal(new[] { 36, 1 }, parsed.Packets.Select(p => p.PlcpInfo.ChannelNumber));
        }
    }
}
