/*
 * MEF part, exported under its own type, that holds the shared views. The container fills each
 * [Import] property after construction, and a single-valued import fails composition unless
 * exactly one matching export exists. The private breadcrumb import uses the IHeaderTabElement
 * contract that BreadcrumbUserControl exports.
 */
using Filters.Views;
using Infrastructure.Views;
using SharedVisualizationModule.View;
using System.ComponentModel.Composition;

namespace SharedVisualizationModule
{
	[Export]
	public class SharedViewsDistributor
	{
		private ParentActiveSelectionView _activeSelectionView;

		[Import]
		private Filters.Models.IHeaderTabElement _importedBreadcrumbUserControl;

		private FiltersView _filtersView;

		private ProgressView _progressView;

		private SlidieComboView _slidieComboView;

		private ParentAssociatedDataTableView _parentAssociatedDataTableView;

		[Import]
		public ParentActiveSelectionView ItsActiveSelectionView
		{
			get;
			set;
		}

		[Import]
		public FiltersView ItsFiltersView
		{
			get;
			set;
		}

		[Import]
		public ProgressView ItsProgressView
		{
			get;
			set;
		}

		[Import]
		public SlidieComboView ItsSlidieComboView
		{
			get;
			set;
		}

		[Import]
		public ParentAssociatedDataTableView ItsAssociatedDataTableView
		{
			get;
			set;
		}
	}
}
