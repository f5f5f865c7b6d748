/*
 * Gives the model and views a read-only view of a packet: each member has only a getter, so code
 * that holds the interface cannot change a packet through it.
 */
using System;
using RalnoVan.WiFi.Interfaces;

namespace ParserLibInterface
{
    /// <summary>
    /// A packet as the program's model and views read it.
    /// </summary>
    public interface IPacketDescriptor
    {
        uint ItsPacketCount { get; }
        /// <summary>
        /// A DateTime keeps time in 100 ns ticks, so any finer part of a capture timestamp is lost
        /// here.
        /// </summary>
        DateTime ItsTimeStamp { get; }
        double ItsAirTimeMs { get; }
        IMacAddress ItsClientMacAddress { get; }
        IMacAddress ItsBssidMacAddress { get; }
        IMacAddress ItsReceiverMacAddress { get; }
        IMacAddress ItsTransmitterMacAddress { get; }
        IMacAddress ItsSourceMacAddress { get; }
        IMacAddress ItsDestinationMacAddress { get; }
        int ItsRssi { get; }
        bool ItsRetryFlag { get; }
        uint ItsFrameType { get; }
        uint ItsFrameSubtype { get; }
        double ItsDataRate { get; }
        uint ItsChannel { get; }
        uint ItsByteCount { get; }
        byte ItsProblemFlags { get; }
        ushort ItsDuration { get; }
    }
}
