/*
 * Disposable retriever contract with a Clear operation and methods that return the indexed output
 * packets and the BSSID collection as lists.
 */
using System;
using System.Collections.Generic;

namespace PacketEngine.Interfaces
{
    public interface IRetriever : IDisposable
    {
        void Clear();

        List<OutPacket> GetAllPacketsIndexed();

        List<Bssid> GetBssidCollection();
    }
}
