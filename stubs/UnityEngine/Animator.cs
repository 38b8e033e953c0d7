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

    public class AnimationClip : Object
    {
        private float m_Length;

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
            get { return 1f; }
        }
    }

    // The current state: one entered by Play or by a trigger (named after it) lasts its clip's length, one second
    // when the controller has no clip of that name; then the animator rests in the state named after the last bool
    // set true that is still true, else in the controller's default state.
    public sealed class Animator : Behaviour
    {
        private const float DefaultStateLength = 1f;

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
            public float length;
            public float time;
            public float lastTime;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed
        {
            get { return now.speed; }
            set
            {
                Advance();
                now.speed = value;
            }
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

        public void SetBool(string name, bool value)
        {
            Register(name, AnimatorControllerParameterType.Bool);
            values[name] = value ? 1f : 0f;
            trueBools.Remove(name);
            if (value)
            {
                trueBools.Add(name);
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

        public void SetTrigger(string name)
        {
            Register(name, AnimatorControllerParameterType.Trigger);
            Enter(name);
        }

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

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            now.time = normalizedTime * now.length;
        }

        private void Enter(string stateName)
        {
            now.state = stateName;
            now.length = Clip(stateName).length;
            now.time = 0f;
            now.lastTime = Time.time;
        }

        private void Advance()
        {
            float t = Time.time;
            if (now.state != null)
            {
                now.time += (t - now.lastTime) * now.speed;
                if (now.time >= now.length)
                {
                    now.state = null;
                }
            }
            now.lastTime = t;
        }

        private string CurrentState()
        {
            Advance();
            if (now.state != null)
            {
                return now.state;
            }
            if (trueBools.Count > 0)
            {
                return trueBools[trueBools.Count - 1];
            }
            return runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "idle";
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

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = CurrentState();
            float length = Clip(state).length;
            return new AnimatorStateInfo(state, length, now.state != null ? now.time / now.length : 0f);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[] { new AnimatorClipInfo(Clip(CurrentState())) };
        }
    }
}
