// Stands in for the Spine runtime's AnimationState: it only holds the animation set on each
// track. Nothing is posed, mixed, timed or drawn, and no events are raised.
using System.Collections.Generic;

namespace Spine
{
    /// <summary>Holds the animation name and loop flag last set on each track.</summary>
    public class AnimationState
    {
        private readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> loops = new Dictionary<int, bool>();

        /// <summary>Sets the animation played on a track, replacing the one there.</summary>
        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            names[trackIndex] = animationName;
            loops[trackIndex] = loop;
        }

        /// <summary>Empties every track.</summary>
        public void ClearTracks()
        {
            names.Clear();
            loops.Clear();
        }
    }
}
