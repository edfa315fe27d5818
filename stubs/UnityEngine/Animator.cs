// Stand-in for Unity's engine (UnityEngine.Animator), written from its callers. There is no animation
// data here: parameters are ignored, and every state asked for counts as reached at once.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsName(string name)
        {
            return true;
        }
    }
}
