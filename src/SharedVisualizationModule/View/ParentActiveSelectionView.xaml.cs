/*
 * Exported container for active-selection views that also serves as an IReportControlsHost. Its
 * five collection inputs are registered without metadata, so each defaults to null, has no change
 * callback and has no CLR wrapper here. Bindings reach them by their registered names. The
 * imported view model is stored in a private auto-property; this code neither gives it a back
 * reference nor sets it as DataContext.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Filters.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
	/// <summary>
	/// Interaction logic for ParentActiveSelectionView.xaml
	/// </summary>
	[Export]
	public partial class ParentActiveSelectionView : UserControl, IReportControlsHost
	{
		public ParentActiveSelectionView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Bindings use the registered name, such as BssidNode, not the field name; the other four
		/// registrations follow the same pattern.
		/// </summary>
		public static readonly DependencyProperty BssidNodeProperty = DependencyProperty.Register("BssidNode", typeof(ObservableCollection<BssidModel>), typeof(ParentActiveSelectionView));

		public static readonly DependencyProperty ClientNodeProperty = DependencyProperty.Register("ClientNode", typeof(ObservableCollection<ClientModel>), typeof(ParentActiveSelectionView));

		public static readonly DependencyProperty BssidGroupNodeProperty = DependencyProperty.Register("BssidGroupNode", typeof(ObservableCollection<GroupModelData>), typeof(ParentActiveSelectionView));

		public static readonly DependencyProperty SubframeNodeProperty = DependencyProperty.Register("SubframeNode", typeof(ObservableCollection<TenTupleMutable>), typeof(ParentActiveSelectionView));

		public static readonly DependencyProperty RootNodeProperty = DependencyProperty.Register("RootNode", typeof(ObservableCollection<InfrastructureDeviceModel>), typeof(ParentActiveSelectionView));

		private readonly BssidActiveSelectionView _bssidActiveSelectionView;

		private readonly ClientActiveSelectionView _clientActiveSelectionView;

		private readonly EssidActiveSelectionView _essidActiveSelectionView;

		private readonly ClientActiveSelectionView _infrastructureSelectionView;

		private readonly RootActiveSelectionView _rootActiveSelectionView;

		private RadioActiveSelectionView _radioActiveSelectionView;

		private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

		private string _containerName;

		/// <summary>
		/// The auto-property neither reads nor writes the _containerName field.
		/// </summary>
		public string ItsContainerName
		{
			get;
			set;
		}

		public bool ItsContainerVisiblityFlag
		{
			get;
			set;
		}

		[Import]
		private ParentActiveSelectionViewModel ViewModel
		{
			get;
			set;
		}
	}
}
