// Stand-in for Unity's art and sound assets (Material, Shader, Texture, Sprite, Font, AudioClip): state only, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        protected Shader()
        {
        }

        // The project's shaders were never written: each name gives one blank shader.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        protected Material()
        {
        }

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : string.Empty;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 v;
            return offsets.TryGetValue(name, out v) ? v : Vector2.zero;
        }
    }

    public class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public class Sprite : Object
    {
        protected Sprite()
        {
        }
        public Rect rect { get; private set; }
    }

    public class Font : Object
    {
    }

    // No sound data: a blank clip is 0 s long.
    public class AudioClip : Object
    {
        protected AudioClip()
        {
        }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
    }
}
