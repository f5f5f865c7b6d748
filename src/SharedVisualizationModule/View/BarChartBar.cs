/*
 * One bar of a chart: its key, its raw value, its value scaled for drawing, a brush for the bar
 * and the label of its unit.
 */
using Microsoft.Practices.Prism.ViewModel;
using System.Windows.Media;

namespace SharedVisualizationModule.View
{
	public class BarChartBar : NotificationObject
	{
		private double _actualValue;

		private SolidColorBrush _barColor;

		private double _key;

		private double _scaledValue;

		private string _unitLabel;

		public double ItsActualValue
		{
			get;
			set;
		}

		public SolidColorBrush ItsBarColor
		{
			get;
			set;
		}

		public double ItsKey
		{
			get;
			set;
		}

		public double ItsScaledValue
		{
			get;
			set;
		}

		public string ItsUnitLabel
		{
			get;
			set;
		}
	}
}
