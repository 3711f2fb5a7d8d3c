using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Experience needed for each player level as strings, indexed by the stored level.
/// </summary>
public class LevelsData
{
    public List<string> data;
}
