// Stand-in for Unity's AudioSource (no sound): it keeps its clip, volume and play state; a clip ends after its length in real time.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        float vol = 1f;
        float clipPitch = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return vol; }
            set { vol = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return clipPitch; }
            set { clipPitch = value; }
        }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }

        void Update()
        {
            if (!isPlaying)
                return;
            time += Time.unscaledDeltaTime * clipPitch;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
