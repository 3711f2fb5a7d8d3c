namespace CommonWorkFlow
{
    /// <summary>
    /// 无参回调
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// 一个参数回调
    /// </summary>
    public delegate void Callback<T>(T arg1);

    /// <summary>
    /// 两个参数回调
    /// </summary>
    public delegate void Callback<T, U>(T arg1, U arg2);

    /// <summary>
    /// 三个参数回调
    /// </summary>
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

    /// <summary>
    /// 四个参数回调
    /// </summary>
    public delegate void Callback<T, U, V, Y>(T arg1, U arg2, V arg3, Y arg4);
}
