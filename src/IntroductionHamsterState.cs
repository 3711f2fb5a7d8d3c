/// <summary>
/// 图鉴倉鼠状态（hamsterIntroductionLevelList 的值）: 0 is locked, from canOpen up the entry's level.
/// </summary>
public static class IntroductionHamsterState
{
    public const int canOpen = 1;
}
