/*
 * Abstract base for SDK setup components: subclasses supply init and the three deploy steps, and
 * can use the Android handler field held here.
 */
using UnityEngine;

namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// SDK管理基类，子类实现各平台的部署
    /// </summary>
    public abstract class SDKSupervisor : MonoBehaviour, ISupervisorCore
    {
        /// <summary>
        /// 安卓端SDK的交互单元
        /// </summary>
        protected AndroidSDKMsgHandler _androidSDKMsgHandler;

        public abstract void init();

        public abstract void DeployPlatform();

        public abstract void DeployUsefullFunc();

        public abstract void DeployStatistical();
    }
}
