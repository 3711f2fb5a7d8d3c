// Stand-in for the Spine runtime (spine-csharp): AnimationState, TrackEntry and ExposedList<T>; keeps which animation plays on each track and its time.
namespace Spine
{
    /// <summary>
    /// A list whose backing array and count are open to the caller.
    /// </summary>
    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public ExposedList<T> Resize(int newSize)
        {
            if (newSize > Items.Length)
            {
                System.Array.Resize(ref Items, System.Math.Max(newSize, Items.Length * 2));
            }
            for (int i = newSize; i < Count; i++)
            {
                Items[i] = default(T);
            }
            Count = newSize;
            return this;
        }
    }

    /// <summary>
    /// One animation playing on one track. The skeleton data is not loaded here, so the entry knows
    /// its animation by name only.
    /// </summary>
    public class TrackEntry
    {
        internal string animationName;
        internal float trackTime;

        public override string ToString()
        {
            return animationName == null ? "<none>" : animationName;
        }
    }

    /// <summary>
    /// Plays animations on tracks: SetAnimation replaces what a track plays, Update advances the
    /// track times.
    /// </summary>
    public class AnimationState
    {
        private readonly ExposedList<TrackEntry> tracks = new ExposedList<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex >= tracks.Count)
            {
                tracks.Resize(trackIndex + 1);
            }
            TrackEntry entry = new TrackEntry();
            entry.animationName = animationName;
            tracks.Items[trackIndex] = entry;
            return entry;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks.Items[i];
                if (entry != null)
                {
                    entry.trackTime += delta;
                }
            }
        }
    }
}
