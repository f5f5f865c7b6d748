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

namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>
    /// A view that hosts the controls of a report; nothing in this project calls it.
    /// </summary>
    public interface IReportControlsHost
    {
    }
}

namespace RalnoVan.ReportBuilder.Models
{
    // The rows that the report tables and active selection views list, one type for each kind
    // of node; nothing in this project reads their members.

    public class BssidModel
    {
    }

    public class ClientModel
    {
    }

    public class GroupModelData
    {
    }

    public class InfrastructureDeviceModel
    {
    }

    /// <summary>
    /// A row of ten values that can be changed in place.
    /// </summary>
    public class TenTupleMutable
    {
    }
}
