/*
 * Abstract WPF shape for one ring segment, placed by a center point, an inner and an outer radius,
 * a start angle and a wedge angle. A concrete arc supplies Shape's DefiningGeometry and the two
 * angle calculations, and may override the virtual color, flags and leaf distance. Bound values
 * arrive through dependency properties whose change callbacks copy them into plain
 * auto-properties, which the rest of the class reads. Only the percentage and the two angles, plus
 * the selected group type setter, request a redraw. An attached ArcData supplies the client count.
 */
using Filters.Services;
using Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
namespace SharedVisualizationModule
{
	public abstract class Arc : Shape
	{
		/// <summary>
		/// The callback copies each new bound value into the ItsCenterX auto-property; assigning
		/// ItsCenterX directly does not change the dependency property. Plain PropertyMetadata has
		/// no AffectsRender, so a new center does not schedule a redraw by itself, and the same
		/// holds for CenterY and both radii.
		/// </summary>
		public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("ItsCenterX", typeof(double), typeof(Arc), new PropertyMetadata(default(double), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsCenterX = (double)e.NewValue;
		}));

		public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("ItsCenterY", typeof(double), typeof(Arc), new PropertyMetadata(default(double), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsCenterY = (double)e.NewValue;
		}));

		public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register("ItsInnerRadius", typeof(double), typeof(Arc), new PropertyMetadata(default(double), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsInnerRadius = (double)e.NewValue;
		}));

		public static readonly DependencyProperty OuterRadiusProperty = DependencyProperty.Register("ItsOuterRadius", typeof(double), typeof(Arc), new PropertyMetadata(default(double), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsOuterRadius = (double)e.NewValue;
		}));

		/// <summary>
		/// Registered with AffectsRender but with no change callback, so a new value only triggers
		/// a redraw.
		/// </summary>
		public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("ItsPercentage", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsRender));

		private static readonly SolidColorBrush s_chunkTintBrush;

		/// <summary>
		/// Unlike the center and radius properties, a start or wedge angle change is both mirrored
		/// into the CLR property and forces a re-render, so each animated step redraws the arc.
		/// </summary>
		public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("ItsStartAngle", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsStartAngle = (double)e.NewValue;
		}));

		private static readonly SolidColorBrush s_chunkShadowTintBrush;

		public const float TINY_CHUNK_ANGLE = 1f;

		public static readonly DependencyProperty WedgeAngleProperty = DependencyProperty.Register("ItsWedgeAngle", typeof(double), typeof(Arc), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((Arc)d).ItsWedgeAngle = (double)e.NewValue;
		}));

		private IEventAggregator _aggregator;

		private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

		private ArcData _arcDataAssociatedWithThisArc;

		/// <summary>
		/// Starts at GroupType.VENUE rather than the enum default; ItsDepthFromPrecious compares
		/// against default(GroupType), so this starting value decides which branch that getter
		/// takes.
		/// </summary>
		private GroupType _currentlySelectedGroupType = GroupType.VENUE;

		private TreepieTypeEnum _currentTreepieType;

		public ArcData ItsArcData
		{
			get;
			private set;
		}

		public double ItsCenterX
		{
			get;
			set;
		}

		public double ItsCenterY
		{
			get;
			set;
		}

		public int ItsClientCount
		{
			get
			{
				// Zero while no ArcData is attached; otherwise the child count stored in that
				// ArcData.
				return (ItsArcData != null) ? ItsArcData.ItsChildrenCount : 0;
			}
		}

		public virtual Color ItsColor
		{
			get;
		}

		/// <summary>
		/// Returns 0 whenever a group type other than the enum default is selected. Otherwise it
		/// reads the count from a FilterObject DataContext: one with ItsFilterObjectCount 3 yields
		/// 3. Any other DataContext, including null, yields 0.
		/// </summary>
		public int ItsDepthFromPrecious
		{
			get
			{
				if (ItsSelectedGroupType != default(GroupType))
				{
					return 0;
				}
				if (DataContext is FilterObject)
				{
					FilterObject filterObject = (FilterObject)DataContext;
					return filterObject.ItsFilterObjectCount;
				}
				return 0;
			}
		}

		public virtual int ItsDistanceToLeafNode
		{
			get;
		}

		public virtual bool ItsDrawFlag
		{
			get;
		}

		public virtual bool ItsHasRootTokenInLineageFlag
		{
			get;
		}

		public virtual bool ItsHasTorchInLineageFlag
		{
			get;
		}

		public double ItsInnerRadius
		{
			get;
			set;
		}

		public virtual bool ItsIsSelectableFlag
		{
			get;
		}

		public double ItsOuterRadius
		{
			get;
			set;
		}

		public double ItsPercentage
		{
			get;
			private set;
		}

		/// <summary>
		/// Uses Hidden rather than Collapsed, so the element keeps its layout space; it is Visible
		/// when either lineage flag is true.
		/// </summary>
		public Visibility ItsSsidInfoVisibility
		{
			get
			{
				if (!ItsHasRootTokenInLineageFlag && !ItsHasTorchInLineageFlag)
				{
					return Visibility.Hidden;
				}
				return Visibility.Visible;
			}
		}

		public GroupType ItsSelectedGroupType
		{
			get
			{
				return _currentlySelectedGroupType;
			}
			set
			{
				_currentlySelectedGroupType = value;
				// Needed because the group type lives in a plain field, not a render-affecting
				// dependency property; without this call the arc would keep its old look until
				// something else redraws it.
				InvalidateVisual();
			}
		}

		public virtual double ItsStartAngle
		{
			get;
			set;
		}

		public virtual double ItsWedgeAngle
		{
			get;
			set;
		}

		public Infrastructure.Enums.TreepieTypeEnum ItsTreepieType
		{
			get
			{
				return _currentTreepieType;
			}
			set
			{
				_currentTreepieType = value;
			}
		}

		public abstract double CalculateStartAngle();

		public abstract double CalculateWedgeAngle();
	}
}
