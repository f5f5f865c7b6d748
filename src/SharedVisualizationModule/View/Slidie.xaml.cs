/*
 * User control with a title, a size, a key/value range of doubles, a reset trigger, an
 * air-time-invalid flag and a list of presenters. Each input except the presenters has a
 * dependency property registered with no change callback. The same-named CLR properties are
 * separate auto-properties, so bound values stay in the property system, and code reading the CLR
 * properties sees only direct assignments.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for Slidie.xaml
    /// </summary>
    public partial class Slidie : UserControl
    {
        public Slidie()
        {
            InitializeComponent();
        }

		public static DependencyProperty PresentersProperty;

        public static readonly DependencyProperty AirTimeInvalidTextVisibilityFlagProperty =
           DependencyProperty.Register("AirTimeInvalidTextVisibilityFlag", typeof(bool), typeof(Slidie));

        public static readonly DependencyProperty RangeProperty =
            DependencyProperty.Register("Range", typeof(KeyValuePair<double, double>), typeof(Slidie));

        public static readonly DependencyProperty ResetTriggerProperty =
            DependencyProperty.Register("ResetTrigger", typeof(bool), typeof(Slidie));

        /// <summary>
        /// Only Size gets explicit metadata; its default is an empty 0 by 0 size.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register("Size", typeof(Size), typeof(Slidie), new PropertyMetadata(default(Size)));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Slidie));

        public bool AirTimeInvalidTextVisibilityFlag
        {
            get;
            set;
        }

        public IList<SharedVisualizationModule.ViewModel.AbstractPresenter> Presenters
        {
            get;
            set;
        }

        public bool ResetTrigger
        {
            get;
            set;
        }

        public Size Size
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }
	}
}
