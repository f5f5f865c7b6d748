namespace Filters.Models.Enums
{
    /// <summary>
    /// Where a change of the network group type came from.
    /// </summary>
    public enum GroupTypeSelectionSourceType
    {
    }
}
