namespace Infrastructure.Services
{
    /// <summary>
    /// Applies the active filters to the packet collections.
    /// </summary>
    public interface IPacketsFilterService
    {
    }

    /// <summary>
    /// Tells which step of the program's workflow is under way.
    /// </summary>
    public interface IWorkflowStatusProvider
    {
    }

    /// <summary>
    /// The 802.11 frame type number: management 0, control 1, data 2.
    /// </summary>
    public enum IEEE80211FrameTypeEnumeration : uint
    {
    }
}
