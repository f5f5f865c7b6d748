// Stand-in for the maker's report builder (RalnoVan.ReportBuilder.Models), which cannot be had: the
// contract of an object that contributes to a report.
namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// An object that a report can be built from; nothing in this project calls it.
    /// </summary>
    public interface IReportDelegate
    {
    }
}
