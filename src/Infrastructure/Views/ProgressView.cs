using System.ComponentModel.Composition;
using System.Windows.Controls;
using Infrastructure.ViewModels;

namespace Infrastructure.Views
{
    /// <summary>
    /// The view of the progress of the program's long tasks; its data context is the progress view model.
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
