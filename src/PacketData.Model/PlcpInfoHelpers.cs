using System.Collections;
using Microsoft.FSharp.Core;

namespace PacketData.Model
{
    /// <summary>
    /// Field-by-field comparison, equality and hashing for PlcpInfo, in declaration order: the
    /// first difference decides. The trailing argument is F#'s unit and is ignored.
    /// </summary>
    internal static class PlcpInfoHelpers
    {
        private static object[] Fields(PlcpInfo p)
        {
            return new object[]
            {
                p.shortPreamble, p.wepInUse, p.fcsPresent, p.fcsIsBad, p.shortGuardInterval, p.dataRateMbps,
                p.channelNumber, p.channelFrequencyMhz, p.turbo, p.cckEncoding, p.ofdmEncoding, p.twoGhzChannel,
                p.fiveGhzChannel, p.dynamicCckOfdmEncoding, p.htBonded, p.htSecondaryAbove, p.rssi, p.htBandwidth,
                p.htShortGi, p.htGreenfield, p.htMcs, p.htNss, p.vhtBandwidth, p.vhtShortGi, p.vhtMcsNss0,
                p.vhtMcsNss1, p.vhtMcsNss2, p.vhtMcsNss3
            };
        }

        private static int CompareFrom(IComparer comp, PlcpInfo first, PlcpInfo second, int start)
        {
            object[] a = Fields(first), b = Fields(second);
            for (int i = start; i < a.Length; i++)
            {
                int result = LanguagePrimitives.GenericComparisonWithComparer(comp, a[i], b[i]);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }

        internal static int CompareFields(PlcpInfo first, PlcpInfo second, object unit)
        {
            return CompareFrom(LanguagePrimitives.GenericComparer, first, second, 0);
        }

        /// <summary>
        /// ShortPreamble has been compared already and gives the partial result.
        /// </summary>
        internal static int CompareFieldsWith(IComparer comp, PlcpInfo first, PlcpInfo second, int partialResult, object unit)
        {
            return partialResult != 0 ? partialResult : CompareFrom(comp, first, second, 1);
        }

        /// <summary>
        /// Folds the fields in reverse declaration order with the step that PacketNavigation uses.
        /// </summary>
        internal static int HashFields(IEqualityComparer comp, PlcpInfo info, object unit)
        {
            object[] fields = Fields(info);
            int hash = 0;
            for (int i = fields.Length - 1; i >= 0; i--)
            {
                hash = -1640531527 + (comp.GetHashCode(fields[i]) + ((hash << 6) + (hash >> 2)));
            }
            return hash;
        }

        internal static bool EqualsFieldsWith(IEqualityComparer comp, PlcpInfo first, PlcpInfo second, object unit)
        {
            object[] a = Fields(first), b = Fields(second);
            for (int i = 0; i < a.Length; i++)
            {
                if (!comp.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A NaN rate counts as equal to itself, so Equals stays reflexive.
        /// </summary>
        internal static bool EqualsFields(PlcpInfo first, PlcpInfo second, object unit)
        {
            return EqualsFieldsWith(LanguagePrimitives.GenericEqualityERComparer, first, second, unit);
        }
    }
}
