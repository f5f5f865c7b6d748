using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Indicates that the marked method is used to notify that a property value has changed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        /// <summary>
        /// Name of the parameter that carries the property name; null if not set.
        /// </summary>
        private string parameterName;

        /// <summary>Gets the parameter name</summary>
        [UsedImplicitly]
        public string ParameterName
        {
            get { return parameterName; }
            private set { parameterName = value; }
        }
    }
}
