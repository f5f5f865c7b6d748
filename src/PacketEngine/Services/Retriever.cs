namespace PacketEngine.Services
{
    using System.Collections.Generic;
    using PacketEngine.Interfaces;

    /// <summary>
    /// Hands back what a collector imported into a database: the packets in capture order, each
    /// with the list indexes of its previous and next packet on the same channel (-1 where there is
    /// none), and the BSSIDs.
    /// </summary>
    public class Retriever : IRetriever
    {
        private readonly IDatabase itsDatabase;

        public Retriever(IDatabase database)
        {
            this.itsDatabase = database;
        }

        public List<OutPacket> GetAllPacketsIndexed()
        {
            List<OutPacket> packets = this.itsDatabase.SelectQuery<OutPacket>("SELECT * FROM Packets ORDER BY ItsId", new object[0]);
            var lastOnChannel = new Dictionary<int, int>();
            for (int i = 0; i < packets.Count; i++)
            {
                int channel = packets[i].ItsPlcpChannelNumber;
                packets[i].ItsNextOnChannelIndex = -1;
                if (lastOnChannel.TryGetValue(channel, out int previous))
                {
                    packets[i].ItsPrevOnChannelIndex = previous;
                    packets[previous].ItsNextOnChannelIndex = i;
                }
                else
                {
                    packets[i].ItsPrevOnChannelIndex = -1;
                }
                lastOnChannel[channel] = i;
            }
            return packets;
        }

        public List<Bssid> GetBssidCollection()
        {
            return this.itsDatabase.SelectQuery<Bssid>("SELECT * FROM Bssids", new object[0]);
        }

        public void Clear()
        {
            PacketLists.OutPackets?.Clear();
            PacketLists.Bssids?.Clear();
        }

        public void Dispose()
        {
            this.itsDatabase.Close();
        }
    }
}
