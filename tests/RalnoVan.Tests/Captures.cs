/*
 * Builds 802.11 frames, the capture headers placed in front of them (radiotap, PPI, Prism and four
 * headers carried over UDP), and whole pcap or pcapng files, all as byte arrays. Frames are
 * concatenated after headers, and the results are passed to Pcap or PcapNg. Write then puts the
 * file on disk for the parser tests. Multi-byte fields are little-endian unless a Be helper or the
 * bigEndian flag is used. MAC addresses are written top byte first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Writes small capture files as bytes: 802.11 frames, radio headers and pcap or pcapng files.
    /// </summary>
    internal static class Captures
    {
        /// <summary>
        /// 48-bit addresses held as numbers, matching the ulong MAC fields of the parsed
        /// descriptors; Broadcast is all ones.
        /// </summary>
        public const ulong Ap = 0x001122334455, Station = 0x00AABBCCDDEE, Server = 0x000102030405, Broadcast = 0xFFFFFFFFFFFF;

        /// <summary>
        /// Top byte first: shifting by 40, 32 … 0 and casting to byte turns Ap into 00 11 22 33 44
        /// 55.
        /// </summary>
        public static byte[] Mac(ulong address)
        {
            return Enumerable.Range(0, 6).Select(i => (byte)(address >> (40 - 8 * i))).ToArray();
        }

        /// <summary>
        /// Low byte first, so 0x0011 becomes 11 00.
        /// </summary>
        private static byte[] U16(int value) => new[] { (byte)value, (byte)(value >> 8) };
        /// <summary>
        /// BitConverter writes in the host's byte order, so U32 is little-endian and U32Be (its
        /// reverse) big-endian on a little-endian host.
        /// </summary>
        private static byte[] U32(uint value) => BitConverter.GetBytes(value);
        private static byte[] U16Be(int value) => new[] { (byte)(value >> 8), (byte)value };
        private static byte[] U32Be(uint value) => BitConverter.GetBytes(value).Reverse().ToArray();

        /// <summary>
        /// Joins the parts in argument order.
        /// </summary>
        private static byte[] Cat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();

        /// <summary>
        /// An information element: id, one length byte, data; the length is cast to a byte, so it
        /// wraps above 255 bytes of data.
        /// </summary>
        private static byte[] Element(int id, params byte[] data) => Cat(new[] { (byte)id, (byte)data.Length }, data);

        /// <summary>
        /// A beacon with SSID, rates 1, 2, 5.5, 11 and 54 Mbps, the DS channel, an RSN element when
        /// secured, and the privacy bit with it.
        /// </summary>
        public static byte[] Beacon(ulong bssid, string ssid, int channel, bool secured = true, int subtype = 8)
        {
            // The first byte is subtype << 4 with type 0 (management), so 8 is a beacon and 5 a
            // probe response. After the destination (broadcast), source and BSSID come sequence
            // control, timestamp and interval 100. Capability 0x0011 adds the privacy bit to ESS.
            // The rate bytes are in 500 kbps units with the high bit marking basic rates: 0x82 →
            // 1, 0x0B → 5.5 and 0x6C → 54 Mbps.
            return Cat(new byte[] { (byte)(subtype << 4), 0, 0, 0 }, Mac(Broadcast), Mac(bssid), Mac(bssid), new byte[2],
                new byte[8], U16(100), U16(secured ? 0x0011 : 0x0001),
                Element(0, Encoding.ASCII.GetBytes(ssid)), Element(1, 0x82, 0x84, 0x0B, 0x16), Element(3, (byte)channel),
                Element(50, 0x6C), secured ? Element(48, 1, 0, 0, 0x0F, 0xAC, 4) : new byte[0]);
        }

        /// <summary>
        /// No FCS follows the payload; address 4 is written only when given, as for frames with
        /// both DS bits.
        /// </summary>
        public static byte[] Data(ulong address1, ulong address2, ulong address3, bool toDs, bool fromDs, ulong? address4 = null)
        {
            // ToDS is bit 0 and FromDS bit 1 of the second frame-control byte.
            byte flags = (byte)((toDs ? 1 : 0) | (fromDs ? 2 : 0));
            // 0x08 is data type, subtype 0; the duration bytes 0x2C, 0 read as 44.
            return Cat(new byte[] { 0x08, flags, 0x2C, 0 }, Mac(address1), Mac(address2), Mac(address3), new byte[2],
                address4.HasValue ? Mac(address4.Value) : new byte[0], Encoding.ASCII.GetBytes("payload"));
        }

        public static byte[] Control(int subtype, ulong receiver, ulong? transmitter = null)
        {
            // Control type is 0x04 in the first byte; an ACK (subtype 13) carries only the
            // receiver, so the transmitter is appended only when given.
            return Cat(new byte[] { (byte)(0x04 | subtype << 4), 0, 0, 0 }, Mac(receiver),
                transmitter.HasValue ? Mac(transmitter.Value) : new byte[0]);
        }

        /// <summary>
        /// Radiotap with flags, rate, channel and dBm signal; rate in units of 500 kbps.
        /// </summary>
        public static byte[] RadioTap(int frequency, int rate, int dbm, byte flags = 0)
        {
            // 8-byte radiotap header, 15 bytes in all. Present bits 0x2E select flags, rate,
            // channel and antenna signal. The channel flags mark 2 GHz CCK below 3000 MHz,
            // otherwise 5 GHz OFDM. The signal goes through sbyte so that, for example, -40 is
            // written as 0xD8.
            return Cat(new byte[] { 0, 0 }, U16(15), U32(0x2E), new[] { flags, (byte)rate }, U16(frequency),
                U16(frequency < 3000 ? 0x00A0 : 0x0140), new[] { (byte)(sbyte)dbm });
        }

        /// <summary>
        /// Radiotap with flags, channel, dBm signal, A-MPDU status and VHT (MCS 9, one stream, 80 MHz,
        /// short guard interval): 36 bytes, the A-MPDU status at 16 and VHT at 24.
        /// </summary>
        public static byte[] RadioTapAmpduVht(int frequency, int dbm)
        {
            // Present word 0x0030002A adds A-MPDU status and VHT to flags, channel and signal. The
            // two bytes after the header are the flags field and a pad byte that aligns the
            // channel. In the VHT part, 0x91 puts MCS 9 in the high nibble and one stream in the
            // low one; bandwidth 4 is 80 MHz and flag 0x04 is the short guard interval.
            return Cat(new byte[] { 0, 0 }, U16(36), U32(0x0030002A), new byte[2], U16(frequency), U16(0x00C0),
                new[] { (byte)(sbyte)dbm, (byte)0 }, U32(0x11223344), new byte[4], U16(0x0044),
                new byte[] { 0x04, 4, 0x91, 0, 0, 0, 0, 0 }, U16(0));
        }

        public static byte[] Pcap(uint linkType, bool bigEndian, params byte[][] records)
        {
            Func<uint, byte[]> u32 = bigEndian ? U32Be : U32;
            Func<int, byte[]> u16 = bigEndian ? U16Be : U16;
            // The magic is written in the chosen byte order, which is how a reader tells the
            // order; the rest is version 2.4, zone and accuracy 0, snap length 65535, then the
            // link type.
            var parts = new List<byte[]> { u32(0xA1B2C3D4), u16(2), u16(4), u32(0), u32(0), u32(65535), u32(linkType) };
            uint second = 1000;
            foreach (byte[] record in records)
            {
                // Seconds start at 1000 and rise by one per record, with 250 µs each, so the first
                // packet is at 1000000250 µs; captured and original lengths are equal.
                parts.Add(Cat(u32(second++), u32(250), u32((uint)record.Length), u32((uint)record.Length), record));
            }
            return Cat(parts.ToArray());
        }

        public static byte[] PcapNg(ushort linkType, bool bigEndian, params byte[][] packets)
        {
            Func<uint, byte[]> u32 = bigEndian ? U32Be : U32;
            Func<int, byte[]> u16 = bigEndian ? U16Be : U16;
            // A 28-byte section header, whose section length of -1 reads the same in either byte
            // order, then a 20-byte interface description; each block ends with its length
            // repeated.
            var parts = new List<byte[]>
            {
                u32(0x0A0D0D0A), u32(28), u32(0x1A2B3C4D), u16(1), u16(0), BitConverter.GetBytes(-1L), u32(28),
                u32(1), u32(20), u16(linkType), u16(0), u32(65535), u32(20)
            };
            // Microseconds; the second packet sits at 5001000.
            ulong timestamp = 5000000;
            foreach (byte[] packet in packets)
            {
                // Packet data is padded to 4 bytes: a 31-byte frame takes 32, so the block is 32 +
                // 32 = 64 bytes, where 32 is 28 fixed bytes plus the trailing length.
                int padded = (packet.Length + 3) / 4 * 4;
                uint length = (uint)(32 + padded);
                parts.Add(Cat(u32(6), u32(length), u32(0), u32((uint)(timestamp >> 32)), u32((uint)timestamp),
                    u32((uint)packet.Length), u32((uint)packet.Length), packet, new byte[padded - packet.Length], u32(length)));
                timestamp += 1000;
            }
            return Cat(parts.ToArray());
        }

        /// <summary>
        /// Ethernet, IPv4 and UDP headers in front of a remote-capture payload.
        /// </summary>
        public static byte[] OverUdp(byte[] payload)
        {
            // 12 address bytes and EtherType 0x0800 (IPv4), then 28 zero bytes filling the 20-byte
            // IPv4 and 8-byte UDP headers, 42 bytes before the payload.
            return Cat(new byte[12], new byte[] { 0x08, 0x00 }, new byte[28], payload);
        }

        public static byte[] PeekV1(byte[] frame, int rate, int channel)
        {
            // Lengths are big-endian; rate (500 kbps units) and channel sit at offsets 16 and 17,
            // and the 20-byte header ends right before the frame; the leading byte is the only one
            // holding 200, the RSSI the tests expect.
            return Cat(new byte[] { 200, 0 }, U16Be(frame.Length), U16Be(frame.Length), new byte[] { 0, 0 }, new byte[8],
                new[] { (byte)rate, (byte)channel }, new byte[2], frame);
        }

        public static byte[] PeekV2(byte[] frame, uint channel, uint durationUs, int rssi)
        {
            // Big-endian fields; the tests derive the rate from frame length and duration, so a
            // 31-byte frame over 31 µs gives 8 Mbps.
            return Cat(new byte[] { 0x00, 0xFF, 0xAB, 0xCD, 2 }, U32Be(55), U32Be(0), U16Be(frame.Length), U16Be(frame.Length),
                U32Be(channel), new byte[4], U32Be(durationUs), new byte[2], new[] { (byte)rssi, (byte)0 }, new byte[8],
                new byte[4], new byte[10], frame);
        }

        public static byte[] Type0Or3(byte[] frame, int tenthsMbps, int channel, int rssi)
        {
            uint length = (uint)(frame.Length + 4);
            // Both length words count the frame plus 4; the rate is in tenths of Mbps, so 540 is
            // 54 Mbps.
            return Cat(new byte[8], U32Be(length), U32Be(length), U16Be(tenthsMbps), new[] { (byte)channel, (byte)rssi }, frame);
        }

        public static byte[] AirMagnet(byte[] frame, int rssi, int tenthsMbps)
        {
            // After a fixed four-byte marker and 13 bytes, RSSI sits at offset 17 and the rate in
            // tenths of Mbps at 18; the frame starts at 24.
            return Cat(new byte[] { 0x41, 0x52, 0x43, 0x46 }, new byte[13], new[] { (byte)rssi, (byte)tenthsMbps }, new byte[5], frame);
        }

        /// <summary>
        /// A PPI header with one 802.11-common field: rate, frequency, flags and signal.
        /// </summary>
        public static byte[] Ppi(int frequency, int rate, int dbm)
        {
            // PPI header (8 bytes, data link 105) and one field of type 2, length 20: 8 TSF bytes,
            // flags, rate in 500 kbps units, frequency, channel flags, 2 bytes, then signal and
            // noise; 8 + 4 + 20 = 32.
            return Cat(new byte[] { 0, 0 }, U16(32), U32(105), U16(2), U16(20), new byte[8], U16(0), U16(rate), U16(frequency),
                U16(0x00C0), new byte[2], new[] { (byte)(sbyte)dbm, (byte)0 });
        }

        public static byte[] Prism(int channel, int rssi, int rate)
        {
            // Each item is a 12-byte DID, status, length 4 and value, so 8 + 16 + 4 × 12 = 72
            // bytes, the length written up front.
            Func<uint, uint, byte[]> item = (did, value) => Cat(U32(did), U16(0), U16(4), U32(value));
            return Cat(U32(0x44), U32(72), new byte[16], item(0x00030044, (uint)channel), item(0x00040044, (uint)rssi),
                item(0x00080044, (uint)rate), item(0x000A0044, 0));
        }

        public static string Write(byte[] bytes)
        {
            // A new name each call; the caller deletes the file.
            string path = Path.Combine(Path.GetTempPath(), "ralnovan-" + Guid.NewGuid().ToString("N") + ".pcap");
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
