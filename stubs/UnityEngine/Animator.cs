// Stand-in for Unity's engine (UnityEngine.Animator), written from its callers. There is no animation
// data here: parameters are kept, and every state asked for counts as reached at once.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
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
