// Stand-in for Eazy Sound Manager (Hellmade.Sound): an audio device that keeps the audios, their ids, loop, pitch and the global volumes; it plays nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Hellmade.Sound
{
    /// <summary>
    /// Starts music, sounds and UI sounds, and gives each an id. One music plays at a time: a new
    /// music stops the others. An audio that does not loop stops once its clip's length has been
    /// played (in real time, faster at a higher pitch), and is then forgotten.
    /// </summary>
    public static class EazySoundManager
    {
        private static readonly Dictionary<int, Audio> audios = new Dictionary<int, Audio>();
        private static int nextId;

        public static float GlobalVolume = 1;
        public static float GlobalMusicVolume = 1;
        public static float GlobalSoundsVolume = 1;

        static EazySoundManager()
        {
            Player.FrameUpdate += Update;
        }

        public static int PlayMusic(AudioClip clip, float volume)
        {
            foreach (Audio audio in audios.Values)
            {
                if (audio.Type == Audio.AudioType.Music)
                {
                    audio.Stop();
                }
            }
            return Play(Audio.AudioType.Music, clip, true);
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Play(Audio.AudioType.Sound, clip, false);
        }

        public static int PlayUISound(AudioClip clip, float volume)
        {
            return Play(Audio.AudioType.UISound, clip, false);
        }

        public static Audio GetAudio(int audioID)
        {
            Audio audio;
            return audios.TryGetValue(audioID, out audio) ? audio : null;
        }

        private static int Play(Audio.AudioType type, AudioClip clip, bool loop)
        {
            Audio audio = new Audio(nextId++, type, clip, loop);
            audios.Add(audio.AudioID, audio);
            return audio.AudioID;
        }

        private static void Update()
        {
            List<int> stopped = new List<int>();
            foreach (Audio audio in audios.Values)
            {
                audio.Advance(Time.unscaledDeltaTime);
                if (!audio.IsPlaying)
                {
                    stopped.Add(audio.AudioID);
                }
            }
            foreach (int id in stopped)
            {
                audios.Remove(id);
            }
        }
    }

    /// <summary>
    /// One playing clip.
    /// </summary>
    public class Audio
    {
        public enum AudioType
        {
            Music,
            Sound,
            UISound,
        }

        private float time;

        public int AudioID { get; private set; }
        public AudioType Type { get; private set; }
        public AudioClip Clip { get; private set; }
        public bool Loop { get; set; }
        public float Pitch { get; set; }
        public bool IsPlaying { get; private set; }

        internal Audio(int audioID, AudioType type, AudioClip clip, bool loop)
        {
            AudioID = audioID;
            Type = type;
            Clip = clip;
            Loop = loop;
            Pitch = 1;
            IsPlaying = true;
        }

        public void Stop()
        {
            IsPlaying = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!IsPlaying)
            {
                return;
            }
            time += deltaTime * Pitch;
            float length = Clip != null ? Clip.length : 0;
            if (!Loop && time >= length)
            {
                IsPlaying = false;
            }
        }
    }
}
