/// <summary>
/// 万圣节的monster类型
/// </summary>
public enum HallowItemType
{
    /// <summary>
    /// Values are explicit, 0 to 2, so reordering the members keeps each one's number.
    /// </summary>
    Bat     = 0,
    Ghonst  = 1,
    Pumpkin = 2,
}
