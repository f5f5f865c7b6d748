/*
 * Immutable record of 28 values describing a received frame's physical layer: boolean flags, a
 * float data rate, and integer channel, signal-strength and HT/VHT fields. The constructor sets
 * every field, and getter-only properties expose them; the fields are internal, so code in the
 * same assembly can read them without the getters. Equality and the comparer-based CompareTo first
 * test shortPreamble here after their null checks, then delegate to PlcpInfoHelpers. The typed
 * CompareTo and hashing hand all field work to those helpers straight away. ToString uses F#
 * structured %+A printing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
namespace PacketData.Model
{
    /// <summary>
    /// The RecordType mapping and the per-property Field indexes let F# reflection and printing
    /// treat this class as a 28-field record; [Serializable] allows formatters to serialize the
    /// fields.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class PlcpInfo : IEquatable<PlcpInfo>, IStructuralEquatable, IComparable<PlcpInfo>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Hidden from the debugger so each value appears once, under its property; every backing
        /// field below carries the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool shortPreamble;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool wepInUse;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool fcsPresent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool fcsIsBad;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool shortGuardInterval;

        /// <summary>
        /// The only float among the fields; the constructor stores it without rounding or range
        /// checks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal float dataRateMbps;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int channelNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int channelFrequencyMhz;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool turbo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool cckEncoding;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ofdmEncoding;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool twoGhzChannel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool fiveGhzChannel;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool dynamicCckOfdmEncoding;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool htBonded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool htSecondaryAbove;

        /// <summary>
        /// Held as a signed int, so negative readings are stored as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int rssi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int htBandwidth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool htShortGi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool htGreenfield;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int htMcs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int htNss;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int vhtBandwidth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool vhtShortGi;

        /// <summary>
        /// Four separate int slots, mapped to record indexes 24 to 27, instead of one array.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int vhtMcsNss0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int vhtMcsNss1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int vhtMcsNss2;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int vhtMcsNss3;

        /// <summary>
        /// Field index 0 puts ShortPreamble first in F# reflection and %+A output. The indexes run
        /// from 0 to 27 and follow the constructor's parameter order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool ShortPreamble
        {
            get
            {
                return shortPreamble;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public bool WepInUse
        {
            get
            {
                return wepInUse;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool FcsPresent
        {
            get
            {
                return fcsPresent;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool FcsIsBad
        {
            get
            {
                return fcsIsBad;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool ShortGuardInterval
        {
            get
            {
                return shortGuardInterval;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public float DataRateMbps
        {
            get
            {
                return dataRateMbps;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public int ChannelNumber
        {
            get
            {
                return channelNumber;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public int ChannelFrequencyMhz
        {
            get
            {
                return channelFrequencyMhz;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public bool Turbo
        {
            get
            {
                return turbo;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 9)]
        public bool CckEncoding
        {
            get
            {
                return cckEncoding;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 10)]
        public bool OfdmEncoding
        {
            get
            {
                return ofdmEncoding;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 11)]
        public bool TwoGhzChannel
        {
            get
            {
                return twoGhzChannel;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 12)]
        public bool FiveGhzChannel
        {
            get
            {
                return fiveGhzChannel;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 13)]
        public bool DynamicCckOfdmEncoding
        {
            get
            {
                return dynamicCckOfdmEncoding;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 14)]
        public bool HtBonded
        {
            get
            {
                return htBonded;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 15)]
        public bool HtSecondaryAbove
        {
            get
            {
                return htSecondaryAbove;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 16)]
        public int Rssi
        {
            get
            {
                return rssi;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 17)]
        public int HtBandwidth
        {
            get
            {
                return htBandwidth;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 18)]
        public bool HtShortGi
        {
            get
            {
                return htShortGi;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 19)]
        public bool HtGreenfield
        {
            get
            {
                return htGreenfield;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 20)]
        public int HtMcs
        {
            get
            {
                return htMcs;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 21)]
        public int HtNss
        {
            get
            {
                return htNss;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 22)]
        public int VhtBandwidth
        {
            get
            {
                return vhtBandwidth;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 23)]
        public bool VhtShortGi
        {
            get
            {
                return vhtShortGi;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 24)]
        public int VhtMcsNss0
        {
            get
            {
                return vhtMcsNss0;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 25)]
        public int VhtMcsNss1
        {
            get
            {
                return vhtMcsNss1;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 26)]
        public int VhtMcsNss2
        {
            get
            {
                return vhtMcsNss2;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 27)]
        public int VhtMcsNss3
        {
            get
            {
                return vhtMcsNss3;
            }
        }

        /// <summary>
        /// Takes all 28 values by position and stores them unchecked. Many neighbouring parameters
        /// share the type bool, so a swapped pair still compiles. Callers must therefore keep the
        /// order given by the Field index attributes.
        /// </summary>
        public PlcpInfo(bool shortPreamble, bool wepInUse, bool fcsPresent, bool fcsIsBad, bool shortGuardInterval, float dataRateMbps, int channelNumber, int channelFrequencyMhz, bool turbo, bool cckEncoding, bool ofdmEncoding, bool twoGhzChannel, bool fiveGhzChannel, bool dynamicCckOfdmEncoding, bool htBonded, bool htSecondaryAbove, int rssi, int htBandwidth, bool htShortGi, bool htGreenfield, int htMcs, int htNss, int vhtBandwidth, bool vhtShortGi, int vhtMcsNss0, int vhtMcsNss1, int vhtMcsNss2, int vhtMcsNss3)
        {
            this.shortPreamble = shortPreamble;
            this.wepInUse = wepInUse;
            this.fcsPresent = fcsPresent;
            this.fcsIsBad = fcsIsBad;
            this.shortGuardInterval = shortGuardInterval;
            this.dataRateMbps = dataRateMbps;
            this.channelNumber = channelNumber;
            this.channelFrequencyMhz = channelFrequencyMhz;
            this.turbo = turbo;
            this.cckEncoding = cckEncoding;
            this.ofdmEncoding = ofdmEncoding;
            this.twoGhzChannel = twoGhzChannel;
            this.fiveGhzChannel = fiveGhzChannel;
            this.dynamicCckOfdmEncoding = dynamicCckOfdmEncoding;
            this.htBonded = htBonded;
            this.htSecondaryAbove = htSecondaryAbove;
            this.rssi = rssi;
            this.htBandwidth = htBandwidth;
            this.htShortGi = htShortGi;
            this.htGreenfield = htGreenfield;
            this.htMcs = htMcs;
            this.htNss = htNss;
            this.vhtBandwidth = vhtBandwidth;
            this.vhtShortGi = vhtShortGi;
            this.vhtMcsNss0 = vhtMcsNss0;
            this.vhtMcsNss1 = vhtMcsNss1;
            this.vhtMcsNss2 = vhtMcsNss2;
            this.vhtMcsNss3 = vhtMcsNss3;
        }

        public override string ToString()
        {
            // Builds an F# printf formatter for "%+A" and applies it to this record, listing each
            // named field with its value.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PlcpInfo, string>>(new PrintfFormat<FSharpFunc<PlcpInfo, string>, Unit, string, string, PlcpInfo>("%+A")).Invoke(this);
        }

        /// <summary>
        /// A null argument gives 1. Otherwise the whole ordering comes from
        /// PlcpInfoHelpers.CompareFields, since no field is compared here first, unlike the
        /// comparer overload below.
        /// </summary>
        public int CompareTo(PlcpInfo obj)
        {
            // Null rules seen from the receiver's side: two nulls compare as 0, and null sorts
            // before any record.
            if (this == null)
            {
                if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            if (obj == null)
            {
                return 1;
            }
            return PlcpInfoHelpers.CompareFields(this, obj, null);
        }

        public int CompareTo(object obj)
        {
            // The direct cast throws InvalidCastException for an argument of another type; a null
            // argument casts to null and yields 1.
            return CompareTo((PlcpInfo)obj);
        }

        /// <summary>
        /// Compares shortPreamble by hand as 0 or 1, so false sorts before true. If this is false
        /// and other is true, -1 returns at once. Otherwise the partial result goes, with comp, to
        /// PlcpInfoHelpers.CompareFieldsWith, whose return value is the final answer. That partial
        /// result is 0 for a tie, or 1 when this is true and other is false.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            PlcpInfo other = (PlcpInfo)obj;
            if (this == null)
            {
                if (other != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            if (other == null)
            {
                return 1;
            }
            bool thisShortPreamble = shortPreamble;
            bool otherShortPreamble = other.shortPreamble;
            int result;
            if ((thisShortPreamble ? 1 : 0) < (otherShortPreamble ? 1 : 0))
            {
                result = -1;
            }
            else
            {
                result = ((thisShortPreamble ? 1 : 0) > (otherShortPreamble ? 1 : 0) ? 1 : 0);
            }
            // Only a negative result returns here; a result of 1 is still passed to the helper as
            // an argument rather than returned directly.
            if (result < 0)
            {
                return result;
            }
            else
            {
                return PlcpInfoHelpers.CompareFieldsWith(comp, this, other, result, null);
            }
        }

        /// <summary>
        /// A null receiver hashes to 0. Otherwise comp is forwarded to PlcpInfoHelpers.HashFields,
        /// which produces the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            return PlcpInfoHelpers.HashFields(comp, this, null);
        }

        /// <summary>
        /// Passes F#'s generic equality comparer, so default hashing follows the same helper path
        /// as structural hashing with that comparer.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Records that differ in shortPreamble are rejected here without calling the helper. When
        /// that field matches, the result comes from PlcpInfoHelpers.EqualsFieldsWith, with comp
        /// forwarded. A null obj or an object of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            PlcpInfo other = obj as PlcpInfo;
            if (other == null)
            {
                return false;
            }
            else
            {
                if (shortPreamble == other.shortPreamble)
                {
                    return PlcpInfoHelpers.EqualsFieldsWith(comp, this, other, null);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same shape as the comparer overload but calls PlcpInfoHelpers.EqualsFields, which takes
        /// no comparer; a null argument returns false.
        /// </summary>
        public bool Equals(PlcpInfo obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (shortPreamble == obj.shortPreamble)
                    {
                        return PlcpInfoHelpers.EqualsFields(this, obj, null);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return obj == null;
        }

        /// <summary>
        /// The as-cast turns null or an object of another type into false before the typed Equals
        /// runs.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            PlcpInfo other = obj as PlcpInfo;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }
    }
}
