/// <summary>
/// Three hamster book effects: more gold, more experience, and level-up count.
/// </summary>
public enum HamsterBookType
{
    moreGold,
    moreExp,
    levelupCount,
}
