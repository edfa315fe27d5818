// Stand-in for Unity's engine (UnityEngine.MonoBehaviour), written from its callers: scripts with
// message methods (Awake, Start, Update, OnEnable, OnDisable, OnDestroy, found by reflection) and
// coroutines run by the frame loop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool Started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }
}
