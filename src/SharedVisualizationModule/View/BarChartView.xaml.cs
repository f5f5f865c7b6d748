/*
 * Bar chart control that takes its inputs as dependency properties and gets its view model from
 * MEF. Each change callback copies the bound value into a same-named CLR auto-property.
 * BarChartHeight is the exception: its wrapper reads and writes the property system directly. When
 * MEF sets the view model, the view gives it a back reference, lets it validate and then becomes
 * its DataContext.
 */
using RalnoVan.Infrastructure.ViewModels;
using SharedVisualizationModule.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
	/// <summary>
	/// Interaction logic for BarChartView.xaml
	/// </summary>
	public partial class BarChartView : UserControl
	{
		public BarChartView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Stored as text with the default "278", and the only input here whose wrapper goes
		/// straight to GetValue/SetValue.
		/// </summary>
		public static readonly DependencyProperty BarChartHeightProperty = DependencyProperty.Register("BarChartHeight", typeof(string), typeof(BarChartView), new PropertyMetadata("278"));

		/// <summary>
		/// PropertyMetadata built from only a callback leaves the default at null. The callback
		/// fires only when a new dictionary instance is assigned, not when entries of the current
		/// one change.
		/// </summary>
		public static readonly DependencyProperty DataDictionaryProperty = DependencyProperty.Register("DataDictionary", typeof(Dictionary<double, double>), typeof(BarChartView), new PropertyMetadata(delegate(DependencyObject control, DependencyPropertyChangedEventArgs e)
		{
			((BarChartView)control).DataDictionary = (Dictionary<double, double>)e.NewValue;
		}));

		public static readonly DependencyProperty DisplayableDataCollectionProperty = DependencyProperty.Register("DisplayableDataCollection", typeof(ObservableCollection<BarChartBar>), typeof(BarChartView), new PropertyMetadata(delegate(DependencyObject control, DependencyPropertyChangedEventArgs e)
		{
			((BarChartView)control).DisplayableDataCollection = (ObservableCollection<BarChartBar>)e.NewValue;
		}));

		public static readonly DependencyProperty GraphTitleProperty = DependencyProperty.Register("GraphTitle", typeof(string), typeof(BarChartView), new PropertyMetadata(default(string), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BarChartView)d).GraphTitle = (string)e.NewValue;
		}));

		/// <summary>
		/// No default is given, so the value starts as false.
		/// </summary>
		public static readonly DependencyProperty ShowAsPercentageProperty = DependencyProperty.Register("ShowAsPercentage", typeof(bool), typeof(BarChartView), new PropertyMetadata(delegate(DependencyObject control, DependencyPropertyChangedEventArgs e)
		{
			((BarChartView)control).ShowAsPercentage = (bool)e.NewValue;
		}));

		public static readonly DependencyProperty UnitLabelProperty = DependencyProperty.Register("UnitLabel", typeof(string), typeof(BarChartView), new PropertyMetadata(default(string), delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((BarChartView)d).UnitLabel = (string)e.NewValue;
		}));

		public string BarChartHeight
		{
			get { return (string)GetValue(BarChartHeightProperty); }
			set { SetValue(BarChartHeightProperty, value); }
		}

		public Dictionary<double, double> DataDictionary
		{
			get;
			set;
		}

		public ObservableCollection<BarChartBar> DisplayableDataCollection
		{
			get;
			set;
		}

		public string GraphTitle
		{
			get;
			set;
		}

		public bool ShowAsPercentage
		{
			get;
			set;
		}

		public string UnitLabel
		{
			get;
			set;
		}

		[Import]
		private BarChartViewModel ViewModel
		{
			set
			{
				// The back reference is set before ValidateProperties, and DataContext is assigned
				// last, so bindings first see the view model after both steps have run.
				value.ItsView = this;
				value.ValidateProperties();
				DataContext = value;
			}
		}
	}
}
