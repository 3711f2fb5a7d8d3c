/*
 * Three log severities: plain log, warning and error.
 */
using UnityEngine;

public enum Log_Type
{
    Log,
    Warning,
    Error
}
