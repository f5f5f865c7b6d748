/*
 * Exported view model behind the associated data tables, which also serves as an IReportDelegate
 * and an IDisposable. It keeps a sort column and direction for each of the BSSID, client, subframe
 * and active-selection tables. It also holds string-to-bool column state maps, event aggregator
 * subscription tokens and two cancellation sources. An owner must call Dispose to end those
 * subscriptions and cancel the pending work.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.ReportBuilder.Models;
using PacketModel;
using PacketModel.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Forms;
using Filters.Services;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Enums;
using System.Windows.Input;
using System.Threading;

namespace SharedVisualizationModule.ViewModel
{
	[Export]
	public class AssociatedDataTableViewModel : NotificationObject, IReportDelegate, IDisposable
	{
		private DataGridColumn _bssidTableSortedColumn;

		private ListSortDirection _bssidTableSortedColumnDirection;

		private DataGridColumn _clientTableSortedColumn;

		private ListSortDirection _clientTableSortedColumnDirection;

		private DataGridColumn _subframeTableSortedColumn;

		private ListSortDirection _subframeTableSortedColumnDirection;

		private readonly IEventAggregator _eventAggregator;

		private DataGridColumn _activeSelectionCurrentlySortedColumn;

		private ListSortDirection _activeSelectionColumnDirection;

		private readonly IPacketCollectionContainer _packetCollectionContainer;

		private SubscriptionToken _refreshDataGridToken;

		private SubscriptionToken _settingsPropertyChangedToken;

		private int _currentlySelectetIndex;

		private SubscriptionToken _filterPropertyChangedToken;

		private SubscriptionToken _selectionPropertyChangedToken;

		private CancellationTokenSource _tokenSource;

		private CancellationTokenSource _subframeTableTokenSource;

		private IAppSettingsAccessor _settingsProvider;

		private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

		private GroupType _currentSelectedGroupType;

		private ICommand _switchCellContentCommandHandler;

		private Dictionary<string, bool> _airMagnetColumnStates;

		private Dictionary<string, bool> _oblivionColumnStates;

		private Dictionary<string, bool> _pcapColumnStates;

		private ICommand _mouseDoubleClickCommandHandler;

		private ICommand _selectionChangedCommandHandler;

		private ICommand _sortOrderChangedCommandHandler;

		public ICommand ItsEditAliasCommandHandler
		{
			get;
			private set;
		}

		public Dictionary<string, bool> ItsBssidColumnStates
		{
			get;
			private set;
		}

		public Dictionary<string, bool> ItsClientColumnStates
		{
			get;
			private set;
		}

		public Dictionary<string, bool> ItsSubframeColumnStates
		{
			get;
			private set;
		}

		public ICommand ItsMouseDoubleClickCommandHandler
		{
			get;
			private set;
		}

		public string ItsReportName
		{
			get
			{
				// A fixed report name, returned whichever table or group type is selected.
				return "Information Table";
			}
		}

		public GroupType ItsSelectedGroupType
		{
			get;
			private set;
		}

		public int ItsSelectedIndex
		{
			get;
			set;
		}

		public ICommand ItsSelectionChangedCommandHandler
		{
			get;
			private set;
		}

		public ICommand ItsSortOrderChangedCommandHandler
		{
			get;
			private set;
		}

		/// <summary>
		/// Ends the subscriptions and the pending work that this view model holds.
		/// </summary>
		public void Dispose()
		{
			// Each release uses ?., so members that were never created are skipped. Tokens are
			// released before the sources are cancelled, so the event subscriptions are gone by
			// the time cancellation callbacks run.
			_refreshDataGridToken?.Dispose();
			_settingsPropertyChangedToken?.Dispose();
			_filterPropertyChangedToken?.Dispose();
			_selectionPropertyChangedToken?.Dispose();
			// Cancel signals the source and runs its registered callbacks on the calling thread,
			// but does not dispose it. Calling Cancel on a source that is already cancelled does
			// nothing further.
			_tokenSource?.Cancel();
			_subframeTableTokenSource?.Cancel();
		}
	}
}
