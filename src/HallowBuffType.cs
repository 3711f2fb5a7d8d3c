/// <summary>
/// 万圣节商店商品类型; the values are HallowGoods' goodsType.
/// </summary>
public enum HallowBuffType
{
    AddMore_Money   = 0,    // 金币加成
    AddMore_exp     = 1,    // 经验加成
    Discount_Min    = 2,    // 升级折扣
}
