namespace PacketModel
{
    using RalnoVan.Infrastructure.Windows.Bootup;
    using Microsoft.Practices.Prism.Modularity;
    using PacketModel.Services;
    using System.ComponentModel.Composition;

    [RalnoVanModule(typeof(PacketModelModuleDefinition), Guid = "AD24F69E-79CD-4DFE-B8CF-8836D42480C8")]
    public partial class PacketModelModuleDefinition : IModule
    {
        /// <summary>
        /// Imported here so the tree is composed when the module loads, even if nothing else asks
        /// for it first.
        /// </summary>
        [Import]
        private NodeTree _nodeTree;
        /// <summary>
        /// Imported for the same reason, so the parser exists before any file is opened.
        /// </summary>
        [Import]
        private PacketParser _packetParser;

        /// <summary>
        /// The imports above have composed the tree and the parser by the time the shell calls this.
        /// </summary>
        public void Initialize()
        {
        }
    }
}
