// Does the shell's part in loading a capture: composes the module and the program's parts with MEF,
// initializes the module, opens the file named on the command line through the capture file opener,
// and prints what the access point and packet containers then hold.
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Infrastructure.Interfaces;
using Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Modularity;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Enums;

internal static class Program
{
    /// <summary>
    /// The module and the parts that loading a capture composes, as the shell finds them in its
    /// catalogs; like the shell, it initializes every module before a file is opened.
    /// </summary>
    internal static CompositionContainer Compose()
    {
        var catalog = new TypeCatalog(typeof(PacketModelModuleDefinition), typeof(NodeTree), typeof(ProcessingProgressNotifier),
            typeof(PacketCaptureFileOpener), typeof(PacketParser), typeof(PacketCollectionContainer),
            typeof(WiFiAccessPointContainer), typeof(ApAliasService), typeof(LoadingProgressNotifier),
            typeof(ProgressNotificationViewModel), typeof(AppSettingsAccessor));
        var container = new CompositionContainer(catalog);
        foreach (IModule module in container.GetExportedValues<IModule>())
        {
            module.Initialize();
        }
        return container;
    }

    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: OpenCapture FILE");
            return 2;
        }
        using CompositionContainer container = Compose();
        try
        {
            container.GetExportedValue<IPacketCaptureFileOpener>().OpenCaptureFileAsync(args[0]).GetAwaiter().GetResult();
        }
        catch (Exception error)
        {
            Console.Error.WriteLine("Cannot open " + args[0] + ": " + error.Message);
            return 1;
        }

        var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>();
        Console.WriteLine("Access points: " + accessPoints.ItsWiFiAccessPoints.Count);
        foreach (var ap in accessPoints.ItsWiFiAccessPoints)
        {
            Console.WriteLine("  {0}  {1,-32}  channel {2,3}  {3}", ap.ItsMacAddress, ap.ItsSsidList.FirstOrDefault(),
                ap.ItsChannelList.FirstOrDefault(), (SecurityAuthenticationEnum)ap.ItsSecurityModeInt);
        }
        var packets = container.GetExportedValue<IPacketCollectionContainer>();
        PacketCollection all = packets.ItsFullPacketCollection;
        Console.WriteLine("Packets: {0}, bad packets: {1}", all.ItsPackets.Count, packets.ItsBadPacketCount);
        Console.WriteLine("First: {0:yyyy-MM-dd HH:mm:ss.ffffff}, last: {1:yyyy-MM-dd HH:mm:ss.ffffff}", all.ItsStartTime, all.ItsEndTime);
        return 0;
    }
}
