namespace SharedVisualizationModule.Events
{
    /// <summary>
    /// The names of the reports that the shared views take part in.
    /// </summary>
    public static class Enum
    {
        public const string ActiveSelectionReport = "ActiveSelectionReport";
    }
}
