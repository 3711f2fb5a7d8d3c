using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multiplier per reset count of a product line.
/// </summary>
public class ProductLineResetRate
{
    public List<int> data;
}
