// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton animation that keeps the animation set
// on each track; there is no renderer.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation { get; internal set; }
    }

    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public IReadOnlyDictionary<int, TrackEntry> Tracks => tracks;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { Animation = animationName };
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        private AnimationState state;
        public AnimationState AnimationState => state ?? (state = new AnimationState());
    }
}
