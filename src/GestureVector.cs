/// <summary>
/// Four gesture directions plus nullVector, which is the default zero value.
/// </summary>
public enum GestureVector
{
    nullVector,
    up,
    down,
    left,
    right,
}
