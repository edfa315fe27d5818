// Stand-in for Unity's engine (UnityEngine.UI.ScrollRect), written from its callers: the scroll's
// position only (1 at the top, 0 at the bottom); nothing moves.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1f;
    }
}
