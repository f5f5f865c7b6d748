/*
 * Custom control with a start, an end and a center thumb. Minimum, Maximum, MinimumRangeSpan,
 * RangeStart, RangeEnd and TintColor are its public settings, and RangeChanged and
 * RangeChangeCompleted are its events. It keeps private references to its template parts and a
 * drag point for each thumb.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SharedVisualizationModule.View
{
	public class RangeSlider : Control
	{
		/// <summary>
		/// Template part names; each is paired by name with one of the private part fields below:
		/// three Thumbs, four Borders and one Canvas.
		/// </summary>
		private const string RANGE_CENTER_THUMB_NAME = "RangeCenterThumb";

		private const string RANGE_END_THUMB_NAME = "RangeEndThumb";

		private const string RANGE_START_THUMB_NAME = "RangeStartThumb";

		private const string SELECTED_RANGE_BORDER_NAME = "SelectedRangeBorder";

		private const string LEFT_FILL_BORDER_NAME = "LeftFillBorder";

		private Border _leftFillBorder;

		public static readonly DependencyProperty MaximumProperty;

		public static readonly DependencyProperty MinimumProperty;

		public static readonly DependencyProperty MinimumRangeSpanProperty;

		private Border _overlayBorder;

		private const string OVERLAY_BORDER_NAME = "OverlayBorder";

		private Canvas _overlayCanvas;

		private const string OVERLAY_CANVAS_NAME = "OverlayCanvas";

		private Thumb _rangeCenterThumb;

		public static readonly DependencyProperty RangeEndProperty;

		private Thumb _rangeEndThumb;

		public static readonly DependencyProperty RangeStartProperty;

		private Thumb _rangeStartThumb;

		private const string RIGHT_FILL_BORDER_NAME = "RightFillBorder";

		private Border _rightFillBorder;

		private Border _selectedRangeBorder;

		public static readonly DependencyProperty TintColorProperty;

		private Point _centerThumbDragPoint;

		private Point _endThumbDragPoint;

		private Point _startThumbDragPoint;

		private double _dragStartRangeStart;

		private double _dragStartRangeEnd;

		public double Maximum
		{
			get;
			set;
		}

		public double Minimum
		{
			get;
			set;
		}

		public double MinimumRangeSpan
		{
			get;
			set;
		}

		public double RangeEnd
		{
			get;
			set;
		}

		public double RangeStart
		{
			get;
			set;
		}

		/// <summary>
		/// Getter-only auto-properties, so they can be assigned only in a constructor or an
		/// initializer.
		/// </summary>
		public double HandleAdjustedRangeStart
		{
			get;
		}

		public double HandleAdjustedRangeEnd
		{
			get;
		}

		public SolidColorBrush TintColor
		{
			get;
			set;
		}

		public event EventHandler RangeChangeCompleted;

		public event EventHandler RangeChanged;
	}
}
