// Stand-in for the maker's WiFi library (RalnoVan.WiFi.Models.McsTable), which cannot be had:
// the 802.11n and 802.11ac data rates that the radiotap parser looks up.
using System;

namespace RalnoVan.WiFi.Models
{
    /// <summary>
    /// Rates in Mbps with the long guard interval, indexed [mcs, stream index]; a stream count
    /// multiplies the single-stream rate.
    /// </summary>
    public static class McsTable
    {
        public static readonly float[,] Ht20Mhz = Build(6.5f, 13f, 19.5f, 26f, 39f, 52f, 58.5f, 65f);
        public static readonly float[,] Ht40Mhz = Build(13.5f, 27f, 40.5f, 54f, 81f, 108f, 121.5f, 135f);
        public static readonly float[,] Vht20Mhz = Build(6.5f, 13f, 19.5f, 26f, 39f, 52f, 58.5f, 65f, 78f, 86.7f);
        public static readonly float[,] Vht40Mhz = Build(13.5f, 27f, 40.5f, 54f, 81f, 108f, 121.5f, 135f, 162f, 180f);
        public static readonly float[,] Vht80Mhz = Build(29.3f, 58.5f, 87.8f, 117f, 175.5f, 234f, 263.3f, 292.5f, 351f, 390f);
        public static readonly float[,] Vht160Mhz = Build(58.5f, 117f, 175.5f, 234f, 351f, 468f, 526.5f, 585f, 702f, 780f);

        private static float[,] Build(params float[] singleStream)
        {
            var table = new float[singleStream.Length, 4];
            for (int mcs = 0; mcs < singleStream.Length; mcs++)
            {
                for (int stream = 0; stream < 4; stream++)
                {
                    table[mcs, stream] = singleStream[mcs] * (stream + 1);
                }
            }
            return table;
        }

        /// <summary>
        /// The rate of an MCS within a stream count, for the stream index (streams - 1); the short
        /// guard interval makes it 10/9 faster. An index outside the table gives 0.
        /// </summary>
        public static float GetSpeed(float[,] table, int mcs, int streamIndex, bool shortGuardInterval)
        {
            if (mcs < 0 || streamIndex < 0 || mcs >= table.GetLength(0) || streamIndex >= table.GetLength(1))
            {
                return 0f;
            }
            float rate = table[mcs, streamIndex];
            return shortGuardInterval ? (float)Math.Round(rate * 10 / 9, 1) : rate;
        }
    }
}
