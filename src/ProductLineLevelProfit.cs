/*
 * Stores a fixed count of BigInteger values, read and written through a bounds-checked indexer.
 */
using UnityEngine;

public class ProductLineLevelProfit
{
    private BigInteger[] arr;
    private int count;

    public ProductLineLevelProfit(int _count)
    {
        this.count = _count;
        this.arr = new BigInteger[count];
    }

    public BigInteger this[int index]
    {
        get
        {
            // Indexes outside 0..count-1 read as zero (for example index 5 when count is 5), and
            // writes to them are ignored.
            if (index < 0 || index >= count)
            {
                return 0;
            }
            return arr[index];
        }
        set
        {
            if(index >= 0 && index < count)
            {
                arr[index] = value;
            }
        }
    }
}
