/*
 * Keeps ints in an array that starts at 16 slots and doubles when full; Add returns each value's
 * index, and ToArray copies out just the filled slots.
 */
using System;
using RalnoVan.WiFi;

struct IntPair
{
    public int First;
    public int Second;
}
class IntList
{
    int[] items;
    int count;

    public IntList()
    {
        items = new int[16];
    }

    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    public int Add(int value)
    {
        if (count == items.Length)
        {
            // Count equals the array length here, so 16 slots grow to 32, then 64.
            int[] grown = new int[count * 2];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        items[count] = value;
        return count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
