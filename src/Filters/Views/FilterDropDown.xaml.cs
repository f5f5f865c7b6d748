/*
 * Code-behind for a drop-down user control that exposes a LabelText dependency property for its
 * label.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Filters.Views
{
    /// <summary>
    /// Interaction logic for FilterDropDown.xaml
    /// </summary>
    public partial class FilterDropDown : UserControl
    {
        /// <summary>
        /// It is registered with no metadata, so its default is null and no change callback runs.
        /// </summary>
        public static DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(FilterDropDown));

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }
    }
}
