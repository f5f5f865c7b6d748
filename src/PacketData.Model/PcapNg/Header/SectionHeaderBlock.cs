/*
 * Models a pcapng section header block as an immutable F# record. It holds the block type, block
 * length, magic number, major and minor version, a 64-bit section length and a block read marker.
 * Equality compares all seven fields. Ordering is lexicographic in declared order, starting from
 * the block type. Hashing folds the fields in reverse order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace PacketData.Model.PcapNg.Header
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SectionHeaderBlock : IEquatable<SectionHeaderBlock>, IStructuralEquatable, IComparable<SectionHeaderBlock>, IComparable, IStructuralComparable {
        /// <summary>
        /// The backing fields are hidden from the debugger so each value shows once, through its
        /// property. Equals and CompareFields read them directly on the other instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal BlockType blockType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint blockLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint magicNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort majorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ushort minorVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ulong sectionLength;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal uint blockReadMarker;

        /// <summary>
        /// The index records each value's place in the record. It matches the constructor order and
        /// the order CompareFields uses.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public BlockType BlockType => blockType;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public uint BlockLength => blockLength;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public uint MagicNumber => magicNumber;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public ushort MajorVersion => majorVersion;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public ushort MinorVersion => minorVersion;
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public ulong SectionLength => sectionLength;
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public uint BlockReadMarker => blockReadMarker;

        /// <summary>
        /// Copies the arguments without validation, so the block length, section length and marker
        /// are kept exactly as passed.
        /// </summary>
        public SectionHeaderBlock(BlockType blockType, uint blockLength, uint magicNumber, ushort majorVersion, ushort minorVersion, ulong sectionLength, uint blockReadMarker) {
            this.blockType = blockType;
            this.blockLength = blockLength;
            this.magicNumber = magicNumber;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.sectionLength = sectionLength;
            this.blockReadMarker = blockReadMarker;
        }

        /// <summary>
        /// Formats with F#'s "%+A", which prints every field with its name.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SectionHeaderBlock, string>>(new PrintfFormat<FSharpFunc<SectionHeaderBlock, string>, Unit, string, string, SectionHeaderBlock>("%+A")).Invoke(this);

        /// <summary>
        /// A null argument returns 1. Otherwise the fields are compared with the generic comparer.
        /// </summary>
        public int CompareTo(SectionHeaderBlock obj) {
            if (obj == null)
                return 1;
            return CompareFields(obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Casting an object of another type throws InvalidCastException. A null argument returns 1
        /// through the typed overload.
        /// </summary>
        public int CompareTo(object obj) => this.CompareTo((SectionHeaderBlock)obj);

        /// <summary>
        /// Applies the caller's comparer to each field comparison. A null argument gives 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            var other = (SectionHeaderBlock)obj;
            if (other == null)
                return 1;
            return CompareFields(other, comp);
        }

        /// <summary>
        /// The block type decides first, then the block length, and so on. Two blocks that differ
        /// only in blockReadMarker are ordered by that marker alone, while a difference in
        /// blockType overrides every later field.
        /// </summary>
        private int CompareFields(SectionHeaderBlock other, IComparer comp) {
            int result = LanguagePrimitives.GenericComparisonWithComparer(comp, blockType, other.blockType);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, blockLength, other.blockLength);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, magicNumber, other.magicNumber);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, majorVersion, other.majorVersion);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, minorVersion, other.minorVersion);
            if (result != 0)
                return result;
            result = LanguagePrimitives.GenericComparisonWithComparer(comp, sectionLength, other.sectionLength);
            if (result != 0)
                return result;
            return LanguagePrimitives.GenericComparisonWithComparer(comp, blockReadMarker, other.blockReadMarker);
        }

        /// <summary>
        /// Folds from blockReadMarker back to blockType. Each step is the constant plus the field
        /// plus the old hash shifted left 6 and right 2. For example, with blockReadMarker 1 the
        /// first step gives -1640531526. The 64-bit sectionLength and the ushort versions use the
        /// comparer-aware F# hash, while the uint fields and blockType are cast to int.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            int hash = 0;
            hash = -1640531527 + ((int)blockReadMarker + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ulong>(comp, sectionLength) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, minorVersion) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<ushort>(comp, majorVersion) + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)magicNumber + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)blockLength + ((hash << 6) + (hash >> 2)));
            hash = -1640531527 + ((int)blockType + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        /// <summary>
        /// Calls the structural overload with F#'s generic equality comparer, keeping the
        /// parameterless hash consistent with Equals.
        /// </summary>
        public sealed override int GetHashCode() => ((IStructuralEquatable)this).GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// The fields are compared with ==, so the comparer argument has no effect. A null argument
        /// or one of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            var other = obj as SectionHeaderBlock;
            if (other == null)
                return false;
            if (this.blockType == other.blockType && blockLength == other.blockLength && magicNumber == other.magicNumber && majorVersion == other.majorVersion && minorVersion == other.minorVersion && sectionLength == other.sectionLength)
                return blockReadMarker == other.blockReadMarker;
            return false;
        }

        /// <summary>
        /// Equal only when all seven fields match, the 64-bit section length included.
        /// </summary>
        public bool Equals(SectionHeaderBlock obj) {
            if (obj == null)
                return false;
            return blockType == obj.blockType && blockLength == obj.blockLength && magicNumber == obj.magicNumber && majorVersion == obj.majorVersion && minorVersion == obj.minorVersion && sectionLength == obj.sectionLength && blockReadMarker == obj.blockReadMarker;
        }

        /// <summary>
        /// Checks the type, then defers to the typed Equals. Null or another type returns false.
        /// </summary>
        public sealed override bool Equals(object obj) {
            var other = obj as SectionHeaderBlock;
            if (other == null)
                return false;
            return this.Equals(other);
        }
    }
}
