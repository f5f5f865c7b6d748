/*
 * Decodes the 802.11 frame that follows the radio header. parse80211Packet reads the captured
 * bytes, moves the navigation offset and picks the PHY type. It then calls parseMacHeader, which
 * fills type, flags, addresses and the optional QoS and HT control fields, and for beacons and
 * probe responses hands the body to parseBssid to walk the information elements. The descriptor is
 * changed in place and returned with the same reader. Lengths are checked against end, which
 * leaves out the FCS.
 */
using System;
using System.Collections.Generic;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketData.Utility;

namespace PacketData.Parser
{
    /// <summary>
    /// Reads the 802.11 frame that follows the capture headers: the MAC header into the
    /// descriptor, and the fixed fields and information elements of beacons and probe responses
    /// into its BssidDescriptor.
    /// </summary>
    public static class EightOhTwoElevenParser
    {
        /// <summary>
        /// Compared with the first three bytes of a vendor-specific element (id 221); a following
        /// type byte of 1 sets Wpa, and 4 sets Wps.
        /// </summary>
        private static readonly byte[] MicrosoftOui = { 0x00, 0x50, 0xF2 };

        /// <summary>
        /// Packs six bytes into the low 48 bits with the first byte on top; for example, bytes 00
        /// 11 22 33 44 55 give 0x001122334455. The caller must make sure that offset + 6 lies
        /// within the frame.
        /// </summary>
        private static ulong macAddress(byte[] frame, int offset)
        {
            ulong address = 0;
            for (int i = 0; i < 6; i++)
            {
                address = (address << 8) | frame[offset + i];
            }
            return address;
        }

        /// <summary>
        /// Reads the captured frame and moves the parser offset past it.
        /// </summary>
        public static Tuple<PacketDescriptor, IByteReader> parse80211Packet(PacketDescriptor pd, IByteReader source)
        {
            PacketNavigation navigation = pd.PacketNavigation;
            // Math.Max turns a negative captured length into 0, so the frame is then empty and
            // fails the length check.
            byte[] frame = source.ReadBytes(Math.Max(0, navigation.CapturedPacketLength), EndiannessType.LittleEndian);
            // The offset moves by frame.Length, the count of bytes actually returned; the other
            // navigation fields are carried over unchanged.
            pd.PacketNavigation = new PacketNavigation(navigation.TotalRecordLength, navigation.OriginalPacketLength,
                navigation.CapturedPacketLength, navigation.ParserOffset + frame.Length, navigation.UnParseable);
            pd.PacketBytes = frame;
            pd.PacketLength = (uint)Math.Max(0, navigation.OriginalPacketLength);
            // Reads the PLCP values and rate already on the descriptor, so the radio header must
            // be parsed before this call.
            pd.PhyType = phyType(pd.PlcpInfo, pd.DataRateMbps);
            // The FCS, where the radio header says it is there, is not part of the frame's body.
            int end = frame.Length - (pd.PlcpInfo.FcsPresent ? 4 : 0);
            // A frame counts as valid only when its MAC header fits and the radio header did not
            // mark the FCS as bad.
            pd.IsValid = parseMacHeader(pd, frame, end) && !pd.PlcpInfo.FcsIsBad;
            return new Tuple<PacketDescriptor, IByteReader>(pd, source);
        }

        /// <summary>
        /// Checks run in order: a VHT or HT bandwidth wins over any rate, and the rates 1, 2, 5.5
        /// and 11 Mbps mean DSSS. Any other positive rate, or the OFDM flag, means OFDM. For
        /// example, 6 Mbps gives Ofdm, and a rate of 0 with only the CCK flag gives Dsss.
        /// </summary>
        internal static PhyType phyType(PlcpInfo plcp, float rate)
        {
            if (plcp.VhtBandwidth > 0)
            {
                return PhyType.Vht;
            }
            if (plcp.HtBandwidth > 0)
            {
                return PhyType.Ht;
            }
            if (rate == 1f || rate == 2f || rate == 5.5f || rate == 11f)
            {
                return PhyType.Dsss;
            }
            if (rate > 0f || plcp.OfdmEncoding)
            {
                return PhyType.Ofdm;
            }
            return plcp.CckEncoding ? PhyType.Dsss : PhyType.Unknown;
        }

