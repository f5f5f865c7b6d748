/*
 * Declares the store that holds the full packet collection, working collections and the selected
 * packet, plus lookup tables keyed by a ulong MAC value; InitializeManaged fills it with a parsed
 * packet list and a BSSID-to-SSID table.
 */
namespace PacketModel.Interfaces
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ParserLibInterface;

    /// <summary>
    /// Stores and gives access to packet collections and cached info
    /// </summary>
    public interface IPacketCollectionContainer
    {
        uint ItsBadPacketCount { get; }
        PacketCollection ItsWorkingPacketCollection { get; }
        Dictionary<ulong, string> ItsBssidToSsidDictionary { get; }
        List<ulong> ItsDeAuthSpooferList { get; }
        PacketCollection ItsFullPacketCollection { get; }
        Dictionary<ulong, string> ItsMacToVendorDictionary { get; }
        PacketCollection ItsWorkingPacketCollectionAtCurrentDepth { get; }
        IPacketDescriptor ItsSelectedPacket { get; set; }

        void CancelPendingTask();
        void ReplaceWorkingPacketCollectionAtCurrentDepth(IList<IPacketDescriptor> newPackets);
        Task ReplaceWorkingPacketCollection(IList<IPacketDescriptor> newPackets);
        /// <summary>
        /// PacketParser calls this after each successful load; an SSID value in the table can be
        /// null when an access point listed no SSID.
        /// </summary>
        void InitializeManaged(IList<IPacketDescriptor> packetDescriptors, Dictionary<ulong, string> bssids);
    }
}
