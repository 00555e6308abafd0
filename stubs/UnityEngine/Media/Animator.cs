// Stand-in for Unity's Animator, AnimatorStateInfo, AnimationClip and StateMachineBehaviour (engine, not
// rebuilt): no controller asset and no clips. Parameters (bool, int) are kept and read back; the current
// state is the last one given to Play, with a tag the host may give a state name. Animation events and
// state behaviours are methods that the host (or a test) calls, as a playing clip would.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Length in seconds the stand-in gives every state, since there are no clips.</summary>
        public const float StateLength = 1f;

        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly Dictionary<string, string> m_StateTags = new Dictionary<string, string>();
        private string m_DefaultState = "";
        private string m_State = "";
        private float m_StartNormalizedTime;
        private float m_StateStartTime;

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_Bools.TryGetValue(name, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            m_Ints[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return m_Ints.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>
        /// Makes stateName the current state of the layer, starting at normalizedTime (a negative
        /// value starts it from the beginning). The first state ever played becomes the default state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (m_DefaultState.Length == 0)
            {
                m_DefaultState = stateName;
            }
            m_State = stateName;
            m_StartNormalizedTime = (float.IsNegativeInfinity(normalizedTime) || normalizedTime < 0f) ? 0f : normalizedTime;
            m_StateStartTime = Time.time;
        }

        /// <summary>Parameters back to their defaults and the default state current again.</summary>
        public void Rebind()
        {
            m_Bools.Clear();
            m_Ints.Clear();
            m_State = m_DefaultState;
            m_StartNormalizedTime = 0f;
            m_StateStartTime = Time.time;
        }

        /// <summary>Leaves playback (recorder) mode; the stand-in never records, so there is nothing to stop.</summary>
        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string tag;
            m_StateTags.TryGetValue(m_State, out tag);
            float elapsed = Time.time - m_StateStartTime;
            if (elapsed < 0f)
            {
                elapsed = 0f;
            }
            return new AnimatorStateInfo(m_State, tag ?? "", m_StartNormalizedTime + elapsed / StateLength, StateLength);
        }

        /// <summary>Host API: gives a state the tag its controller would (for example "Idle" states tagged "Idle").</summary>
        public void SetStateTag(string stateName, string tag)
        {
            m_StateTags[stateName] = tag;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly string m_Tag;
        private readonly float m_NormalizedTime;
        private readonly float m_Length;

        internal AnimatorStateInfo(string name, string tag, float normalizedTime, float length)
        {
            m_Name = name;
            m_Tag = tag;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        /// <summary>Whole part: loops done; fraction: progress in the current loop.</summary>
        public float normalizedTime
        {
            get { return m_NormalizedTime; }
        }

        public float length
        {
            get { return m_Length; }
        }

        /// <summary>True for the state's name, alone or after its layer ("Base Layer.Idle").</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_Name) || name == null)
            {
                return false;
            }
            return name == m_Name || name == "Base Layer." + m_Name;
        }

        public bool IsTag(string tag)
        {
            return !string.IsNullOrEmpty(m_Tag) && tag == m_Tag;
        }
    }

    /// <summary>An animation clip asset: a name only, since no clip is played.</summary>
    public class AnimationClip : Object
    {
    }

    /// <summary>Script on an animator state; the host calls its methods when a state starts, runs and ends.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