        /// <summary>
        /// Returns false when the frame is too short for the header its type carries.
        /// </summary>
        internal static bool parseMacHeader(PacketDescriptor pd, byte[] frame, int end)
        {
            // Ten bytes cover frame control, duration and the first address, the least that any
            // frame here carries.
            if (end < 10)
            {
                return false;
            }
            // In the first frame control byte, bits 2 and 3 give the type and bits 4 to 7 the
            // subtype; for example, 0x80 gives type 0, subtype 8, a beacon.
            int type = (frame[0] >> 2) & 3;
            int subtype = frame[0] >> 4;
            byte flags = frame[1];
            pd.FrameType = (FrameType)type;
            pd.FrameSubType = (FrameSubType)subtype;
            // For example, RTS (type 1, subtype 11) gives 4 | 1 << 15 = 32772, the value of
            // FrameSuperType.Rts.
            pd.FrameSuperType = (FrameSuperType)((uint)type * 4u | 1u << (subtype + 4));
            // Bits of the second frame control byte: 0x01 To DS, 0x02 From DS, 0x08 Retry, 0x80
            // Order.
            pd.ToDsFlag = (flags & 0x01) != 0;
            pd.FromDsFlag = (flags & 0x02) != 0;
            pd.RetryFlag = (flags & 0x08) != 0;
            bool order = (flags & 0x80) != 0;
            pd.Duration = (ushort)(frame[2] | frame[3] << 8);
            pd.MacAddress1 = macAddress(frame, 4);

            if (pd.FrameType == FrameType.Control)
            {
                // CTS and ACK carry the receiver alone; the other control frames a transmitter too.
                if (subtype == 12 || subtype == 13)
                {
                    return true;
                }
                // The other control frames need a second address at bytes 10 to 15.
                if (end < 16)
                {
                    return false;
                }
                pd.MacAddress2 = macAddress(frame, 10);
                if (subtype == 10)
                {
                    // In PS-Poll (subtype 10), the duration field carries the association ID in
                    // its low 14 bits.
                    pd.AssociationId = (ushort)(pd.Duration & 0x3FFF);
                }
                return true;
            }

            // Management and data frames carry three addresses, which need 24 bytes.
            if (end < 24)
            {
                return false;
            }
            pd.MacAddress2 = macAddress(frame, 10);
            pd.MacAddress3 = macAddress(frame, 16);
            int headerLength = 24;
            bool qos = false;
            if (pd.FrameType == FrameType.Data)
            {
                // With both DS bits set, a fourth address follows at bytes 24 to 29, making the
                // header 30 bytes.
                if (pd.ToDsFlag && pd.FromDsFlag)
                {
                    if (end < 30)
                    {
                        return false;
                    }
                    pd.MacAddress4 = macAddress(frame, 24);
                    headerLength = 30;
                }
                // Subtype bit 3 marks QoS data, which adds a 2-byte QoS control field after the
                // addresses.
                qos = (subtype & 0x08) != 0;
                if (qos)
                {
                    if (end < headerLength + 2)
                    {
                        return false;
                    }
                    pd.QosControl = (ushort)(frame[headerLength] | frame[headerLength + 1] << 8);
                    headerLength += 2;
                }
            }
            // The Order bit adds 4 bytes of HT control, but only for QoS data and management
            // frames; for example, in QoS data with four addresses it starts at byte 32.
            if (order && (qos || pd.FrameType == FrameType.Management))
            {
                if (end < headerLength + 4)
                {
                    return false;
                }
                pd.HtControl = BitConverter.ToUInt32(frame, headerLength);
                headerLength += 4;
            }

            if (pd.FrameType == FrameType.Management)
            {
                // In association and reassociation responses, the association ID follows the
                // capability and status fields at body bytes 4 and 5, with the top two bits masked
                // off. If it is missing, the frame still counts as parsed.
                if ((subtype == 1 || subtype == 3) && end >= headerLength + 6)
                {
                    pd.AssociationId = (ushort)((frame[headerLength + 4] | frame[headerLength + 5] << 8) & 0x3FFF);
                }
                // Beacon is subtype 8 and probe response is subtype 5.
                if (subtype == 8 || subtype == 5)
                {
                    // Timestamp, beacon interval and capability come before the elements.
                    if (end < headerLength + 12)
                    {
                        return false;
                    }
                    // In these frames the third address is the BSSID.
                    pd.BssidDescriptor = parseBssid(frame, headerLength, end, pd.MacAddress3);
                }
            }
            return true;
        }

