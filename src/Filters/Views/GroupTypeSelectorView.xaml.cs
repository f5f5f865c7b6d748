/*
 * Holds its GroupTypeSelectorViewModel through an import that FiltersView also assigns. The
 * private getter means only this class can read it.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Filters.ViewModels;

namespace Filters.Views
{
    /// <summary>
    /// Interaction logic for GroupTypeSelectorView.xaml
    /// </summary>
    [Export]
    public partial class GroupTypeSelectorView : UserControl
    {
        [Import]
        internal GroupTypeSelectorViewModel ItsViewModel { private get; set; }
    }
}
