/*
 * Exported table view wired like the BSSID table: the imported AssociatedDataTableViewModel
 * receives this view as ItsView and becomes the DataContext, with no validation step. It holds one
 * DataGridSettingsHandler field and a settings key.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Windows.Services;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for ClientAssociatedDataTableView.xaml
    /// </summary>
    [Export]
    public partial class ClientAssociatedDataTableView : UserControl
    {
        public ClientAssociatedDataTableView()
        {
            InitializeComponent();
        }

        private DataGridSettingsHandler _dataGridSettingsHandler;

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