        internal static BssidDescriptor parseBssid(byte[] frame, int bodyStart, int end, ulong bssid)
        {
            var info = new BssidParsedInfo();
            // Capability is body bytes 10 and 11, little-endian; bit 0x0010 is Privacy.
            int capability = frame[bodyStart + 10] | frame[bodyStart + 11] << 8;
            info.Privacy = (capability & 0x0010) != 0;
            int elementsStart = bodyStart + 12;
            // Keeps every element byte up to end, so a present FCS is left out.
            info.InformationElementBytes = frame[elementsStart..end];
            var rates = new List<uint>();
            int htPrimaryChannel = 0;
            // Each element is an id byte, a length byte and that many data bytes. The walk stops
            // at the first element that would run past end and keeps what was read before it.
            for (int i = elementsStart; i + 2 <= end;)
            {
                int id = frame[i];
                int length = frame[i + 1];
                if (i + 2 + length > end)
                {
                    break;
                }
                byte[] data = frame[(i + 2)..(i + 2 + length)];
                switch (id)
                {
                    case 0:
                        // If more than one SSID element is present, the last one wins.
                        info.Ssid = System.Text.Encoding.UTF8.GetString(data);
                        break;
                    case 1:
                    case 50:
                        // In units of 500 kbps; the top bit marks a basic rate.
                        foreach (byte rate in data)
                        {
                            // For example, 0x82 gives 2 * 500 = 1000 kHz with the basic-rate bit
                            // dropped. Rates from elements 1 and 50 go into one list, duplicates
                            // included.
                            rates.Add((uint)(rate & 0x7F) * 500u);
                        }
                        break;
                    case 3:
                        if (length >= 1)
                        {
                            info.PrimaryChannel = data[0];
                        }
                        break;
                    case 42:
                        if (length >= 1)
                        {
                            // In the first ERP byte, bit 0 means non-ERP stations are present and
                            // bit 1 means protection is in use.
                            info.BProtection = (data[0] & 0x01) != 0;
                            info.GProtection = (data[0] & 0x02) != 0;
                        }
                        break;
                    case 48:
                        info.Rsn = true;
                        break;
                    case 61:
                        if (length >= 2)
                        {
                            // HT operation: byte 0 is the primary channel, bits 0 and 1 of byte 1
                            // give the secondary offset (1 above, 3 below), and bit 2 allows 40
                            // MHz. For example, primary 36 with offset 1 gives secondary 40.
                            htPrimaryChannel = data[0];
                            int offset = data[1] & 0x03;
                            if ((data[1] & 0x04) != 0 && (offset == 1 || offset == 3))
                            {
                                info.ChannelWidth = 40;
                                info.SecondaryChannel = data[0] + (offset == 1 ? 4 : -4);
                            }
                        }
                        break;
                    case 221:
                        if (length >= 4 && data[0] == MicrosoftOui[0] && data[1] == MicrosoftOui[1] && data[2] == MicrosoftOui[2])
                        {
                            // With |=, a later vendor element never clears a flag that an earlier
                            // one set.
                            info.Wpa |= data[3] == 1;
                            info.Wps |= data[3] == 4;
                        }
                        break;
                }
                i += 2 + length;
            }
            // The HT primary channel is used only when no DS parameter element gave a non-zero
            // channel.
            if (info.PrimaryChannel == 0)
            {
                info.PrimaryChannel = htPrimaryChannel;
            }
            info.SupportedRatesKhz = rates.ToArray();
            return new BssidDescriptor { Bssid = bssid, ParsedInfo = info };
        }
    }
}
