/*
 * Holds the limits and state used to lay out a chart's X (time) and Y (value) axes: fixed step
 * caps and a minimum label spacing, the pane size, and the X and Y axis descriptors with their
 * step values. Anyone can read the descriptors, but only this class can set them, while derived
 * types can set the step values.
 */
using System;

namespace SharedVisualizationModule.ViewModel
{
	public class AxesGenerator
	{
		private const Int32 MaxXSteps = 6;
		/// <summary>
		/// Tied to MaxXSteps: with 6 X steps the Y axis allows 8, so changing one moves both.
		/// </summary>
		private const Int32 MaxYSteps = MaxXSteps + 2;
		private const Int32 MinLabelStepPixels = 48;
		private Double m_PaneWidth;
		private Double m_PaneHeight;
		private AxisDescriptor m_XAxisDescriptor;
		private TimeSpan m_XAxisStepValue;
		private Double m_PaneValueMax;
		private AxisDescriptor m_YAxisDescriptor;
		private Double m_YAxisStepValue;
		private Double m_XAxisMinValue;

	    private double WidthInChars
	    {
	        get; set;
	    }

	    private double HeightInChars
	    {
	        get; set;
	    }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public AxisDescriptor ItsXAxisDescriptor
		{
			get; private set;
		}

		//####################################################################################
		protected TimeSpan ItsXAxisStepValue
		{
			get; set;
		}

	    private double PaneValueMax
	    {
	        get; set;
	    }

	    [System.Diagnostics.CodeAnalysis.SuppressMessage ( "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors" )]
		public AxisDescriptor ItsYAxisDescriptor
		{
			get; private set;
		}

		//####################################################################################
		protected Double ItsYAxisStepValue
		{
			get; set;
		}

	    private double PaneValueMin
	    {
	        get; set;
	    }
	}    
}
