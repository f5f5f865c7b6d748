/*
 * Describes one labelled point on an axis: its position as a time or as a number, the label text,
 * and the value step to the next label.
 */
using SharedVisualizationModule.View;
using System;

//########################################################################################
namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	public class AxisDescriptorElement
	{
		//################################################################################
		private DateTime m_CenterTime;
		private Double m_CenterValue;
		private String m_LabelString;
		private Double m_ValueStepBetweenLabels;

		//################################################################################
		public DateTime ItsCenterTime
		{
			// The time and numeric centers are held side by side with nothing tying them together;
			// an unset one stays DateTime.MinValue or 0.
			get;
			set;
		}

		//################################################################################
		public Double ItsCenterValue
		{
			get;
			set;
		}

		//################################################################################
		public String ItsLabelString
		{
			get;
			set;
		}

		//################################################################################
		public Double ItsValueStepBetweenLabels
		{
			get;
			set;
		}
	}
}
