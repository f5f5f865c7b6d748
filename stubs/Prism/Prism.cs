// Stand-in for Prism 4 (Microsoft.Practices.Prism), which the package registry does not serve: the
// members that this project's files call, each doing the plain work that its name says.
using System;
using System.ComponentModel;

namespace Microsoft.Practices.Prism.ViewModel
{
    /// <summary>
    /// Base class for objects that tell bindings when a property changes.
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// The command type that a view model holds.
    /// </summary>
    public class DelegateCommand<T>
    {
    }
}

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>
    /// A module that the shell initializes once it is loaded.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Prism
{
    /// <summary>
    /// An object that knows whether it is the active one in its region.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
