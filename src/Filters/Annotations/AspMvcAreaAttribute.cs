using System;

namespace Filters.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC area.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcAreaAttribute : PathReferenceAttribute
    {
        /// <summary>
        /// Backs the area name; set only inside the class.
        /// </summary>
        private string anonymousProperty;

        /// <summary>
        /// Gets the area name.
        /// </summary>
        [UsedImplicitly]
        public string AnonymousProperty
        {
            get { return anonymousProperty; }
            private set { anonymousProperty = value; }
        }
    }
}
