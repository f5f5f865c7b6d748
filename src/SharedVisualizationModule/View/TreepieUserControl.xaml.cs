/*
 * Control that hosts a treepie made of Arc shapes and is driven through dependency properties.
 * Every registration uses FrameworkPropertyMetadata with AffectsRender. Each callback copies the
 * new value into a CLR auto-property named as registered, so a bound change both updates the
 * property that code reads and schedules a re-render. Several registrations carry names that
 * differ from their fields, and bindings follow the registered name.
 */
using Infrastructure.Enums;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace SharedVisualizationModule.View
{
	/// <summary>
	/// Interaction logic for TreepieUserControl.xaml
	/// </summary>
	public partial class TreepieUserControl : UserControl
	{
		public TreepieUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Registered as AirTimeInvalidTextVisibilityFlag, which is the name bindings use and the
		/// CLR property the callback sets; the field name drops the Flag suffix.
		/// </summary>
		public static readonly DependencyProperty AirTimeInvalidTextVisibilityProperty = DependencyProperty.Register("AirTimeInvalidTextVisibilityFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).AirTimeInvalidTextVisibilityFlag = (bool)e.NewValue;
		}));

		/// <summary>
		/// Defaults to null. The callback and the redraw fire only when a different List instance
		/// is assigned; adding or removing arcs in the current list fires neither.
		/// </summary>
		public static readonly DependencyProperty ArcListProperty = DependencyProperty.Register("ArcList", typeof(List<Arc>), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(List<Arc>), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).ArcList = (List<Arc>)e.NewValue;
		}));

		/// <summary>
		/// The field name mentions a left click, but the registration and the property it sets are
		/// both ArcSelected. The right-click field below likewise maps to HighlightedArc. Both
		/// default to null.
		/// </summary>
		public static readonly DependencyProperty ArcSelectedByLeftClickProperty = DependencyProperty.Register("ArcSelected", typeof(Arc), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(Arc), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).ArcSelected = (Arc)e.NewValue;
		}));

		public static readonly DependencyProperty ArcSelectedByRightClickProperty = DependencyProperty.Register("HighlightedArc", typeof(Arc), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(Arc), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).HighlightedArc = (Arc)e.NewValue;
		}));

		/// <summary>
		/// Registered as ArcVisibilityFlag; like every bool input here, it starts as false.
		/// </summary>
		public static readonly DependencyProperty ArcVisibilityProperty = DependencyProperty.Register("ArcVisibilityFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).ArcVisibilityFlag = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty AtHomeProperty = DependencyProperty.Register("AtHome", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).AtHome = (bool)e.NewValue;
		}));

		/// <summary>
		/// Registered under the Flag-suffixed name ClearOldTreepiesFlag;
		/// SplashTextVisibilityProperty below follows the same pattern.
		/// </summary>
		public static readonly DependencyProperty ClearOldTreepiesProperty = DependencyProperty.Register("ClearOldTreepiesFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).ClearOldTreepiesFlag = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty IsVisualizeTreepieFlagProperty = DependencyProperty.Register("IsVisualizeTreepieFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).IsVisualizeTreepieFlag = (bool)e.NewValue;
		}));

		/// <summary>
		/// Defaults to the point (0,0); TreepieRadius likewise starts at 0.
		/// </summary>
		public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin", typeof(Point), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).Origin = (Point)e.NewValue;
		}));

		/// <summary>
		/// SelectedTreepie and TreepieType are separate properties of the same enum type. Both
		/// start at the enum's zero value, and setting one does not change the other.
		/// </summary>
		public static readonly DependencyProperty SelectedTreepieProperty = DependencyProperty.Register("SelectedTreepie", typeof(TreepieTypeEnum), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(TreepieTypeEnum), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).SelectedTreepie = (TreepieTypeEnum)e.NewValue;
		}));

		public static readonly DependencyProperty SplashTextVisibilityProperty = DependencyProperty.Register("SplashTextVisibilityFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).SplashTextVisibilityFlag = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).Title = (string)e.NewValue;
		}));

		/// <summary>
		/// TorchTransfered keeps this spelling in both the registration and the CLR property, so
		/// bindings must spell it the same way.
		/// </summary>
		public static readonly DependencyProperty TorchTransferedProperty = DependencyProperty.Register("TorchTransfered", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).TorchTransfered = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty TreepieRadiusProperty = DependencyProperty.Register("TreepieRadius", typeof(double), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).TreepieRadius = (double)e.NewValue;
		}));

		public static readonly DependencyProperty TreepieTopAlignedFlagProperty = DependencyProperty.Register("TreepieTopAlignedFlag", typeof(bool), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).TreepieTopAlignedFlag = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty TreepieTypeProperty = DependencyProperty.Register("TreepieType", typeof(TreepieTypeEnum), typeof(TreepieUserControl), new FrameworkPropertyMetadata(default(TreepieTypeEnum), FrameworkPropertyMetadataOptions.AffectsRender, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((TreepieUserControl)d).TreepieType = (TreepieTypeEnum)e.NewValue;
		}));

		private const string BACK_ARROW_IMAGE_NAME = "backArrow";

		private Path _return;

		/// <summary>
		/// Two maps from int keys to double angle values, one for old angles and one for new, each
		/// owned by this control instance.
		/// </summary>
		private Dictionary<int, double> _arcToOldAngleDictionary;

		private Dictionary<int, double> _arcToNewAngleDictionary;

		private bool _displayModeView;

		private bool _userHasClickedAtLeastOnceFlag;

		public bool AirTimeInvalidTextVisibilityFlag
		{
			get;
			set;
		}

		public List<Arc> ArcList
		{
			get;
			set;
		}

		public Arc ArcSelected
		{
			get;
			set;
		}

		public bool ArcVisibilityFlag
		{
			get;
			set;
		}

		public bool AtHome
		{
			get;
			set;
		}

		public bool ClearOldTreepiesFlag
		{
			get;
			set;
		}

		public Arc HighlightedArc
		{
			get;
			set;
		}

		/// <summary>
		/// IsBigTreepieFlag and TextHeaderFontSize have no dependency property, so they cannot be
		/// binding targets, and changing them triggers no re-render.
		/// </summary>
		public bool IsBigTreepieFlag
		{
			get;
			set;
		}

		public bool IsVisualizeTreepieFlag
		{
			get;
			set;
		}

		public Point Origin
		{
			get;
			set;
		}

		public TreepieTypeEnum SelectedTreepie
		{
			get;
			set;
		}

		public bool SplashTextVisibilityFlag
		{
			get;
			set;
		}

		public double TextHeaderFontSize
		{
			get;
			set;
		}

		public string Title
		{
			get;
			set;
		}

		public bool TorchTransfered
		{
			get;
			set;
		}

		public double TreepieRadius
		{
			get;
			set;
		}

		public bool TreepieTopAlignedFlag
		{
			get;
			set;
		}

		public TreepieTypeEnum TreepieType
		{
			get;
			set;
		}
	}
}
