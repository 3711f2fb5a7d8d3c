// Stand-in for Unity's Renderer and SpriteRenderer (no renderer): they keep what the game sets on them.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Material material { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
