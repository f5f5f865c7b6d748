/*
 * Opens a capture file through IPacketCaptureFileOpener by handing the path to the shared
 * PacketParser. The returned task is the parser's own, so callers see its completion and any
 * exception it throws.
 */
namespace PacketModel
{
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using PacketData.Model;
    using PacketData.Postprocessor;
    using ParserLibInterface;
    using Infrastructure;
    using Infrastructure.Interfaces;
    using Packet = ParserLibInterface.IPacketDescriptor;

    [Export(typeof(IPacketCaptureFileOpener))]
    public partial class PacketCaptureFileOpener : IPacketCaptureFileOpener
    {
        private readonly PacketParser _packetParser;

        [ImportingConstructor]
        public PacketCaptureFileOpener(PacketParser packetParser)
        {
            _packetParser = packetParser;
        }

        public System.Threading.Tasks.Task OpenCaptureFileAsync(string filePath)
        {
            // While another load is running, ParseFileAsync returns at once, so this task can
            // finish without loading this file.
            return _packetParser.ParseFileAsync(filePath);
        }
    }
}
