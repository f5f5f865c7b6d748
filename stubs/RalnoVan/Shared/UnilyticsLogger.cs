// Stand-in for the maker's analytics service (RalnoVan.UnilyticsLogger), which is not rebuilt: the
// contract that parts hold a reference to.
namespace RalnoVan.UnilyticsLogger.Interfaces
{
    /// <summary>
    /// Sends usage analytics; nothing in this project calls it.
    /// </summary>
    public interface IUnilyticsLogger
    {
    }
}
