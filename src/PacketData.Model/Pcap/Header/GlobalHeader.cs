/*
 * Holds the seven values of a pcap global header as an immutable record: a magic number, major and
 * minor version, zone correction, sig figs, snap length and data link type. The F# core library
 * supplies the printing, ordering and hashing helpers. Equality and hashing cover all seven
 * fields. Ordering compares the fields one at a time in declared order, and the first difference
 * decides the result. Both ordering entry points share CompareFields, and only the comparer passed
 * to it differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace PacketData.Model.Pcap.Header {
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class GlobalHeader : IEquatable<GlobalHeader>, IStructuralEquatable, IComparable<GlobalHeader>, IComparable, IStructuralComparable {
        /// <summary>
        /// The backing fields are hidden from the debugger so each value shows once, through its
        /// property. Equals and CompareFields read them directly on the other instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint magicNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort majorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort minorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint zoneCorrection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint sigFigs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint snapLen;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint dataLinkType;

        /// <summary>
        /// The index gives each value's position in the record. It matches the constructor's
        /// parameter order and the order CompareFields walks.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public uint MagicNumber => magicNumber;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public ushort MajorVersion => majorVersion;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public ushort MinorVersion => minorVersion;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public uint ZoneCorrection => zoneCorrection;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public uint SigFigs => sigFigs;
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public uint SnapLen => snapLen;
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public uint DataLinkType => dataLinkType;

        /// <summary>
        /// Stores the arguments as given, with no checks, so any value is accepted, including a
        /// zero snap length.
        /// </summary>
        public GlobalHeader(uint magicNumber, ushort majorVersion, ushort minorVersion, uint zoneCorrection, uint sigFigs, uint snapLen, uint dataLinkType) {
            this.magicNumber = magicNumber;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.zoneCorrection = zoneCorrection;
            this.sigFigs = sigFigs;
            this.snapLen = snapLen;
            this.dataLinkType = dataLinkType;
        }

        /// <summary>
        /// Formats the record with F#'s "%+A" pattern, which prints every field by name rather than
        /// the type name alone.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<GlobalHeader, string>>(new PrintfFormat<FSharpFunc<GlobalHeader, string>, Unit, string, string, GlobalHeader>("%+A")).Invoke(this);

        /// <summary>
        /// A null argument returns 1, so null sorts before any instance. Otherwise the generic
        /// comparer orders the fields.
        /// </summary>
        public int CompareTo(GlobalHeader obj) {
            if (obj == null)
                return 1;
            return CompareFields(obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object of another type. A null argument
        /// casts to null and so returns 1.
        /// </summary>
        public int CompareTo(object obj) => this.CompareTo((GlobalHeader)obj);

        /// <summary>
        /// Same null rule as the typed overload, but the caller's comparer is handed down to every
        /// field comparison.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            var other = (GlobalHeader)obj;
            if (other == null)
                return 1;
            return CompareFields(other, comp);
        }

        /// <summary>
        /// The fields are compared lexicographically in declared order. For example, magic numbers
        /// that are equal, with major versions 2 and 3, give a negative result whatever the later
        /// fields hold.
        /// </summary>
        private int CompareFields(GlobalHeader other, IComparer comp) {
            int result = LanguagePrimitives.GenericComparisonWithComparer(comp, magicNumber, other.magicNumber);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, majorVersion, other.majorVersion);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, minorVersion, other.minorVersion);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, zoneCorrection, other.zoneCorrection);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, sigFigs, other.sigFigs);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, snapLen, other.snapLen);
            if (result != 0)
                return result;
            return LanguagePrimitives.GenericComparisonWithComparer(comp, dataLinkType, other.dataLinkType);
        }

        /// <summary>
        /// Folds the fields in reverse declared order, starting with dataLinkType and ending with
        /// magicNumber. Each step adds the field, the old hash shifted left 6 and the old hash
        /// shifted right 2, plus a fixed constant. Example: with hash 0 and dataLinkType 1, the
        /// first step gives -1640531527 + 1 = -1640531526. The uint fields are cast to int, while
        /// the ushort versions go through the comparer-aware F# hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            int hash = 0;
            hash = -1640531527 + ((int)dataLinkType + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)snapLen + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)sigFigs + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)zoneCorrection + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, minorVersion) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, majorVersion) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)magicNumber + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        /// <summary>
        /// Routes through the structural overload with F#'s generic equality comparer, so the
        /// parameterless hash agrees with the typed Equals.
        /// </summary>
        public sealed override int GetHashCode() => ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Returns false for null or any other type. Each field is then checked with ==, so the
        /// comparer argument does not affect the result.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            var other = obj as GlobalHeader;
            if (other == null)
                return false;
            if (magicNumber == other.magicNumber && majorVersion == other.majorVersion && minorVersion == other.minorVersion && zoneCorrection == other.zoneCorrection && sigFigs == other.sigFigs && snapLen == other.snapLen)
                return dataLinkType == other.dataLinkType;
            return false;
        }

        /// <summary>
        /// Two headers are equal only when all seven fields match. A null argument gives false.
        /// </summary>
        public bool Equals(GlobalHeader obj) {
            if (obj == null)
                return false;
            return magicNumber == obj.magicNumber && majorVersion == obj.majorVersion && minorVersion == obj.minorVersion && zoneCorrection == obj.zoneCorrection && sigFigs == obj.sigFigs && snapLen == obj.snapLen && dataLinkType == obj.dataLinkType;
        }

        /// <summary>
        /// Defers to the typed Equals after a type check, so objects of another type, and null, are
        /// never equal.
        /// </summary>
        public sealed override bool Equals(object obj) {
            var other = obj as GlobalHeader;
            if (other == null)
                return false;
            return this.Equals(other);
        }
    }
}
