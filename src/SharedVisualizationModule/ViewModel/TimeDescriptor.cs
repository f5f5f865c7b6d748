/*
 * Holds a start and end time and derives the span between them.
 */
using System;

//########################################################################################
namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	public class TimeDescriptor
	{
		//################################################################################
		private DateTime m_MaxValue;
		private DateTime m_MinValue;

		//################################################################################
		public DateTime ItsMaxValue
		{
			get;
			set;
		}

		//################################################################################
		public DateTime ItsMinValue
		{
			get;
			set;
		}

		//################################################################################
		public TimeSpan ItsRange
		{
			// Computed on each read: 10:00 to 10:05 gives five minutes, a reversed pair gives a
			// negative TimeSpan, and two unset values give zero.
			get { return ItsMaxValue - ItsMinValue; }
		}
	}
}
