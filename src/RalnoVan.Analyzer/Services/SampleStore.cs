/*
 * Holds static sample state shared across the program: a float list and an index list whose
 * capacity is preset to MaxCount.
 */
using System.Collections.Generic;
using RalnoVan.WiFi;

namespace RalnoVan.Analyzer.Services
{
    static class SampleStore
    {
        private static readonly List<float> values;

        private const int MaxCount = 20;

        private static readonly List<int> indices = new List<int>(MaxCount);

        private sealed class Sample
        {
            public int Value;
        }
    }
}
