/*
 * Exported view that takes part in Prism's active-view tracking through IActiveAware. MEF supplies
 * a TreepieSelectorViewModel, which receives this view as ItsView and then becomes the
 * DataContext.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
	/// <summary>
	/// Interaction logic for SlidieComboView.xaml
	/// </summary>
	[Export]
	public partial class SlidieComboView : UserControl, IActiveAware
	{
		public SlidieComboView()
		{
			InitializeComponent();
		}

		private bool _isActive;

		public bool IsActive
		{
			get;
			set;
		}

		[Import]
		private TreepieSelectorViewModel TreepieSelectorViewModel
		{
			set
			{
				value.ItsView = this;
				DataContext = value;
			}
		}

		public event EventHandler IsActiveChanged;
	}
}
