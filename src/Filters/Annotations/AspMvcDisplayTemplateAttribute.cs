using System;

namespace Filters.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute. If applied to a parameter, indicates that the parameter
    /// is an MVC display template. If applied to a method, the MVC display template name is calculated
    /// implicitly using pattern "*DisplayTemplate. Use this attribute for custom wrappers similar to
    /// `System.Web.Mvc.Html.DisplayExtensions.DisplayForModel(HtmlHelper, String)`.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }
}
