/*
 * Plain container with one list of strings named data and no logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductLineCostRate
{
    public List<string> data;
}
