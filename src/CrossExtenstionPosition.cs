/// <summary>
/// Five UI locations used to tag where a cross extension belongs.
/// </summary>
public enum CrossExtenstionPosition
{
    setting,
    diamond,
    signIn,
    hamsterIntroduction,
    Main,
}
