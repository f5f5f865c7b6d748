/*
 * Exposes the state a treepie view binds to: the list of treepies, the selected and highlighted
 * arcs, the selected treepie type, the radius, several visibility flags and a switch command. Each
 * setter stores its value and then raises OnPropertyChanged with the property's name, so the
 * string must track any rename. The class holds many event subscription tokens and a cancellation
 * token source, and Dispose releases them all in one pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using PacketModel.Services;
using System.ComponentModel.Composition;
using SharedVisualizationModule.Events;
using PacketModel.Interfaces;
using Infrastructure.Enums;
using Infrastructure.Services;
using Filters.Services;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.UnilyticsLogger.Interfaces;
namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	/// <summary>
	/// The TreepieViewModel is used to bind whatever FeatureView type that renders of it to the
	/// visualization it has.
	/// </summary>
	[Export]
	public sealed partial class TreepieViewModel : NotificationObject, IDisposable
	{
		//################################################################################
		private const Int32 PieIndex = 0;
		private const Int32 ActiveSelectionIndex = 1;
		private const Int32 NetworkSummaryIndex = 2;
		private const Int32 NonAggregableReportIndex = 3;

		//################################################################################
		private Boolean m_ArcVisibilityFlag;
		private Boolean m_AtHomeFlag;
		private Boolean m_ClearOldTreepiesInViewFlag;
		private readonly IEventAggregator m_EventAggregator;
		private readonly IAppSettingsAccessor m_AppSettingsAccessor;
		private Arc m_HighlightedArc;
		private SubscriptionToken m_HighlightTreepieArcToken;
		private TreepieTypeEnum m_LastSelectedTreepieType;
		private Boolean m_LastSelectedTreepieWasValidFlag;
		SubscriptionToken SubscriberToken;
		private readonly IPacketCollectionContainer m_PacketCollectionContainer;
		SubscriptionToken SubscriberToken2;
		SubscriptionToken SubscriberToken3;
		SubscriptionToken SubscriberToken4;
		SubscriptionToken SubscriberToken5;
		private Arc m_SelectedArc;
		private TreepieTypeEnum m_SelectedTreepie;
		private Boolean m_SplashTextVisibilityFlag;
		SubscriptionToken SubscriberToken8;
		SubscriptionToken m_RebroadcastSelectionChangedToken;
		private Boolean m_TorchTransferedFlag;
		private Double m_TreepieRadius;
		private Boolean m_VisualizeTreepieFlag;
		/// <summary>
		/// Maps a treepie type to an int index; a type can appear only once as a key, but several
		/// types may share an index.
		/// </summary>
		private Dictionary<TreepieTypeEnum, Int32> m_TreepieTypeToTreepieIndexDict;
		private CancellationTokenSource m_LastCancelationTokenSource;
		private readonly SelectedGroupTypeSynchronizer m_SelectedGroupTypeSynchronizer;
		private readonly IWorkflowStatusProvider m_WorkflowStatusProvider;
		private readonly RalnoVan.UnilyticsLogger.Interfaces.IUnilyticsLogger m_Logger;

		SubscriptionToken currentTabToken;
		private ICommand m_switchCommand;
		private double _nthTreepieRadius;
        private List<TreepieBaseViewModel> m_Treepies;
		private bool m_HasInitValuesBeenSet;
        
		/// <remarks>SAFE</remarks>
		public Boolean ItsArcVisibilityFlag
		{
			get { return m_ArcVisibilityFlag; }
			set
			{
				m_ArcVisibilityFlag = value;
				OnPropertyChanged("ItsArcVisibilityFlag");
			}
		}

		/// <remarks>SAFE</remarks>
		public Boolean ItsAtHomeFlag
		{
			get { return m_AtHomeFlag; }
			set
			{
				m_AtHomeFlag = value;
				OnPropertyChanged("ItsAtHomeFlag");
			}
		}

		//#################################################################################
		/*
		 * The ClearOldTreepiesInView and RespondToFrozenSlidieRange were added because
		 * when you had a frozen slidie range, and you then traverse to a non hover
		 * capable access point, the treepies in the view (corresponding to the previously
		 * viewed clients) were not cleared as desired.
		 */
		/// <remarks>SAFE</remarks>
		public Boolean ItsClearOldTreepiesInViewFlag
		{
			get { return m_ClearOldTreepiesInViewFlag; }
			set
			{
				m_ClearOldTreepiesInViewFlag = value;
				// The notification fires on every set, even with an unchanged value.
				OnPropertyChanged("ItsClearOldTreepiesInViewFlag");
			}
		}

		/// <remarks>SAFE</remarks>
		public Arc ItsHighlightedArc
		{
			get { return m_HighlightedArc; }
			set
			{
				m_HighlightedArc = value;
				OnPropertyChanged("ItsHighlightedArc");
			}
		}

		/// <remarks>SAFE</remarks>
		public Arc ItsSelectedArc
		{
			get { return m_SelectedArc; }
			set
			{
				// Selection and highlight are held in separate fields, so setting one leaves the
				// other as it was.
				m_SelectedArc = value;
				OnPropertyChanged("ItsSelectedArc");
			}
		}

		public TreepieTypeEnum ItsSelectedTreepie
		{
			get { return m_SelectedTreepie; }
			set
			{
				// An enum value, so it always holds some type; before the first set it is the
				// enum's zero value.
				m_SelectedTreepie = value;
				OnPropertyChanged("ItsSelectedTreepie");
			}
		}

		/// <remarks>SAFE</remarks>
		public Boolean ItsSplashTextVisibilityFlag
		{
			get { return m_SplashTextVisibilityFlag; }
			set
			{
				m_SplashTextVisibilityFlag = value;
				OnPropertyChanged("ItsSplashTextVisibilityFlag");
			}
		}

		public ICommand ItsSwitchCommand
		{
			get { return m_switchCommand; }
			private set
			{
				// Private setter: only this class supplies the command, and the notification lets
				// a view that bound earlier pick it up.
				m_switchCommand = value;
				OnPropertyChanged("ItsSwitchCommand");
			}
		}
        
		//#################################################################################
		public Boolean ItsTorchTransferedFlag
		{
			get { return m_TorchTransferedFlag; }
			set
			{
				m_TorchTransferedFlag = value;
				OnPropertyChanged("ItsTorchTransferedFlag");
			}
		}

		//#################################################################################
		public Double ItsTreepieRadius
		{
			get { return m_TreepieRadius; }
			set
			{
				// Stored as given; nothing here checks that the radius is positive.
				m_TreepieRadius = value;
				OnPropertyChanged("ItsTreepieRadius");
			}
		}

		//#################################################################################
		public List<TreepieBaseViewModel> ItsTreepies
		{
			get { return m_Treepies; }
			private set
			{
				// Only replacing the list notifies; changing a List in place raises no event, so
				// the view sees a change only when a new list is assigned.
				m_Treepies = value;
				OnPropertyChanged("ItsTreepies");
			}
		}

		//#################################################################################
		/*
		 * There are some cases where we want to render all of the treepies because these
		 * treepies are either visible, or we want to recalculate the percentages because
		 * something changed.
		 */
		/// <remarks>SAFE</remarks>
		public Boolean ItsVisualizeTreepieFlag
		{
			get { return m_VisualizeTreepieFlag; }
			set
			{
				// Like the other flags, this notifies on every assignment; the setter itself draws
				// nothing.
				m_VisualizeTreepieFlag = value;
				OnPropertyChanged("ItsVisualizeTreepieFlag");
			}
		}

		/// <summary>
		/// Ends the subscriptions and the pending work that this view model holds.
		/// </summary>
		public void Dispose()
		{
			// Each token is null-checked, so subscriptions never made are skipped.
			m_HighlightTreepieArcToken?.Dispose();
			SubscriberToken?.Dispose();
			SubscriberToken2?.Dispose();
			SubscriberToken3?.Dispose();
			SubscriberToken4?.Dispose();
			SubscriberToken5?.Dispose();
			SubscriberToken8?.Dispose();
			m_RebroadcastSelectionChangedToken?.Dispose();
			currentTabToken?.Dispose();
			// Cancel signals any work still watching this source's token to stop; it does not wait
			// for that work, and a null source is skipped.
			m_LastCancelationTokenSource?.Cancel();
		}
	}
}
