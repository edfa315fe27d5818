// Stand-in for Unity's engine (UnityEngine.WWW), written from its callers: only its URL escaping.
using System.Web;

namespace UnityEngine
{
    public static class WWW
    {
        public static string EscapeURL(string s)
        {
            return HttpUtility.UrlEncode(s);
        }
    }
}
