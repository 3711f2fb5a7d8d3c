/// <summary>
/// Identifies which upgrade control a long click applies to.
/// </summary>
public enum ButtonLongClickPisition
{
    productlineUpgrade,
    productlineUpgradeX5,
    storageUpgrade,
}
