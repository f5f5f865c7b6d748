/*
 * Exported table view. Its MEF-imported AssociatedDataTableViewModel gets this view as ItsView and
 * then becomes the DataContext; unlike the bar chart and breadcrumb views, no ValidateProperties
 * call is made. It also declares two DataGridSettingsHandler fields and a settings key.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Windows.Services;
using SharedVisualizationModule.ViewModel;
namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for BssidAssociatedDataTableView.xaml
    /// </summary>
    [Export]
    public partial class BssidAssociatedDataTableView : UserControl
    {
        public BssidAssociatedDataTableView()
        {
            InitializeComponent();
        }

        private DataGridSettingsHandler _dataGridSettingsHandler;

        private DataGridSettingsHandler _alternateDataGridSettingsHandler;

        private string _settingsKey;

        [Import]
        private AssociatedDataTableViewModel ViewModel
        {
            set
            {
                value.ItsView = this;
                DataContext = value;
            }
        }
    }
}
