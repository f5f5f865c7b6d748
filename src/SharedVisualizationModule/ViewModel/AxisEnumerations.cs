namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Where an axis puts its labels relative to its tick marks.
    /// </summary>
    public enum AxisLabelPlacementEnumeration
    {
    }

    /// <summary>
    /// Which tick marks an axis draws.
    /// </summary>
    public enum AxisTickMarkEnumeration
    {
    }
}
