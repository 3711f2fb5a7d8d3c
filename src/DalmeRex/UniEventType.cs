/// <summary>
/// Declares the game-wide event ids, a three-stage lock state for wheels, and the DalmeRex observer
/// contract that receives UniEventArgs.
/// </summary>
public enum UniEventType
{
    OnUpdateMoney,
    OnUpdateStock,
    OnUpdateExperience ,
    OnGameSaveBefore ,
    CashCollect,
    DeliverySpeedup,
    ConveyorSpeedup,
    OnLevelup ,
    OnProductLineUpgrade ,
    /// <summary>
    /// The explicit 10 makes the numbering jump, since the entries above take 0 through 8. No
    /// member has value 9, and the entries below continue as 11, 12 and so on.
    /// </summary>
    OnFlowGuide = 10,
    OnRandomBuffValueOn,
    OnProductLineUnlock ,
    OnRandomBuffSpeedOn ,
    OnStorageUpgrade ,
    OnRandombuffClick ,
    ProductLineReset ,
    OnLanguageChanged,
    OnProductLineUpgradeWithFive,
    OnUpdateDiamondCount,
    OnDontLeaveGun,
}

// 底盘状态枚举
public enum WheelState
{
    locked = 0, // 上锁
    readyTOUnlock = 1, // 准备解锁
    unlock = 2, // 解锁
}

namespace DalmeRex
{
    public interface IObserver
    {
        void UniEventHandler(UniEventArgs arg);
    }
}
