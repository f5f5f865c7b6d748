using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Indicates that marked element should be localized or not
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        private bool required;

        /// <summary>
        /// Indicates whether the mark element should be localized
        /// </summary>
        [UsedImplicitly]
        public bool Required
        {
            get { return required; }
            private set { required = value; }
        }
    }
}
