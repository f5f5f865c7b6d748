/*
 * Holds static lists of BSSIDs and output packets that any code in the assembly can reach, and
 * both stay null until something assigns them.
 */
using PacketEngine;
using PacketEngine.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal static class PacketLists
{
    internal static List<Bssid> Bssids;
    internal static List<OutPacket> OutPackets;
}
