/// <summary>
/// Binary tree node holding a leaf flag, a ushort code, and left and right children.
/// </summary>
internal sealed class TreeNode
{
  internal bool IsLeaf;
  internal ushort Code;
  internal TreeNode Left;
  internal TreeNode Right;
}
