using System;

namespace Filters.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter
    /// is an MVC action. If applied to a method, the MVC action name is calculated
    /// implicitly from the context. Use this attribute for custom wrappers similar to
    /// `System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper, String)`.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcActionAttribute : Attribute
    {
        /// <summary>
        /// Backs the action name; set only inside the class.
        /// </summary>
        private string anonymousProperty;

        /// <summary>Gets the action name.</summary>
        [UsedImplicitly]
        public string AnonymousProperty
        {
            get { return anonymousProperty; }
            private set { anonymousProperty = value; }
        }
    }
}
