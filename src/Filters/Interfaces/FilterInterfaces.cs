namespace Filters.Interfaces
{
    /// <summary>
    /// Builds a Wireshark display filter from the active filters.
    /// </summary>
    public interface IWiresharkFiltersBuilder
    {
    }

    /// <summary>
    /// Reads the Windows registry, where Wireshark's install path is found.
    /// </summary>
    public interface IRegistryIO
    {
    }
}
