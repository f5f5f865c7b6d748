/*
 * Holds the four values of a pcap per-packet record header: timestamp seconds, timestamp
 * microseconds, included length and original length. It is an immutable F# record with structural
 * equality, hashing and ordering. Ordering compares the seconds first, then the microseconds, then
 * the two lengths. As a result, headers sort by timestamp whenever their timestamps differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace PacketData.Model.Pcap.Header {
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class PacketHeader : IEquatable<PacketHeader>, IStructuralEquatable, IComparable<PacketHeader>, IComparable, IStructuralComparable {
        /// <summary>
        /// Hidden from the debugger so each value appears only once, through its read-only
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint timestampSeconds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint timestampMicroSeconds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint includedLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint originalLength;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public uint TimestampSeconds => timestampSeconds;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public uint TimestampMicroSeconds => timestampMicroSeconds;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public uint IncludedLength => includedLength;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public uint OriginalLength => originalLength;

        /// <summary>
        /// Stores the values without checks. For example, an included length larger than the
        /// original length is accepted as given.
        /// </summary>
        public PacketHeader(uint timestampSeconds, uint timestampMicroSeconds, uint includedLength, uint originalLength) {
            this.timestampSeconds = timestampSeconds;
            this.timestampMicroSeconds = timestampMicroSeconds;
            this.includedLength = includedLength;
            this.originalLength = originalLength;
        }

        /// <summary>
        /// Prints the record with F#'s "%+A" format, listing each field by name.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PacketHeader, string>>(new PrintfFormat<FSharpFunc<PacketHeader, string>, Unit, string, string, PacketHeader>("%+A")).Invoke(this);

        /// <summary>
        /// A null argument returns 1, so null sorts first.
        /// </summary>
        public int CompareTo(PacketHeader obj) {
            if (obj == null)
                return 1;
            return CompareFields(obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// An argument of another type throws InvalidCastException from the cast.
        /// </summary>
        public int CompareTo(object obj) => this.CompareTo((PacketHeader)obj);

        /// <summary>
        /// Uses the caller's comparer for each field. A null argument still returns 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            var other = (PacketHeader)obj;
            if (other == null)
                return 1;
            return CompareFields(other, comp);
        }

        /// <summary>
        /// Compares the fields lexicographically. Headers at second 10 with microseconds 5 and 7
        /// order by the microseconds, and the lengths are never consulted.
        /// </summary>
        private int CompareFields(PacketHeader other, IComparer comp) {
            int result = LanguagePrimitives.GenericComparisonWithComparer(comp, timestampSeconds, other.timestampSeconds);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, timestampMicroSeconds, other.timestampMicroSeconds);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, includedLength, other.includedLength);
            if (result != 0)
                return result;
            return LanguagePrimitives.GenericComparisonWithComparer(comp, originalLength, other.originalLength);
        }

        /// <summary>
        /// Mixes the fields from last to first with shifts and a fixed additive constant. Example:
        /// with originalLength 60, the first step gives -1640531527 + 60 = -1640531467, and that
        /// value is shifted into the next step with includedLength. All four fields are uint and
        /// are cast straight to int.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            int hash = 0;
            hash = -1640531527 + ((int)originalLength + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)includedLength + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)timestampMicroSeconds + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)timestampSeconds + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        /// <summary>
        /// Uses F#'s generic equality comparer so the parameterless hash matches Equals.
        /// </summary>
        public sealed override int GetHashCode() => ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// The fields are tested with ==, so the comparer argument is not used. A null argument or
        /// one of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            var other = obj as PacketHeader;
            if (other == null)
                return false;
            if (timestampSeconds == other.timestampSeconds && timestampMicroSeconds == other.timestampMicroSeconds && includedLength == other.includedLength)
                return originalLength == other.originalLength;
            return false;
        }

        /// <summary>
        /// True only when all four fields match.
        /// </summary>
        public bool Equals(PacketHeader obj) {
            if (obj == null)
                return false;
            return timestampSeconds == obj.timestampSeconds && timestampMicroSeconds == obj.timestampMicroSeconds && includedLength == obj.includedLength && originalLength == obj.originalLength;
        }

        /// <summary>
        /// A type check followed by the typed Equals.
        /// </summary>
        public sealed override bool Equals(object obj) {
            var other = obj as PacketHeader;
            if (other == null)
                return false;
            return this.Equals(other);
        }
    }
}
