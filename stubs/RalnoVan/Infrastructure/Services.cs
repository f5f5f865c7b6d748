// Stand-in for the maker's shared infrastructure library (RalnoVan.Infrastructure.Events,
// .Interfaces and .Windows.Bootup), which cannot be had: the shell's event aggregator and settings
// contracts and the module attribute. The shell hands in the real ones.
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// The shell's publish and subscribe hub for events between modules.
    /// </summary>
    public interface IEventAggregator
    {
    }

    /// <summary>
    /// Stands for one subscription to the shell's event aggregator; this stand-in holds none, so
    /// disposing it has nothing to end.
    /// </summary>
    public class SubscriptionToken : IDisposable
    {
        public void Dispose()
        {
        }
    }
}

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// The shell's access to the application's settings.
    /// </summary>
    public interface IAppSettingsAccessor
    {
    }

    /// <summary>
    /// A plain stand-in for the shell's settings service, so that parts importing it compose.
    /// </summary>
    [Export(typeof(IAppSettingsAccessor))]
    public class AppSettingsAccessor : IAppSettingsAccessor
    {
    }
}

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>
    /// Marks a module definition for the shell's module loader, under a fixed GUID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RalnoVanModuleAttribute : ExportAttribute
    {
        public RalnoVanModuleAttribute(Type moduleType) : base(typeof(Microsoft.Practices.Prism.Modularity.IModule))
        {
        }

        public string Guid { get; set; }
    }
}

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// Checks the text that a user enters into a box.
    /// </summary>
    public interface IValidator
    {
    }
}
