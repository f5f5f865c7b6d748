using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Should be used on attributes and causes resharper to not mark symbols marked with such attributes
    /// as being unused. Can be applied to attribute classes only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class MeansImplicitUseAttribute : Attribute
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
            get { return targetFlags;}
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
