/*
 * Describes one chart axis: the elements placed along it, where labels go, how tick marks are
 * drawn, its unit text, and its range as either numbers or times. All members are plain
 * auto-properties, so assigning them raises no change notification, and unset ones stay null or at
 * their enum default.
 */
using SharedVisualizationModule.ViewModel;
using System;
using System.Collections.Generic;

//########################################################################################
namespace SharedVisualizationModule.ViewModel
{
	//####################################################################################
	public class AxisDescriptor
	{
		//################################################################################
		public static Object ItsAxisDescriptorListLock;
		private List<AxisDescriptorElement> m_AxisDescriptorList;
		private AxisLabelPlacementEnumeration m_LabelPlacement;
		private ScalarDescriptor m_ScalarDescriptor;
		private AxisTickMarkEnumeration m_TickMarkControl;
		private TimeDescriptor m_TimeDescriptor;
		private string m_UnitString;

		//################################################################################
		public List<AxisDescriptorElement> ItsAxisDescriptorList
		{
			// The setter swaps the whole list, so code holding the old reference keeps reading the
			// old elements.
			get;
			set;
		}

		//################################################################################
		public AxisLabelPlacementEnumeration ItsLabelPlacment
		{
			get;
			set; 
		}

		//################################################################################
		public ScalarDescriptor ItsScalarDescriptor
		{
			// Nothing here requires the scalar or the time range to be set, so either may be null
			// when read.
			get;
			set;
		}

		//################################################################################
		public AxisTickMarkEnumeration ItsTickMarkControl
		{
			get;
			set;
		}

		//################################################################################
		public TimeDescriptor ItsTimeDescriptor
		{
			get;
			set;
		}

		//################################################################################
		public String ItsUnitString
		{
			get;
			set;
		}
	}
}
