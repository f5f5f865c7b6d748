/*
 * Title control whose Title dependency property defaults to an empty string. Its callback copies
 * each changed value into the plain Title property, which stays null until the first change
 * arrives.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for TreepieTitleUserControl.xaml
    /// </summary>
    public partial class TreepieTitleUserControl : UserControl
    {
        public TreepieTitleUserControl()
        {
            InitializeComponent();
        }

        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string),
          typeof(TreepieTitleUserControl), new FrameworkPropertyMetadata(String.Empty,
            (s, e) => { ((TreepieTitleUserControl)s).Title = (string)e.NewValue; }
            ));

        public string Title { get; set; }
    }
}
