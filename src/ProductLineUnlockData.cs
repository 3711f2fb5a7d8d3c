/*
 * Holds a list of strings in one public field, which stays null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductLineUnlockData
{
    public List<string> data;
}
