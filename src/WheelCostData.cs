/*
 * Plain container with one string list named data and no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelCostData
{
    public List<string> data;
}
