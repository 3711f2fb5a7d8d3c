/*
 * Plain container holding a single list of strings in data, nothing more.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductionRateData
{
    public List<string> data;
}
