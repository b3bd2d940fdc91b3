// Stand-in for Unity's Animator (engine stand-in; animates nothing, keeps the parameters set on it).
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity 4's clip info, returned by the obsolete Animator.GetCurrentAnimationClipState.
    public struct AnimationInfo
    {
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters;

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

        // No clips play here, so the list is empty.
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            return new AnimationInfo[0];
        }
    }
}
