/// <summary>
/// Empty internal class; declares no members, state or behavior.
/// </summary>
internal class Module
{
}
