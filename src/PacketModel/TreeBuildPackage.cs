/*
 * Groups a friendly-name lookup with a packet list in one struct; passing it copies both
 * references together.
 */
namespace PacketModel
{
    using System.Collections.Generic;
    using RalnoVan.Infrastructure.Windows.Bootup;
    using PacketData.Model;
    using Infrastructure.Enums;
    using Infrastructure.ViewModels;
    using Infrastructure.Models;

    public struct TreeBuildPackage
    {
        public PacketFriendlyNameLookup ItsFriendlyNameLookup;
        public IList<ParserLibInterface.IPacketDescriptor> ItsPackets;
    }
}
