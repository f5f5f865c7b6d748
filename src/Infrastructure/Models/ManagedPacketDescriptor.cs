/*
 * Holds one packet's values as settable auto-properties, so the code that builds it can fill them
 * one at a time, while readers use the read-only IPacketDescriptor view. A new instance has every
 * number at zero, every flag false and every address null until it is set.
 */
using System;
using PacketData.Model.Enum;
using ParserLibInterface;
using RalnoVan.WiFi.Interfaces;

namespace Infrastructure.Models
{
    /// <summary>
    /// One packet as the program shows it: the frame's values and its addresses in every role,
    /// resolved by the post-processing step.
    /// </summary>
    public class ManagedPacketDescriptor : IPacketDescriptor
    {
        /// <summary>
        /// These DS flags, and ItsFrameSupertype and ItsPhyType below, are not part of
        /// IPacketDescriptor, so code that holds only the interface needs this class to read them.
        /// </summary>
        public bool ItsFromDsFlag { get; set; }
        public bool ItsToDsFlag { get; set; }
        public bool ItsRetryFlag { get; set; }
        public double ItsAirTimeMs { get; set; }
        public uint ItsByteCount { get; set; }
        public uint ItsChannel { get; set; }
        public double ItsDataRate { get; set; }
        public ushort ItsDuration { get; set; }
        public uint ItsFrameType { get; set; }
        public uint ItsFrameSubtype { get; set; }
        public uint ItsFrameSupertype { get; set; }
        public DateTime ItsTimeStamp { get; set; }
        public uint ItsPacketCount { get; set; }
        public PhyType ItsPhyType { get; set; }
        public int ItsRssi { get; set; }
        public byte ItsProblemFlags { get; set; }
        public IMacAddress ItsReceiverMacAddress { get; set; }
        public IMacAddress ItsTransmitterMacAddress { get; set; }
        public IMacAddress ItsBssidMacAddress { get; set; }
        public IMacAddress ItsClientMacAddress { get; set; }
        public IMacAddress ItsSourceMacAddress { get; set; }
        public IMacAddress ItsDestinationMacAddress { get; set; }
    }
}
