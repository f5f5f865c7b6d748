/*
 * Exported parent of the per-kind associated data tables, and an IReportControlsHost. MEF fills
 * the five private child-table fields directly, since field imports may be private. It sets the
 * view model through the ViewModel setter, which gives it a back reference and makes it the
 * DataContext. The four list properties are registered without metadata, so each starts null and
 * raises no callback.
 */
using RalnoVan.ReportBuilder.Models;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using SharedVisualizationModule.ViewModel;
using Filters.Services;
using RalnoVan.Infrastructure.Events;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for ParentAssociatedDataTableView.xaml
    /// </summary>
    [Export]
    public partial class ParentAssociatedDataTableView : UserControl, IReportControlsHost
    {
        public ParentAssociatedDataTableView()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty BssidListProperty =
            DependencyProperty.Register("BssidList", typeof(ObservableCollection<BssidModel>),
                typeof(ParentAssociatedDataTableView)
                );

        public static readonly DependencyProperty ClientListProperty =
            DependencyProperty.Register("ClientList", typeof(ObservableCollection<ClientModel>),
                typeof(ParentAssociatedDataTableView)
                );

        public static readonly DependencyProperty BssidGroupListProperty =
            DependencyProperty.Register("BssidGroupList", typeof(ObservableCollection<GroupModelData>),
                typeof(ParentAssociatedDataTableView)
                );

        public static readonly DependencyProperty SubframeListProperty =
            DependencyProperty.Register("SubframeList", typeof(ObservableCollection<TenTupleMutable>),
                typeof(ParentAssociatedDataTableView)
                );

        /// <summary>
        /// The BSSID and client table views each import an AssociatedDataTableViewModel too, and
        /// set its ItsView to themselves. If the container gives all three views one shared
        /// instance, ItsView ends up holding whichever view's setter ran last.
        /// </summary>
        [Import]
        private BssidAssociatedDataTableView _bssidAssociatedDataTableView;

        [Import]
        private ClientAssociatedDataTableView _clientAssociatedDataTableView;

        [Import]
        private EssidAssociatedDataTableView _essidAssociatedDataTableView;

        [Import]
        private RadioAssociatedDataTableView _radioAssociatedDataTableView;

        [Import]
        private SubframeAssociatedDataTableView _subframeAssociatedDataTableView;

        private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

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
