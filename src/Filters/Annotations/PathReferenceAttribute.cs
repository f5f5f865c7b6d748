using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Indicates that a parameter is a path to a file or a folder within a web project.
    /// Path can be relative or absolute, starting from web root (~).
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        /// <summary>
        /// Base path; null when not set.
        /// </summary>
        private string basePath;

        /// <summary>Gets the base path.</summary>
        [UsedImplicitly]
        public string BasePath
        {
            get { return basePath; }
            private set { basePath = value; }
        }
    }
}
