/// <summary>
/// 发送pk请求的仓鼠数据
/// </summary>
public struct PKHamsterData
{
    public int hamsterID;                   // 仓鼠ID
    public int icon_SpriteArrayIndex;       // 仓鼠Icon开关闭图片的Index 200以后开启
    public string hamsterName;              // 仓鼠名字
    public int pk_ai_level;                 // 仓鼠机器人等级
    public float personalRecordTime;        // 仓鼠个人记录
    public int championTimes;               // 已获得冠军次数

    /// <summary>
    /// All four daily counters are 0 in a default instance.
    /// </summary>
    public int dailyRemainPKTimes;          // 剩余PK次数
    public int dailyChangeRobotTimes;       // 更换对手次数
    public int dailyHadPKTimes;             // 已参与PK的次数
    public int dailyCanAddPKRemainTimes;    // 可增加PK的剩余次数

    public int intervalTime;                // 间隔时间
    /// <summary>
    /// Speed bounds are ints, while PKRobotHamsterJsonData keeps its time bounds as floats.
    /// </summary>
    public int pk_ai_speed_floor;           // 速度下限
    public int pk_ai_speed_ceil;            // 速度上限
}
