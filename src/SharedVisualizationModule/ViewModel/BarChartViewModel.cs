/*
 * Carries what a bar chart view shows: its height, the bars, a title, min and max labels, a unit
 * label and a percentage flag. It is exported under its own type for composition, and every
 * property is a plain auto-property.
 */
using RalnoVan.Infrastructure.ViewModels;
using SharedVisualizationModule.View;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	[Export]
	public class BarChartViewModel : NotificationObject
	{
		//################################################################################
		private Double m_BarChartHeight;
		private ObservableCollection<BarChartBar> m_DisplayableDataCollection;
		private String m_GraphTitle;
		private String m_MaxLabel;
		private String m_MinLabel;
		private Boolean m_ShowAsPercentageFlag;
		private String m_UnitLabel;

		//################################################################################
		public Double ItsBarChartHeight
		{
			get;
			set;
		}

		//################################################################################
		public ObservableCollection<BarChartBar> ItsDisplayableDataCollection
		{
			// Adding or removing bars notifies through the ObservableCollection, but assigning a
			// new collection does not, since this setter raises no change notification.
			get;
			set;
		}

		//################################################################################
		public String ItsGraphTitle
		{
			get;
			set;
		}

		//################################################################################
		public String ItsMaxLabel
		{
			get;
			set;
		}

		//################################################################################
		public String ItsMinLabel
		{
			get;
			set;
		}

		//################################################################################
		public Boolean ItsShowAsPercentageFlag
		{
			// Only stored here; nothing in this class converts values to percentages when it is
			// set.
			get;
			set;
		}

		//################################################################################
		public String ItsUnitLabel
		{
			get;
			set;
		}
	}
}
