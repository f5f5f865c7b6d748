namespace PacketEngine.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using PacketEngine.Interfaces;

    /// <summary>
    /// The in-memory database: rows are kept in PacketLists. It has no query engine, so a query
    /// returns every row it holds of the type asked for.
    /// </summary>
    public class NoDatabase : IDatabase
    {
        public NoDatabase()
        {
            PacketLists.OutPackets = PacketLists.OutPackets ?? new List<OutPacket>();
            PacketLists.Bssids = PacketLists.Bssids ?? new List<Bssid>();
        }

        public void Close()
        {
        }

        public int InsertBssids(IEnumerable<Bssid> bssids)
        {
            int before = PacketLists.Bssids.Count;
            PacketLists.Bssids.AddRange(bssids);
            return PacketLists.Bssids.Count - before;
        }

        /// <summary>
        /// Keeps the packets as OutPackets, which carry the on-channel neighbour indexes.
        /// </summary>
        public int InsertPackets(IEnumerable<Packet> packets)
        {
            int before = PacketLists.OutPackets.Count;
            PacketLists.OutPackets.AddRange(packets.OfType<OutPacket>());
            return PacketLists.OutPackets.Count - before;
        }

        public List<T> SelectQuery<T>(string query, object[] parameters) where T : new()
        {
            return PacketLists.OutPackets.OfType<T>().Concat(PacketLists.Bssids.OfType<T>()).ToList();
        }
    }
}
