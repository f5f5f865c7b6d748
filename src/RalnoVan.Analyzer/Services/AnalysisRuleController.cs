namespace RalnoVan.Analyzer.Services
{
    /// <summary>
    /// Holds the state of the analysis rules for one analyzer service.
    /// </summary>
    internal class AnalysisRuleController
    {
    }
}
