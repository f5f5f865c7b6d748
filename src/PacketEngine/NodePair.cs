/// <summary>
/// Holds two TreeNode references, First and Second, as mutable fields.
/// </summary>
internal sealed class NodePair
{
  internal TreeNode First;
  internal TreeNode Second;
}
