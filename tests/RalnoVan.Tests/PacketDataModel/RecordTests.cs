/*
 * Checks that the model's F# record types (packet navigation, PLCP info, pcap and pcapng headers)
 * have structural equality and hashing. It also checks that they order by their first differing
 * field. Finally, it checks how a NaN rate behaves under the record's own equality and under F#'s
 * two generic equality comparers.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;
using PacketData.Model;
using PacketData.Model.Pcap.Header;
using PacketData.Model.PcapNg.Header;
using Xunit;

namespace RalnoVan.Tests.PacketDataModel
{
    public class RecordTests
    {
        /// <summary>
        /// Only the first field, the rate, the channel and the last field vary; every other field
        /// is fixed, so two calls with the same arguments build equal records.
        /// </summary>
        private static PlcpInfo Plcp(float rate = 54f, int channel = 6, int vhtMcsNss3 = 0, bool shortPreamble = false)
        {
            return new PlcpInfo(shortPreamble, false, true, false, false, rate, channel, 2437, false, false, true, true, false,
                false, false, false, -40, 20, false, false, 0, 0, 0, false, 0, 0, 0, vhtMcsNss3);
        }

        /// <summary>
        /// low and lowCopy must be equal by Equals, hash code, the generic comparer and CompareTo.
        /// high must sort after low in both directions, both by CompareTo and by the generic
        /// comparer.
        /// </summary>
        private static void AssertOrdered<T>(T low, T lowCopy, T high) where T : IComparable<T>, IStructuralEquatable, IStructuralComparable
        {
            Assert.Equal(low, lowCopy);
            Assert.Equal(low.GetHashCode(), lowCopy.GetHashCode());
            Assert.True(low.Equals(lowCopy, LanguagePrimitives.GenericEqualityComparer));
            Assert.Equal(0, low.CompareTo(lowCopy));
            Assert.NotEqual(low, high);
            Assert.True(low.CompareTo(high) < 0);
            Assert.True(high.CompareTo(low) > 0);
            Assert.True(low.CompareTo(high, LanguagePrimitives.GenericComparer) < 0);
            Assert.False(low.Equals(high, LanguagePrimitives.GenericEqualityComparer));
        }

        [Fact]
        public void RecordsCompareEqualHashAlikeAndOrderByTheirFirstDifferingField()
        {
            // Only the last field differs, and false sorts before true.
            AssertOrdered(new PacketNavigation(100, 90, 80, 24, false), new PacketNavigation(100, 90, 80, 24, false), new PacketNavigation(100, 90, 80, 24, true));
            // The first field decides even when a later one points the other way.
            AssertOrdered(new PacketNavigation(64, 90, 80, 24, true), new PacketNavigation(64, 90, 80, 24, true), new PacketNavigation(128, 10, 10, 0, false));
            AssertOrdered(Plcp(), Plcp(), Plcp(vhtMcsNss3: 1));
            // The first field, short preamble, decides: false < true, although the rate (54 over
            // 1) and last field (9 over 0) point the other way.
            AssertOrdered(Plcp(channel: 11, vhtMcsNss3: 9), Plcp(channel: 11, vhtMcsNss3: 9), Plcp(rate: 1f, channel: 11, shortPreamble: true));
            // Only the last field, the link type, differs: 105 < 127.
            AssertOrdered(new GlobalHeader(0xa1b2c3d4, 2, 4, 0, 0, 65535, 105), new GlobalHeader(0xa1b2c3d4, 2, 4, 0, 0, 65535, 105), new GlobalHeader(0xa1b2c3d4, 2, 4, 0, 0, 65535, 127));
            // The second field decides, 2 < 3, despite 3, 4 against 0, 0 later.
            AssertOrdered(new PacketHeader(1, 2, 3, 4), new PacketHeader(1, 2, 3, 4), new PacketHeader(1, 3, 0, 0));
            // The values are compared unsigned, so ulong.MaxValue - 1 sorts just below
            // ulong.MaxValue.
            AssertOrdered(new SectionHeaderBlock(BlockType.SectionHeader, 28, 0x1A2B3C4D, 1, 0, ulong.MaxValue - 1, 24),
                new SectionHeaderBlock(BlockType.SectionHeader, 28, 0x1A2B3C4D, 1, 0, ulong.MaxValue - 1, 24),
                new SectionHeaderBlock(BlockType.SectionHeader, 28, 0x1A2B3C4D, 1, 0, ulong.MaxValue, 24));
        }

        [Fact]
        public void PlcpEqualityCountsANaNRateEqualToItselfButAComparerDecidesForItself()
        {
            // The record's Equals(object), used by Assert.Equal, counts NaN equal to NaN.
            Assert.Equal(Plcp(float.NaN), Plcp(float.NaN));
            // The PER comparer treats NaN as unequal to everything, itself included.
            Assert.False(Plcp(float.NaN).Equals(Plcp(float.NaN), LanguagePrimitives.GenericEqualityComparer));
            Assert.True(Plcp(float.NaN).Equals(Plcp(float.NaN), LanguagePrimitives.GenericEqualityERComparer));
        }
    }
}
