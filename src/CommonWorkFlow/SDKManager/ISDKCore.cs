namespace CommonWorkFlow.SDKManager
{
    /// <summary>
    /// SDK管理接口
    /// </summary>
    public interface ISupervisorCore
    {
        /// <summary>
        /// SDK初始化
        /// </summary>
        void init();

        /// <summary>
        /// SDK部署平台
        /// </summary>
        void DeployPlatform();

        /// <summary>
        /// SDK部署功能函数
        /// </summary>
        void DeployUsefullFunc();
        /// <summary>
        /// SDK部署统计函数使用
        /// </summary>
        void DeployStatistical();
    }


    /// <summary>
    /// 交互单元接口
    /// </summary>
    public interface IinteractionEntity
    {
        /// <summary>
        /// 初始化
        /// </summary>
        void init();

        /// <summary>
        /// 调用sdk功能函数
        /// </summary>
        /// <param name="Funcname"></param>
        /// <param name="args"></param>
        void InvokeSDKFunc(string Funcname, params object[] args);

        /// <summary>
        /// 播报消息
        /// </summary>
        /// <param name="json"></param>
        void ReceiveMessage(string json);

        /// <summary>
        /// 部署事件，无回调参数
        /// </summary>
        /// <param name="Funcname"></param>
        /// <param name="args"></param>
        void DeployFunc(string Funcname, params object[] args);

        /// <summary>
        /// 部署事件，有回调参数
        /// </summary>
        /// <param name="Funcname"></param>
        /// <param name="_cb"></param>
        /// <param name="args"></param>
        void DeployFunc(string Funcname, Callback<SimpleJson.JsonObject> _cb, params object[] args);
    }
}
