/*
 * Holds a logger, a string-keyed lookup of PacketsTableColumnData and an unsigned TimeDeltaCol
 * value, all private.
 */
using RalnoVan.Infrastructure;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PacketsModule.Views
{
    public class PacketsTableSettingsHandler
    {
        private readonly IUnilyticsLogger logger;
        private Dictionary<string, PacketsTableColumnData> _columnDataLookup;
        private uint TimeDeltaCol;
    }
}
