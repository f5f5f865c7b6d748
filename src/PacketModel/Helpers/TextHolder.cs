/*
 * A mutable holder for one string, given at construction.
 */
using RalnoVan.WiFi;

namespace Helpers
{
    class TextHolder
    {
        public string Value { get; set; }
        public TextHolder(string x) { Value = x;}
    }
}
