using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    // The tables and active selection views that the parent views hold, one for each kind of
    // node, and the treepie selector of the slidie combo view.

    [Export]
    public class EssidAssociatedDataTableView : UserControl
    {
    }

    [Export]
    public class RadioAssociatedDataTableView : UserControl
    {
    }

    [Export]
    public class SubframeAssociatedDataTableView : UserControl
    {
    }

    public class BssidActiveSelectionView : UserControl
    {
    }

    public class ClientActiveSelectionView : UserControl
    {
    }

    public class EssidActiveSelectionView : UserControl
    {
    }

    public class RootActiveSelectionView : UserControl
    {
    }

    public class RadioActiveSelectionView : UserControl
    {
    }

    public class TreepieSelector : UserControl
    {
    }
}
