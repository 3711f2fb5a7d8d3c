/*
 * Keeps an AudioClip and a Hellmade.Sound Audio instance together in one serializable value.
 */
using Hellmade.Sound;
using UnityEngine;

namespace CommonWorkFlow.SoundManager {

    /// <summary>
    /// 音频数据及其播放参数结构体
    /// </summary>
    [System.Serializable]
    public struct SoundDemoAudioData
    {
        public AudioClip audioclip;
        public Audio audio;
    }
}
