/// <summary>
/// Guide trigger kinds keyed by gameplay action, with UnKonw at -1 for no known condition.
/// </summary>
public enum ConditionGuideType
{
    UnKonw      = -1,
    LevelUp     = 0,
    StorageUp   = 1,
    RandomBuff  = 2, // 随机buff
    ProductLineUp = 3,
    UnlockWheel = 4,
    UnlockProductLine = 5,
}
