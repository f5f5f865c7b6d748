using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Which kinds of use a symbol marked as used implicitly gets.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
    }

    /// <summary>
    /// Which symbols the implicit use applies to: the marked one, its members, or both.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
    }
}
