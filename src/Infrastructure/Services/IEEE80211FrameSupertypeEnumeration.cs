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
    }
}
