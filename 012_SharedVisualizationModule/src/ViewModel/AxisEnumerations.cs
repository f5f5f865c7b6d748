namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Where an axis puts its labels relative to its tick marks.
    /// </summary>
    public enum AxisLabelPlacementEnumeration
    {
        OnTickMarks,
        BetweenTickMarks
    }

    /// <summary>
    /// Which tick marks an axis draws.
    /// </summary>
    public enum AxisTickMarkEnumeration
    {
        None,
        Major,
        MajorAndMinor
    }
}
