// Stand-in for UnityEngine.Animator and its controller types: parameters and a plain current state; no clip is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; } = string.Empty;
        public AnimatorControllerParameterType type { get; set; } = AnimatorControllerParameterType.Bool;
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    // an event a clip sends to the Animator's GameObject at a time of the clip (Unity's AnimationEvent, under another
    // name as the game has its own class of that name)
    [System.Serializable]
    public class ClipEvent
    {
        public float time;
        public string functionName;
        public string parameter;
    }

    public class AnimationClip : Object
    {
        private float m_Length;
        public bool loop;
        public List<ClipEvent> clipEvents = new List<ClipEvent>();

        public AnimationClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }

        internal static AnimationClip Named(string name, float length)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.m_Length = length;
            return clip;
        }
    }

    // A data file may give the controller its parameters, its clips (a state is named after its clip) and the
    // name of its default state.
    public class RuntimeAnimatorController : Object
    {
        internal AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        internal AnimationClip[] clips = new AnimationClip[0];
        internal string defaultState = "idle";

        protected RuntimeAnimatorController()
        {
        }

        public AnimationClip[] animationClips
        {
            get { return (AnimationClip[])clips.Clone(); }
        }

        internal AnimationClip Clip(string stateName)
        {
            foreach (AnimationClip c in clips)
            {
                if (c != null && c.name == stateName)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        private string m_Name;
        private float m_Length;
        private float m_NormalizedTime;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            m_Name = name;
            m_Length = length;
            m_NormalizedTime = normalizedTime;
        }

        public float length
        {
            get { return m_Length; }
        }

        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        /// <summary>
        /// Accepts only the bare state name or that name after "Base Layer."; Unity matches the
        /// name or full path of the active state on whatever layer it sits.
        /// </summary>
        public bool IsName(string name)
        {
            return name == m_Name || name == "Base Layer." + m_Name;
        }
    }

    public struct AnimatorClipInfo
    {
        private AnimationClip m_Clip;

        internal AnimatorClipInfo(AnimationClip clip)
        {
            m_Clip = clip;
        }

        public AnimationClip clip
        {
            get { return m_Clip; }
        }

        public float weight
        {
            // Always 1 in this stub, as one clip plays at a time; Unity gives the clip's blend
            // weight in the layer.
            get { return 1f; }
        }
    }

    // The current state: a trigger or Play enters the state of that name, and so does a bool set true when the
    // controller has a clip of that name; a state lasts its clip's length (one second when there is no clip), then
    // the animator rests in the state of the last bool set true that is still true, else the default state. The
    // player loop advances it each frame and its clip's events go to the GameObject by SendMessage.
    public sealed class Animator : Behaviour
    {
        private const float DefaultStateLength = 1f;
        private static readonly List<Animator> all = new List<Animator>();

        private readonly Dictionary<string, AnimatorControllerParameterType> setTypes = new Dictionary<string, AnimatorControllerParameterType>();
        private readonly List<string> setOrder = new List<string>();
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        private readonly List<string> trueBools = new List<string>();
        private readonly Dictionary<string, AnimationClip> madeClips = new Dictionary<string, AnimationClip>();
        private readonly Playback now = new Playback();

        // run-time state, held apart so that a copy made by Instantiate starts afresh
        private sealed class Playback
        {
            public float speed = 1f;
            public string state;
            public AnimationClip clip;
            public float time;
            public float firedUpTo = -1f;
        }

        public Animator()
        {
            all.Add(this);
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return now.speed; }
            set { now.speed = value; }
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> result = new List<AnimatorControllerParameter>();
                if (runtimeAnimatorController != null)
                {
                    result.AddRange(runtimeAnimatorController.parameters);
                }
                foreach (string name in setOrder)
                {
                    if (Listed(name) == null)
                    {
                        result.Add(new AnimatorControllerParameter { name = name, type = setTypes[name] });
                    }
                }
                return result.ToArray();
            }
        }

        private AnimatorControllerParameter Listed(string name)
        {
            if (runtimeAnimatorController == null)
            {
                return null;
            }
            foreach (AnimatorControllerParameter p in runtimeAnimatorController.parameters)
            {
                if (p != null && p.name == name)
                {
                    return p;
                }
            }
            return null;
        }

        private void Register(string name, AnimatorControllerParameterType type)
        {
            if (!setTypes.ContainsKey(name))
            {
                setOrder.Add(name);
            }
            setTypes[name] = type;
        }

        private float Value(string name, float listedDefault)
        {
            float v;
            if (values.TryGetValue(name, out v))
            {
                return v;
            }
            return listedDefault;
        }

        /// <summary>
        /// A name the controller does not list is added as a new parameter here, as in SetInteger,
        /// SetFloat and the trigger methods; Unity leaves such a name unset and logs a warning.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            Register(name, AnimatorControllerParameterType.Bool);
            bool was = GetBool(name);
            values[name] = value ? 1f : 0f;
            trueBools.Remove(name);
            if (value)
            {
                trueBools.Add(name);
                if (!was && runtimeAnimatorController != null && runtimeAnimatorController.Clip(name) != null)
                {
                    Enter(name);
                }
            }
            else if (was && now.state == name)
            {
                Rest();
            }
        }

        public bool GetBool(string name)
        {
            AnimatorControllerParameter p = Listed(name);
            return Value(name, p != null && p.defaultBool ? 1f : 0f) != 0f;
        }

        public void SetInteger(string name, int value)
        {
            Register(name, AnimatorControllerParameterType.Int);
            values[name] = value;
        }

        public int GetInteger(string name)
        {
            AnimatorControllerParameter p = Listed(name);
            return (int)Value(name, p != null ? p.defaultInt : 0);
        }

        public void SetFloat(string name, float value)
        {
            Register(name, AnimatorControllerParameterType.Float);
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            AnimatorControllerParameter p = Listed(name);
            return Value(name, p != null ? p.defaultFloat : 0f);
        }

        /// <summary>
        /// Enters the state named after the trigger at once; Unity only sets the parameter and
        /// leaves any change of state to the controller's transitions, which consume it.
        /// </summary>
        public void SetTrigger(string name)
        {
            Register(name, AnimatorControllerParameterType.Trigger);
            Enter(name);
        }

        /// <summary>
        /// Only registers the name; in Unity it clears a trigger not yet consumed, while here
        /// SetTrigger has already acted and there is nothing to clear.
        /// </summary>
        public void ResetTrigger(string name)
        {
            Register(name, AnimatorControllerParameterType.Trigger);
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        /// <summary>
        /// The layer is ignored, and a state the controller lacks is still entered with a made
        /// one-second clip, whereas Unity warns and keeps the current state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            now.time = normalizedTime * now.clip.length;
        }

        private void Enter(string stateName)
        {
            now.state = stateName;
            now.clip = Clip(stateName);
            now.time = 0f;
            now.firedUpTo = -1f;
        }

        // back to the resting state once a played state is over
        private void Rest()
        {
            string rest = trueBools.Count > 0 ? trueBools[trueBools.Count - 1] : (runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "idle");
            if (now.state != rest)
            {
                Enter(rest);
            }
        }

        private string CurrentState()
        {
            return now.state ?? (runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "idle");
        }

        private AnimationClip Clip(string stateName)
        {
            AnimationClip clip = runtimeAnimatorController != null ? runtimeAnimatorController.Clip(stateName) : null;
            if (clip != null && clip.length > 0f)
            {
                return clip;
            }
            if (!madeClips.TryGetValue(stateName, out clip))
            {
                clip = AnimationClip.Named(stateName, DefaultStateLength);
                madeClips[stateName] = clip;
            }
            return clip;
        }

        // one frame of animation for every running Animator: state time goes on in scaled time at its speed, the clip's
        // events fire as their times pass, and an ended state gives way to the resting one
        internal static void UpdateAll()
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToArray())
            {
                if (a.enabledValue && a.gameObject != null && !a.gameObject.isAsset && a.gameObject.activeInHierarchy)
                {
                    a.Tick(Time.deltaTime);
                }
            }
        }

        private void Tick(float delta)
        {
            if (now.state == null)
            {
                Rest();
            }
            AnimationClip clip = now.clip;
            string state = now.state;
            now.time += delta * now.speed;
            float upTo = clip.loop ? now.time : Mathf.Min(now.time, clip.length);
            foreach (ClipEvent e in clip.clipEvents.ToArray())
            {
                float t = e.time;
                while (t <= upTo)
                {
                    if (t > now.firedUpTo)
                    {
                        Messages.SendEvent(gameObject, e.functionName, e.parameter);
                        if (now.state != state || destroyed)
                        {
                            return;
                        }
                    }
                    if (!clip.loop || clip.length <= 0f)
                    {
                        break;
                    }
                    t += clip.length;
                }
            }
            now.firedUpTo = upTo;
            if (!clip.loop && now.time >= clip.length && !(trueBools.Count > 0 && trueBools[trueBools.Count - 1] == state))
            {
                Rest();
            }
        }

        /// <summary>
        /// The layer index is ignored: every layer reads the one current state, where Unity reports
        /// the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = CurrentState();
            float length = Clip(state).length;
            return new AnimatorStateInfo(state, length, length > 0f ? now.time / length : 0f);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[] { new AnimatorClipInfo(Clip(CurrentState())) };
        }
    }
}
