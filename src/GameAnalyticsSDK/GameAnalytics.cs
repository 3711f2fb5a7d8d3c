using UnityEngine;
#if UNITY_IOS || UNITY_IPHONE
#endif

namespace GameAnalyticsSDK
{
    /// <summary>
    /// ga资源流向的枚举值
    /// </summary>
    public enum GAResourceFlowType
    {
        Undefined,  // 未定义数据
        Source,     // 资源获取
        Sink        // 资源消费
    }

    /// <summary>
    /// ga性别的枚举值
    /// </summary>
    public enum GAGender
    {
        Undefined,  // 未定义
        male,       // 男性
        female      // 女性
    }

    /// <summary>
    /// ga错误等级的枚举值
    /// </summary>
    public enum GAErrorSeverity
    {
        Undefined,  // 未定义
        Debug,      // debug
        Info,       // 信息
        Warning,    // 警告
        Error,      // 报错
        Critical    // 至关重要的
    }

    /// <summary>
    /// ga进度状态的枚举值
    /// </summary>
    public enum GAProgressionStatus
    {
        Undefined,  // 未定据
        Start,      // 开始
        Complete,   // 完成
        Fail        // 失败
    }
}
