/*
 * Keeps a static table of audio clips loaded from the Resources folder "music", keyed by clip
 * name, and plays them through EazySoundManager as sounds, music or UI sounds. Awake fills the
 * table, so the play methods and getAudioLength find keys only after some instance has woken. Each
 * play stores the returned Audio on the clip's entry, and the music entry is also kept in
 * musicSound for pitch changes. The volume methods set EazySoundManager's global, music and sound
 * volumes and save each one to PlayerPrefs, which isAllVolumeOn reads back.
 */
using Hellmade.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow.SoundManager
{

    public class MSoundManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so every MSoundManager instance and every static caller share one table; the
        /// clip name is the only lookup key.
        /// </summary>
        static Dictionary<string, SoundDemoAudioData> soundDemoAudioDatas = new Dictionary<string, SoundDemoAudioData>();   
        static SoundDemoAudioData musicSound;

        private void Awake()
        {
            AddAllSoundDemoAudioData();
        }


        /// <summary>
        /// 读取 SoundDemoAudioData
        /// </summary>
        public static void AddAllSoundDemoAudioData()
        {
            AudioClip[] clips = Resources.LoadAll<AudioClip>("music");

            for (int i = 0; i < clips.Length; i++)
            {
                SoundDemoAudioData audioData;
                audioData = new SoundDemoAudioData();
                audioData.audioclip = clips[i];
                // Set by key, so a second load into this static dictionary (a second Awake) replaces
                // the entries instead of throwing on the repeated key.
                soundDemoAudioDatas[clips[i].name] = audioData;
            }
        }

        /// <summary>
        /// An unknown key logs an error and plays nothing; otherwise the Audio for the new id is
        /// stored on the entry and the entry is written back under the same key.
        /// </summary>
        public static void PlaySound(string _strID, float vol = 1)
        {
            if (!soundDemoAudioDatas.ContainsKey(_strID))
            {
                Debug.LogError("音乐列表不存在Key:" + _strID);
                return;
            }
            SoundDemoAudioData audioData = soundDemoAudioDatas[_strID];
            int audioID = EazySoundManager.PlaySound(audioData.audioclip, vol);
            audioData.audio = EazySoundManager.GetAudio(audioID);
            soundDemoAudioDatas[_strID] = audioData;

        }

        public static void PlayMusic(string _strID, float vol = 1, bool isloop = true)
        {
            if (!soundDemoAudioDatas.ContainsKey(_strID))
            {
                Debug.LogError("音乐列表不存在Key:" + _strID);
                return;
            }
            // Remembered separately so ChangeMusicPitch can reach the most recently started music
            // without a key.
            musicSound = soundDemoAudioDatas[_strID];
           
            int audioID = EazySoundManager.PlayMusic(musicSound.audioclip, vol);
            musicSound.audio = EazySoundManager.GetAudio(audioID);
            musicSound.audio.Loop = isloop;
            soundDemoAudioDatas[_strID] = musicSound;

        }

        public static void ChangeMusicPitch(float picth)
        {
            // Only the audio from the last successful PlayMusic call is changed; while that
            // reference is null nothing happens.
            if (musicSound.audio != null)
            {
                musicSound.audio.Pitch = picth;
            }
        }

        public static void PlayUISound(string _strID, float vol = 1)
        {


            // Unlike PlaySound there is no ContainsKey check, so an unknown key throws
            // KeyNotFoundException instead of logging.
            SoundDemoAudioData audioData = soundDemoAudioDatas[_strID];
            int audioID = EazySoundManager.PlayUISound(audioData.audioclip, vol);
            audioData.audio = EazySoundManager.GetAudio(audioID);
            soundDemoAudioDatas[_strID] = audioData;


        }

        /// <summary>
        /// 获取音频的长度
        /// </summary>
        /// <param name="_strID">Выберите аудио</param>
        /// <returns></returns>
        public static float getAudioLength(string _strID)
        {

            // AudioClip.length is in seconds; an unknown key throws KeyNotFoundException.
            return soundDemoAudioDatas[_strID].audioclip.length;
        }



        //-------------开关BGM-------------
        /// <summary>
        /// 关闭全部声音
        /// </summary>
        public static void StopAllSound()
        {

            // Each call also writes its key to PlayerPrefs, so muting is saved, and afterwards
            // isAllVolumeOn returns false because GlobalVolume is stored as 0.
            GlobalVolumeChanged(0);
            GlobalMusicVolumeChanged(0);
            GlobalSoundVolumeChanged(0);

        }

        public static void OpenAllSound()
        {
            GlobalVolumeChanged(1);
            GlobalMusicVolumeChanged(1);
            GlobalSoundVolumeChanged(1);


        }

        public static void SwitchBGM(float value)
        {

            GlobalMusicVolumeChanged(value);

        }
        public static void SwitchSound(float value)
        {

            GlobalSoundVolumeChanged(value);

        }
      


        /// <summary>
        /// 全局音量变化0~1
        /// </summary>
        public static void GlobalVolumeChanged(float _value)
        {
            
            EazySoundManager.GlobalVolume = _value;
            // PlayerPrefs keeps the value between sessions; of the three keys, only this one is
            // read back, by isAllVolumeOn.
            PlayerPrefs.SetFloat("GlobalVolume", _value);
            
        }
        /// <summary>
        /// 背景音量变化0~1
        /// </summary>
        public static void GlobalMusicVolumeChanged(float _value )
        {
            
            EazySoundManager.GlobalMusicVolume = _value;
            PlayerPrefs.SetFloat("GlobalBGM", _value);
           
        }
        /// <summary>
        /// 音效音量变化0~1
        /// </summary>
        public static void GlobalSoundVolumeChanged(float _value)
        {
            
            EazySoundManager.GlobalSoundsVolume = _value;
            PlayerPrefs.SetFloat("GlobalSound", _value);
        }


        /// <summary>
        /// 是否音乐开启
        /// </summary>
        public static bool isAllVolumeOn()
        {
            // Only an exact 1 counts as on; before any volume is saved the sound plays at full
            // volume, so a missing key reads as 1.
            return PlayerPrefs.GetFloat("GlobalVolume", 1) == 1 ? true : false;//全局音量为 1 - 开 。。
        }






    }
}
