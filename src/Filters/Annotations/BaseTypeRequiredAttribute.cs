using System;

namespace Filters.Annotations
{
    /// <summary>
    /// When applied to an attribute, requires every type marked with that attribute
    /// to derive from the given base types.
    /// </summary>
    /// <example><code>
    /// [BaseTypeRequired(typeof(IPerson))]
    /// public class PersonAttribute: Attribute
    /// {
    /// }
    /// 
    /// [Person]      // warning: Type 'Foo' does not derive from 'IPerson'
    /// public class Foo
    /// { }
    ///                                                 
    /// [Person]      // ok
    /// public class Bar: IPerson
    /// { }
    /// </code></example>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true), BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <summary>
        /// Null until set inside the class; readers must allow for null or empty.
        /// </summary>
        private Type[] baseTypes;

        public BaseTypeRequiredAttribute(Type baseType)
        {
            BaseTypes = new[] { baseType };
        }

        /// <summary>Gets the required base types</summary>
        public Type[] BaseTypes
        {
            get { return baseTypes; }
            private set { baseTypes = value; }
        }
    }
}
