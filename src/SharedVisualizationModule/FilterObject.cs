namespace SharedVisualizationModule
{
    /// <summary>
    /// The data behind an arc that stands for filtered items; the count tells how many it holds.
    /// </summary>
    public class FilterObject
    {
        public int ItsFilterObjectCount { get; }
    }
}
