// Plain stand-in for Unity's animation: Animator holds its trigger and integer parameters and
// reports a state of length 0; the events of the clip it plays on enabling (a view's
// `events=[Method@seconds, ...]`) and of the clip a trigger enters (`trigger:Method@seconds`) are
// sent to its object as the clip's time passes. Animation holds the clip it plays and each state's
// speed. Nothing moves and no other state machine runs.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>The state an Animator reports; it has no clip, so its length is 0.</summary>
    public struct AnimatorStateInfo
    {
        /// <summary>Always 0: no clip is played.</summary>
        public float length
        {
            get { return 0f; }
        }
    }

    /// <summary>Holds the parameters set on it and sends the events of the clip it plays on enabling.</summary>
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        internal readonly List<string> triggers = new List<string>();

        /// <summary>
        /// The events of the clip played on enabling, each "Method@seconds", and of the clip a
        /// trigger enters, each "trigger:Method@seconds".
        /// </summary>
        [SerializeField]
        private List<string> events = new List<string>();

        private float clipTime = -1f;

        /// <summary>The trigger whose clip plays, and its time; null while none was set.</summary>
        private string triggerClip;

        private float triggerTime = -1f;

        /// <summary>Advances the played clips by the scaled frame time and sends the events passed.</summary>
        internal void Tick()
        {
            if (events.Count == 0 || isDestroyed)
            {
                return;
            }
            if (!isActiveAndEnabled)
            {
                clipTime = -1f;
                return;
            }
            float from = clipTime;
            clipTime = from < 0f ? 0f : from + Time.deltaTime;
            Send("", from, clipTime);
            if (triggerClip != null)
            {
                from = triggerTime;
                triggerTime = from < 0f ? 0f : from + Time.deltaTime;
                Send(triggerClip, from, triggerTime);
            }
        }

        /// <summary>Sends the events of the clip (named by its trigger, "" on enabling) timed after from, up to to.</summary>
        private void Send(string clip, float from, float to)
        {
            foreach (string e in events.ToArray())
            {
                int colon = e.IndexOf(':');
                if ((colon < 0 ? "" : e.Substring(0, colon).Trim()) != clip)
                {
                    continue;
                }
                string method = e.Substring(colon + 1);
                int at = method.IndexOf('@');
                float time = at < 0 ? 0f : float.Parse(method.Substring(at + 1), CultureInfo.InvariantCulture);
                if (time > from && time <= to)
                {
                    gameObject.SendMessage(at < 0 ? method.Trim() : method.Substring(0, at).Trim());
                }
            }
        }

        /// <summary>Holds the trigger; the clip it enters starts playing at the next frame.</summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            triggerClip = name;
            triggerTime = -1f;
        }

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    /// <summary>One clip of an Animation; only its speed is held.</summary>
    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    /// <summary>An animation asset; it has no curves here.</summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>Play and CrossFade set the clip name and isPlaying; the indexer gives a state per name.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        [SerializeField]
        private AnimationClip clipValue;

        /// <summary>The default clip; a blank one named "Default" when none was given.</summary>
        public AnimationClip clip
        {
            get { return clipValue ?? (clipValue = new AnimationClip { name = "Default" }); }
            set { clipValue = value; }
        }

        /// <summary>The name of the clip last played.</summary>
        internal string playing;

        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    states[name] = state = new AnimationState();
                }
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing = animation;
            isPlaying = true;
            return true;
        }

        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }
    }
}
