/// <summary>
/// Pair of int positions, Start and End, copied by value because it is a struct.
/// </summary>
internal struct Span
{
  public int Start;
  public int End;
}
