using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Indicates that the marked method builds string by format pattern and (optional) arguments.
    /// Parameter, which contains format string, should be given in constructor.
    /// </summary>
    /// <example><code>
    /// [StringFormatMethod("message")]
    /// public void ShowError(string message, params object[] args) { /* do something */ }
    /// public void Foo() {
    ///   ShowError("Failed: {0}"); /* warning */
    /// }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <summary>
        /// Must equal the name of the format string parameter, or the warning shown in the example
        /// cannot be matched.
        /// </summary>
        private string formatParameterName;

        /// <summary>Gets format parameter name</summary>
        [UsedImplicitly]
        public string FormatParameterName
        {
            get { return formatParameterName; }
            private set { formatParameterName = value; }
        }
    }
}
