// Stand-in for Unity's Animator (engine stand-in; animates nothing, keeps the parameters set on it).
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity 4's clip info, returned by the obsolete Animator.GetCurrentAnimationClipState.
    public struct AnimationInfo
    {
        public float weight;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        Dictionary<string, object> parameters;

        // The state last asked for with Play.
        public string CurrentState { get; private set; }

        Dictionary<string, object> Parameters
        {
            get
            {
                if (parameters == null)
                {
                    parameters = new Dictionary<string, object>();
                }
                return parameters;
            }
        }

        public void Play(string stateName)
        {
            CurrentState = stateName;
        }

        public void SetTrigger(string name)
        {
            Parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            Parameters[name] = false;
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return Parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        public void SetInteger(string name, int value)
        {
            Parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return Parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return Parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        // No clips play here, so the list is empty.
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            return new AnimationInfo[0];
        }
    }
}
