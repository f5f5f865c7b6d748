/*
 * Orders two PacketNavigation values by boxing their five fields in declaration order and
 * comparing them pair by pair with F#'s generic comparison. CompareFields and CompareFieldsWith
 * give the same result.
 */
using System.Collections;
using Microsoft.FSharp.Core;

namespace PacketData.Model
{
    /// <summary>
    /// Field-by-field comparison for PacketNavigation, in declaration order: the first difference
    /// decides. The trailing argument is F#'s unit and is ignored.
    /// </summary>
    internal static class PacketNavigationHelpers
    {
        private static object[] Fields(PacketNavigation p)
        {
            // This order sets the priority. For example, record lengths 100 and 120 give a
            // negative result whatever the later fields hold, and unParseable decides only when
            // all four numbers are equal.
            return new object[] { p.totalRecordLength, p.originalPacketLength, p.capturedPacketLength, p.parserOffset, p.unParseable };
        }

        internal static int CompareFields(PacketNavigation first, PacketNavigation second, object unit)
        {
            return CompareFieldsWith(first, second, unit);
        }

        internal static int CompareFieldsWith(PacketNavigation first, PacketNavigation second, object unit)
        {
            object[] a = Fields(first), b = Fields(second);
            // Fields always yields five entries, so both arrays have the same length.
            for (int i = 0; i < a.Length; i++)
            {
                int result = LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, a[i], b[i]);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }
}
