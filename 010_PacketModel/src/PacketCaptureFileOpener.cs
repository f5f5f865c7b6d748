namespace PacketModel
{
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using PacketData.Model;
    using PacketData.Postprocessor;
    using ParserLibInterface;
    using Infrastructure;
    using Infrastructure.Events;
    using Infrastructure.Interfaces;
    using Packet = ParserLibInterface.IPacketDescriptor;

    [Export(typeof(IPacketCaptureFileOpener))]
    public partial class PacketCaptureFileOpener : IPacketCaptureFileOpener
    {
        /// <summary>
        /// Parser that the opener hands capture files to; assigned once and never replaced.
        /// </summary>
        private readonly PacketParser _packetParser;
    }
}
