namespace CommonWorkFlow.SoundManager
{
    /// <summary>
    /// 通用音效名（music 下的 clip 名）
    /// </summary>
    public static class CommonSoundList
    {
        public const string se = "se";
    }
}
