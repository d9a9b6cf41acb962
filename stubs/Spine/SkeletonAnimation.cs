// Stands in for spine-unity's SkeletonAnimation component: it only carries an AnimationState.
// No skeleton data is loaded and nothing is drawn or updated.
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>A Spine skeleton on a GameObject; only its animation state is kept.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        /// <summary>The tracks' animations. Awake gives each copy its own state.</summary>
        public Spine.AnimationState state = new Spine.AnimationState();

        private void Awake()
        {
            state = new Spine.AnimationState();
        }
    }
}
