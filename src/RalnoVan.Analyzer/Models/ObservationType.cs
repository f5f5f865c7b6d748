/*
 * Defines three observation kinds, numbered 0 to 2 by declaration order.
 */
using RalnoVan.WiFi;

namespace RalnoVan.Analyzer.Models
{
    public enum ObservationType
    {
        Issue,
        Table,
        Solution
    }
}
