using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// The view model of the breadcrumb that shows where in the tree the user is.
    /// </summary>
    [Export]
    public class BreadcrumbViewModel : NotificationObject
    {
    }
}
