using System;
using RalnoVan.WiFi.Interfaces;

namespace ParserLibInterface
{
    /// <summary>
    /// A packet as the program's model reads it.
    /// </summary>
    public interface IPacketDescriptor
    {
        DateTime ItsTimeStamp { get; }
        byte ItsProblemFlags { get; }
        IMacAddress ItsBssidMacAddress { get; }
    }
}
