/*
 * Holds the state for mapping MAC addresses, stored as ulong keys, to alias strings, together with
 * the access point container, the event aggregator and the alias storage keys. It is exported
 * through MEF, and PacketCollectionContainer imports it.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi;
using ParserLibInterface;

namespace PacketModel
{
  [Export]
  public class ApAliasService
  {
    private readonly WiFiAccessPointContainer ItsWiFiAccessPointContainer;
    private readonly string ItsApAliasKey;
    private readonly string ItsApAliasVersionKey;
    /// <summary>
    /// Schema version one is named by this constant, while ItsSchemaVersion is writable and can
    /// hold another version.
    /// </summary>
    private const string ItsApAliasSchemaVersionOne = "ApAlias";
    private string ItsSchemaVersion;
    private readonly IEventAggregator ItsEventAggregator;
    private Dictionary<ulong, string> ItsMacToAliasDictionary;

    public Dictionary<ulong, string> ItsCustomApAliases { get;private set; }
  }
}
