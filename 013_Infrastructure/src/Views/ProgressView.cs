using System.ComponentModel.Composition;
using System.Windows.Controls;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// Shows the progress of the program's long tasks.
    /// </summary>
    [Export]
    public class ProgressView : UserControl
    {
        [Import]
        private ProgressNotificationViewModel ViewModel
        {
            set { DataContext = value; }
        }
    }
}
