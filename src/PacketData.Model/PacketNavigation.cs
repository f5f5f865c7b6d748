/*
 * Immutable record of five values describing one captured packet: total record length, original
 * and captured packet lengths, a parser offset, and a flag marking the packet as not parseable.
 * The constructor fixes the values and getter-only properties expose them, while the backing
 * fields stay internal so code in the same assembly can read them without the getters. Equality
 * checks all five fields in declaration order, and hashing mixes them in reverse order. Ordering
 * sorts first by total record length and hands ties to PacketNavigationHelpers. ToString renders
 * the record through F# structured printing.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
namespace PacketData.Model
{
    /// <summary>
    /// The RecordType mapping and the per-property Field indexes let F# reflection and printing
    /// treat this class as a record, and [Serializable] allows formatters to serialize its five
    /// fields.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class PacketNavigation : IEquatable<PacketNavigation>, IStructuralEquatable, IComparable<PacketNavigation>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Hidden from the debugger so each value appears once, under its property; the same
        /// applies to the other four fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int totalRecordLength;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int originalPacketLength;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int capturedPacketLength;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal int parserOffset;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool unParseable;

        /// <summary>
        /// Field index 0 places this value first in F# reflection and %+A output, so the indexes
        /// must keep matching the constructor's parameter order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int TotalRecordLength
        {
            get
            {
                return totalRecordLength;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int OriginalPacketLength
        {
            get
            {
                return originalPacketLength;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public int CapturedPacketLength
        {
            get
            {
                return capturedPacketLength;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public int ParserOffset
        {
            get
            {
                return parserOffset;
            }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public bool UnParseable
        {
            get
            {
                return unParseable;
            }
        }

        /// <summary>
        /// Stores the arguments exactly as given, with no validation, so negative lengths or a
        /// captured length above the original one are kept; no member of this class writes the
        /// fields afterward.
        /// </summary>
        public PacketNavigation(int totalRecordLength, int originalPacketLength, int capturedPacketLength, int parserOffset, bool unParseable)
        {
            this.totalRecordLength = totalRecordLength;
            this.originalPacketLength = originalPacketLength;
            this.capturedPacketLength = capturedPacketLength;
            this.parserOffset = parserOffset;
            this.unParseable = unParseable;
        }

        public override string ToString()
        {
            // Builds an F# printf formatter for "%+A" and applies it to this record, producing
            // structured text that names each field with its value.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<PacketNavigation, string>>(new PrintfFormat<FSharpFunc<PacketNavigation, string>, Unit, string, string, PacketNavigation>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Sorts by totalRecordLength first. For example, 1500 against 60 returns 1 right away, and
        /// only equal lengths reach PacketNavigationHelpers.CompareFields. A null argument sorts
        /// before this record, giving 1.
        /// </summary>
        public int CompareTo(PacketNavigation obj)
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
            if (obj != null)
            {
                int result;
                int thisLength = totalRecordLength;
                int otherLength = obj.totalRecordLength;
                // The three-way result is built with < and > rather than by subtracting, so
                // lengths near the int limits cannot overflow into a wrong sign.
                if (thisLength < otherLength)
                {
                    result = -1;
                }
                else
                {
                    result = thisLength > otherLength ? 1 : 0;
                }
                if (result < 0)
                {
                    return result;
                }
                else
                {
                    if (result > 0)
                    {
                        return result;
                    }
                    else
                    {
                        return PacketNavigationHelpers.CompareFields(this, obj, null);
                    }
                }
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// The direct cast throws InvalidCastException for an argument of another type, while a
        /// null argument casts to null and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((PacketNavigation)obj);
        }

        /// <summary>
        /// Uses the same ordering as CompareTo(PacketNavigation). The comparer argument is not
        /// passed on, and ties go to PacketNavigationHelpers.CompareFieldsWith.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            PacketNavigation other = (PacketNavigation)obj;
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
            if (other != null)
            {
                int result;
                int thisLength = totalRecordLength;
                int otherLength = other.totalRecordLength;
                if (thisLength < otherLength)
                {
                    result = -1;
                }
                else
                {
                    result = thisLength > otherLength ? 1 : 0;
                }
                if (result < 0)
                {
                    return result;
                }
                else
                {
                    if (result > 0)
                    {
                        return result;
                    }
                    else
                    {
                        return PacketNavigationHelpers.CompareFieldsWith(this, other, null);
                    }
                }
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// comp is not consulted; the fields are mixed directly, with the bool counted as 1 or 0.
        /// Starting from 0, each step computes -1640531527 + field + (hash &lt;&lt; 6) + (hash
        /// &gt;&gt; 2). For example, unParseable false makes the first step give -1640531527, and
        /// that value then feeds the parserOffset step. Records equal under Equals get equal
        /// hashes.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int hash = 0;
                hash = -1640531527 + ((unParseable ? 1 : 0) + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (parserOffset + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (capturedPacketLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (originalPacketLength + ((hash << 6) + (hash >> 2)));
                hash = -1640531527 + (totalRecordLength + ((hash << 6) + (hash >> 2)));
                return hash;
            }
            return 0;
        }

        /// <summary>
        /// Because the overload above ignores its comparer, this returns the same value as
        /// GetHashCode(comp) for any comp.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Compares fields in declaration order and returns false at the first mismatch; comp is
        /// not used. A null obj or an object of another type gives false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            PacketNavigation other = obj as PacketNavigation;
            if (other == null)
            {
                return false;
            }
            if (totalRecordLength != other.totalRecordLength)
            {
                return false;
            }
            if (originalPacketLength != other.originalPacketLength)
            {
                return false;
            }
            if (capturedPacketLength != other.capturedPacketLength)
            {
                return false;
            }
            if (parserOffset != other.parserOffset)
            {
                return false;
            }
            return unParseable == other.unParseable;
        }

        /// <summary>
        /// Runs the same field-by-field test as Equals(object, comp) on a typed argument, so no
        /// cast is needed; a null argument returns false.
        /// </summary>
        public bool Equals(PacketNavigation obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int thisLength = totalRecordLength;
                    int otherLength = obj.totalRecordLength;
                    if (thisLength == otherLength)
                    {
                        if (originalPacketLength == obj.originalPacketLength)
                        {
                            if (capturedPacketLength == obj.capturedPacketLength)
                            {
                                if (parserOffset == obj.parserOffset)
                                {
                                    return unParseable == obj.unParseable;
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
            PacketNavigation other = obj as PacketNavigation;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }
    }
}
