/*
 * Describes one node of a tree built over packet data, with a parent, children and a depth given
 * by the constants, from the root at 0 to subframes at 4. Chart values such as percentage of
 * parent, start angle and wedge angle sit in dictionaries keyed by TreepieTypeEnum, so one node
 * carries a figure for each chart type at once. A node is identified by ItsId, a MAC address
 * string with its ulong form, and a unique id string. The static fields are shared by every node
 * rather than held per tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infrastructure;
using Infrastructure.Enums;
using Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using ParserLibInterface;
using static Infrastructure.Enums.TreepieTypeEnum;
using static Infrastructure.Services.IEEE80211FrameSupertypeEnumeration;

namespace PacketModel
{
  public class Node : NotificationObject
  {
    /// <summary>
    /// MaxDepth and SubframeDepth are both 4, so a node at subframe depth is at the limit.
    /// </summary>
    public const int MaxDepth = 4;

    /// <summary>
    /// The depths chain from the group level: BssidGroupDepth 1 gives BssidDepth 2 and ClientsDepth
    /// 3, so changing BssidGroupDepth shifts both. RootNodeDepth 0 and SubframeDepth 4 are separate
    /// literals and do not move with it.
    /// </summary>
    public const uint BssidGroupDepth = 1;
    public const uint BssidDepth = BssidGroupDepth + 1;
    public const uint ClientsDepth = BssidDepth + 1;
    /// <summary>
    /// Frodo and NodeCount are static, so there is one value of each for every Node instance and
    /// every tree.
    /// </summary>
    public static Node Frodo;
    public static ulong NodeCount;
    public const uint RootNodeDepth = 0;
    public const uint SubframeDepth = 4;
    private double ItsTotalChildrenPercentage;
    private double ItsTotalChildrenValue;
    private readonly Dictionary<TreepieTypeEnum, double> ItsPercentileInformation;
    private readonly List<float> ItsChannelsListInternal;
    /// <summary>
    /// Keys are typed object, so a lookup uses the runtime type's Equals. A boxed ulong and a boxed
    /// int holding the same number do not match.
    /// </summary>
    private readonly Dictionary<object, Node> ItsChildNodeLookup;
    private int ItsChildrenSortingInternal;
    private int ItsChildrenViewCountInternal;
    private bool ItsChildrenViewLimitExceededInternal;
    private readonly Dictionary<double, double> ItsHistogramDataRatesInternal;
    private Dictionary<TreepieTypeEnum, double> ItsTreepieDictionaryInternal;
    private readonly Dictionary<TreepieTypeEnum, double> ItsTreepieDictionaryDepthFromPrecious;
    private readonly Dictionary<TreepieTypeEnum, double> ItsTreepieDictionaryWithClients;
    private int ItsDepthFromPreciousInternal;
    private Dictionary<TreepieTypeEnum, double> ItsPercentageOfParentInternal;
    private Dictionary<TreepieTypeEnum, double> ItsWedgeAngleInternal;
    private string ItsSsidInternal;
    private int ItsParentsChildrenCount;
    private PacketFriendlyNameLookup ItsFriendNameLookup;
    private IList<WiFiAccessPoint> ItsWiFiAccessPointsInternal;
    private string ItsMacAddressInternal;
    private double ItemSizeInternal;
    private List<Node> ItsChildrenInternal;
    private Color ItsColorInternal;
    private uint ItsDepthInternal;
    private int ItsGrandChildrenCountInternal;
    private object ItsIdInternal;
    private float ItsRetryRateInternal;
    private double ItsSizeInGraphInternal;
    private IPacketDescriptor ItsPacketDataInternal;
    private Node ItsParentInternal;
    private bool ItsHasTheTorchFlagInternal;
    private string ItsNameInternal;

    /// <summary>
    /// Virtual, so a derived node type can override how the aggregate data rate is read.
    /// </summary>
    public virtual double ItsAggregateDataRate { get; private set; }
    public Dictionary<TreepieTypeEnum, double> ItsAggregateValue { get; }
    public List<float> ItsChannelsList { get; }
    public List<Node> ItsChildren { get; private set; }
    public string ItsApAlias { get; set; }
    public int ItsChildrenCount { get; }
    public Color ItsColor { get; set; }
    public uint ItsDepth { get; private set; }
    public int ItsDepthFromPrecious { get; set; }
    public int ItsGrandChildrenCount { get; private set; }
    public int ItsGreatGrandChildrenCount { get; private set; }
    public bool ItsHasTheTorchFlag { get; set; }
    public Dictionary<double, double> ItsHistogramDataRates { get; }
    public object ItsId { get; set; }
    public float ItsInvalidPacketsPercentage { get; set; }
    public bool ItsLeafNodeFlag { get; }
    public string ItsMacAddress { get; }

    /// <summary>
    /// The ulong form matches the key type of the ulong-keyed MAC dictionaries in
    /// PacketCollectionContainer and ApAliasService.
    /// </summary>
    public ulong ItsMacAddressLongValue { get; }

    public double ItsMinimumDataRate { get; set; }
    public string ItsName { get; set; }
    public IPacketDescriptor ItsPacketModelData { get; private set; }
    public Node ItsParent { get; private set; }
    public Dictionary<TreepieTypeEnum, double> ItsPercentageOfParent { get; set; }
    /// <summary>
    /// Private, unlike the other TreepieTypeEnum-keyed dictionaries on this class, which are
    /// public.
    /// </summary>
    private Dictionary<TreepieTypeEnum, double> ItsTreepieDictionary { get; }
    public float ItsRetryRate { get; }
    public string ItsSsid { get; }
    public Dictionary<TreepieTypeEnum, double> ItsStartAngle { get; set; }
    public IEEE80211FrameSupertypeEnumeration ItsSubframeType { get; }
    public bool ItsTorchBearerChangedFlag { get; set; }
    public string ItsUniqueId { get; private set; }
    public string ItsVendorName { get; }
    public Dictionary<TreepieTypeEnum, double> ItsWedgeAngle { get; set; }
  }
}
