using System;

namespace Infrastructure.Services
{
    /// <summary>
    /// An 802.11 frame kind as one value: type * 4 | 1 &lt;&lt; (subtype + 4), the encoding of the
    /// post-processing step's frame supertype.
    /// </summary>
    [Flags]
    public enum IEEE80211FrameSupertypeEnumeration : uint
    {
        AssociationRequest = 0 * 4 | 1u << (0 + 4),
        AssociationResponse = 0 * 4 | 1u << (1 + 4),
        ProbeRequest = 0 * 4 | 1u << (4 + 4),
        ProbeResponse = 0 * 4 | 1u << (5 + 4),
        Beacon = 0 * 4 | 1u << (8 + 4),
        Disassociation = 0 * 4 | 1u << (10 + 4),
        Authentication = 0 * 4 | 1u << (11 + 4),
        Deauthentication = 0 * 4 | 1u << (12 + 4),
        Action = 0 * 4 | 1u << (13 + 4),
        BlockAck = 1 * 4 | 1u << (9 + 4),
        PsPoll = 1 * 4 | 1u << (10 + 4),
        Rts = 1 * 4 | 1u << (11 + 4),
        Cts = 1 * 4 | 1u << (12 + 4),
        Ack = 1 * 4 | 1u << (13 + 4),
        Data = 2 * 4 | 1u << (0 + 4),
        Null = 2 * 4 | 1u << (4 + 4),
        QosData = 2 * 4 | 1u << (8 + 4),
        QosNull = 2 * 4 | 1u << (12 + 4)
    }
}
