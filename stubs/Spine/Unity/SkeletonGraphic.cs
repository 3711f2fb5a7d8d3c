// Stand-in for spine-unity (Spine.Unity): SkeletonGraphic and SkeletonDataAsset; a renderer that keeps its animation state and draws nothing.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>
    /// The skeleton data of a Spine export. Blank here: no animations are loaded from it.
    /// </summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    /// <summary>
    /// A UI skeleton. Initialize builds the animation state from skeletonDataAsset (none without
    /// one); Update advances it by the frame time times timeScale while enabled.
    /// </summary>
    public class SkeletonGraphic : MonoBehaviour, IAnimationStateComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public float timeScale = 1f;

        private AnimationState state;

        public AnimationState AnimationState
        {
            get { return state; }
        }

        public void Initialize(bool overwrite)
        {
            if (state != null && !overwrite)
            {
                return;
            }
            state = null;
            if (skeletonDataAsset == null)
            {
                return;
            }
            state = new AnimationState();
        }

        private void Awake()
        {
            Initialize(false);
        }

        private void Update()
        {
            if (state != null)
            {
                state.Update(Time.deltaTime * timeScale);
            }
        }
    }
}
