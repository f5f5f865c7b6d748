/*
 * Header tab element exported under IHeaderTabElement rather than its own type, so consumers
 * import it by that interface. ItsTag holds any object in a private field. The imported view model
 * gets a back reference to this view and is validated before it becomes the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Filters.Models;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for BreadcrumbUserControl.xaml
    /// </summary>
    [Export(typeof(IHeaderTabElement))]
    public partial class BreadcrumbUserControl : UserControl, IHeaderTabElement
    {
        public BreadcrumbUserControl()
        {
            InitializeComponent();
        }

        private object _tag;

        public object ItsTag
        {
            get { return _tag; }
            set
            {
                _tag = value;
            }
        }

        [Import]
        private BreadcrumbViewModel ViewModel
        {
            set
            {
                value.ItsView = this;
                value.ValidateProperties();
                DataContext = value;
            }
        }
    }
}
