/*
 * Exported through MEF, it holds lists of access points, clients and unique channel numbers, each
 * replaceable through its public setter. It also declares ContainerUpdatedEvent for subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Shared.CoreWiFi;

namespace PacketModel
{
  [Export]
  public class WiFiAccessPointContainer
  {
    private IList<int> ItsUniqueChannelListInternal;
    private IList<WiFiAccessPoint> ItsWiFiAccessPointsInternal;
    private IList<WiFiClient> ItsWiFiClientsInternal;
    public event EventHandler ContainerUpdatedEvent;

    public IList<int> ItsUniqueChannelList { get; set; }
    public IList<WiFiAccessPoint> ItsWiFiAccessPoints { get; set; }
    public IList<WiFiClient> ItsWiFiClients { get; set; }
  }
}
