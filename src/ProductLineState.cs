/// <summary>
/// Product line states, where UPGRADE is 0 and is therefore the default value.
/// </summary>
public enum ProductLineState
{
    UPGRADE,
    MAX,
    UNLOCK,
    LOCK,
    RESET,
}
