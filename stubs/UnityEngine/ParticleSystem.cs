// Stand-in for Unity's ParticleSystem (no renderer): Play is called; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true)
        {
        }
    }
}
