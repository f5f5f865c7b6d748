/*
 * Holds a numeric minimum and maximum and derives their span.
 */
using System;
using System.Diagnostics.CodeAnalysis;

//########################################################################################
namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	public class ScalarDescriptor
	{
		//################################################################################
		private Double m_MaxValue;
		private Double m_MinValue;

		//################################################################################
		public Double ItsMaxValue
		{
			get;
			set;
		}

		//################################################################################
		public Double ItsMinValue
		{
			get;
			set;
		}

		//################################################################################
		public Double ItsRange
		{
			// Computed on each read, so it follows the current bounds: max 120 and min 20 give
			// 100, and a min above the max gives a negative range.
			get { return ItsMaxValue - ItsMinValue; }
		}
	}
}
