/// <summary>
/// Growable list of ints that starts with 16 slots and doubles its array when full, so the 17th Add
/// copies into a 32-slot array. Add returns the index the value was stored at, ToArray copies only
/// the first Count items into a new array, and the indexer reads the backing array directly.
/// </summary>
internal sealed class IntList
{
  private int[] items;
  private int count;

  public IntList()
  {
    this.items = new int[16];
  }

  public int Add(int value)
  {
    if (this.count == this.items.Length)
    {
      int[] grown = new int[this.count * 2];
      System.Array.Copy(this.items, 0, grown, 0, this.count);
      this.items = grown;
    }
    this.items[this.count] = value;
    return this.count++;
  }

  public int[] ToArray()
  {
    int[] result = new int[this.count];
    System.Array.Copy(this.items, 0, result, 0, this.count);
    return result;
  }

  public int Count
  {
    get
    {
      return this.count;
    }
  }

  public int this[int index]
  {
    get
    {
      return this.items[index];
    }
  }
}
