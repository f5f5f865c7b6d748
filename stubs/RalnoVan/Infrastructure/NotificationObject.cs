// Stand-in for the maker's shared infrastructure library (RalnoVan.Infrastructure.ViewModels and
// RalnoVan.Infrastructure.Properties), which cannot be had: the view-model base class and the
// annotation it checks.
using System;
using System.Reflection;

namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    /// Marks a member whose value must never be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}

namespace RalnoVan.Infrastructure.ViewModels
{
    using RalnoVan.Infrastructure.Properties;

    /// <summary>
    /// Prism's NotificationObject with the view that shows the object and a check of its
    /// properties.
    /// </summary>
    public abstract class NotificationObject : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        public object ItsView { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Throws when a property marked NotNull holds null.
        /// </summary>
        public void ValidateProperties()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.IsDefined(typeof(NotNullAttribute)) && property.GetIndexParameters().Length == 0 && property.CanRead
                    && property.GetValue(this) == null)
                {
                    throw new InvalidOperationException(GetType().Name + "." + property.Name + " must not be null");
                }
            }
        }
    }
}
