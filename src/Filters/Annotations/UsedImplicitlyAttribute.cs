using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Indicates that the marked symbol is used implicitly
    /// (e.g. via reflection, in external library).
    /// If applied to a type, all type members should be considered to be used.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
        /// <summary>
        /// Both flag fields default to their zero value when not set.
        /// </summary>
        private ImplicitUseTargetFlags targetFlags;
        private ImplicitUseKindFlags useKindFlags;

        /// <summary>
        /// Target flags
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags
        {
            get { return targetFlags; }
            private set { targetFlags = value; }
        }

        /// <summary>
        /// Access flags
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags
        {
            get { return useKindFlags; }
            private set { useKindFlags = value; }
        }
    }
}
