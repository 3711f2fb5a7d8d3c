using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battery capacity per product line level as strings; level L reads row L-1.
/// </summary>
public class BatteryCapacityData
{
    public List<string> data;
}
