/*
 * Declares a database contract with bulk inserts of BSSIDs and packets, a generic parameterized
 * select query, and Close.
 */
using System.Collections.Generic;

namespace PacketEngine.Interfaces
{
    public interface IDatabase
    {
        void Close();

        int InsertBssids(IEnumerable<Bssid> bssids);

        int InsertPackets(IEnumerable<Packet> packets);

        /// <summary>
        /// The new() constraint requires T to have a public parameterless constructor.
        /// </summary>
        List<T> SelectQuery<T>(string query, object[] parameters) where T: new();
    }
}
