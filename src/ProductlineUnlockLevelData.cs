using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player level each product line unlocks at, one string per line index.
/// </summary>
public class ProductlineUnlockLevelData
{
    public List<string> data;
}
