namespace PacketsModule.Views
{
    /// <summary>
    /// What the packets table keeps of one column in the settings.
    /// </summary>
    public class PacketsTableColumnData
    {
    }
}
