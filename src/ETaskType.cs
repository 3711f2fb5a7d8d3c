/// <summary>
/// Task categories, from online time to counts of ADs, speedups and ufo.
/// </summary>
public enum ETaskType
{
    onlineTime,
    unlockHamster,
    levelupNum,
    batteryNum,
    ADsNum,
    speedUpNum,
    ufoNum,
}
