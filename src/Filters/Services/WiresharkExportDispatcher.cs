/*
 * A MEF-exported class that pairs the Wireshark App Paths registry key with readonly references to
 * an event aggregator, a filter builder, registry access and a usage logger.
 */
using System.ComponentModel.Composition;
using Filters.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using Microsoft.Win32;

namespace Filters.Services
{
    /// <summary>
    ///     Exports the custom filter to Wireshark.
    /// </summary>
    [Export]
    internal class WiresharkExportDispatcher
    {
        /// <summary>
        /// Windows records where wireshark.exe is installed under this App Paths key, and the
        /// doubled backslashes are C# escapes for single ones.
        /// </summary>
        private const string appPathKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\wireshark.exe";
        private readonly IEventAggregator _eventAggregator;
        private readonly IWiresharkFiltersBuilder _filtersBuilder;
        private readonly IRegistryIO _registryIO;
        private readonly IUnilyticsLogger _unilyticsLogger;
    }
}
