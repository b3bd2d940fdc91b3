// Stand-in for Unity's Animator (engine stand-in; animates nothing, so the parameters set on it are not kept).
namespace UnityEngine
{
    // Unity 4's clip info, returned by the obsolete Animator.GetCurrentAnimationClipState.
    public struct AnimationInfo
    {
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        // No clips play here, so the list is empty.
        public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
        {
            return new AnimationInfo[0];
        }
    }
}
