// Stand-in for Unity's engine (UnityEngine.Events), written from its callers: the code only names the
// namespace (a using line), so it holds Unity's plain callback type and nothing more.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
