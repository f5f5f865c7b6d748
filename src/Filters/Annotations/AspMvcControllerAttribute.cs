using System;

namespace Filters.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. Indicates that a parameter is an MVC controller.
    /// If applied to a method, the MVC controller name is calculated
    /// implicitly from the context (works with things the
    /// `System.Web.Mvc.Html.ChildActionExtensions.RenderAction(HtmlHelper,String,String)`)
    /// could call and accept.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcControllerAttribute : Attribute
    {
        /// <summary>
        /// Backs the controller name; set only inside the class.
        /// </summary>
        private string anonymousProperty;

        /// <summary>Gets the controller name.</summary>
        [UsedImplicitly]
        public string AnonymousProperty
        {
            get { return anonymousProperty; }
            private set { anonymousProperty = value; }
        }
    }
}
