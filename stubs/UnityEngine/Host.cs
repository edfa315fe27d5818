// Host side of the Unity stand-in, for the example and the tests only; not Unity API.
// It does Unity's part: registers scenes, prefabs and web handlers, plays frames on the simulated
// clock, finds objects, clicks them, types into inputs and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        #region Setup

        /// <summary>Simulated seconds a frame lasts (0.1 by default).</summary>
        public static float FrameStep
        {
            get { return Engine.FrameStep; }
            set { Engine.FrameStep = value; }
        }

        /// <summary>The folder Application.persistentDataPath gives.</summary>
        public static string PersistentDataPath
        {
            get { return Application.DataPath; }
            set { Application.DataPath = value; }
        }

        /// <summary>Raised once a frame, after the frame's scripts: the server stand-ins' clock.</summary>
        public static event Action Ticked
        {
            add { Engine.Ticked += value; }
            remove { Engine.Ticked -= value; }
        }

        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static IReadOnlyList<string> Errors
        {
            get { return Engine.Errors; }
        }

        /// <summary>
        /// Empties the world: destroys every object (OnDisable/OnDestroy run), stops coroutines,
        /// tweens and requests, forgets the registered scenes, prefabs and web handlers, sets the clock
        /// back to zero and reseeds Random.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
        }

        /// <summary>A scene: build creates its root objects (they wake once it returns).</summary>
        public static void RegisterScene(string name, Action build)
        {
            Engine.Scenes[name] = build;
        }

        /// <summary>
        /// A prefab for Resources.Load(path): build creates the object (once, as an asset that never
        /// wakes; Instantiate copies it).
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Engine.Prefabs[path] = build;
        }

        /// <summary>
        /// Answers every UnityWebRequest whose URL starts with baseUrl (the longest base wins), on the
        /// frame after it is sent. A null answer counts as status 500.
        /// </summary>
        public static void RegisterWebHandler(string baseUrl, Func<WebRequestInfo, WebResponse> handler)
        {
            Engine.WebHandlers.RemoveAll(e => e.Key == baseUrl);
            Engine.WebHandlers.Add(new KeyValuePair<string, Func<WebRequestInfo, WebResponse>>(baseUrl, handler));
        }

        /// <summary>Loads a scene at once (the first scene, for instance).</summary>
        public static void LoadScene(string name)
        {
            Engine.LoadSceneNow(name);
        }

        #endregion

        #region Time

        public static void Frame()
        {
            Engine.Frame();
        }

        private static void AdvanceFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Plays as many frames as the seconds take (rounded up).</summary>
        public static void AdvanceSeconds(float seconds)
        {
            AdvanceFrames((int)Math.Ceiling(seconds / Engine.FrameStep - 1e-4));
        }

        #endregion

        #region Find, click, type

        /// <summary>
        /// The first active object (breadth first) with this name, or at this path "A/B/C" (A anywhere,
        /// B a child of A...; "B#2" the second child named B). A name also matches its copy "Name(Clone)".
        /// Null if none.
        /// </summary>
        public static GameObject Find(string nameOrPath)
        {
            string[] parts = nameOrPath.Split('/');
            foreach (GameObject candidate in ActiveBreadthFirst())
            {
                if (!Matches(candidate, parts[0]))
                {
                    continue;
                }
                GameObject found = Descend(candidate, parts, 1);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// A pointer click: the clicked object's first ancestor-or-self with an active
        /// IPointerClickHandler gets OnPointerClick on each of them. False (and a warning) if nothing
        /// took it.
        /// </summary>
        public static bool Click(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            if (go == null)
            {
                Debug.LogWarning("Click: no active object " + nameOrPath);
                return false;
            }
            return Click(go);
        }

        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogWarning("Click: object is not active");
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                IPointerClickHandler[] handlers = t.gameObject.GetComponents<IPointerClickHandler>()
                    .Where(h => !(h is Behaviour) || ((Behaviour)h).isActiveAndEnabled).ToArray();
                if (handlers.Length == 0)
                {
                    continue;
                }
                PointerEventData data = new PointerEventData();
                foreach (IPointerClickHandler handler in handlers)
                {
                    try
                    {
                        handler.OnPointerClick(data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return true;
            }
            Debug.LogWarning("Click: nothing on " + go.name + " takes a click");
            return false;
        }

        /// <summary>
        /// Sets the text of the InputField on the object or under it. False if there is none.
        /// </summary>
        public static bool Type(string nameOrPath, string text)
        {
            GameObject go = Find(nameOrPath);
            if (go == null)
            {
                Debug.LogWarning("Type: no active object " + nameOrPath);
                return false;
            }
            return Type(go, text);
        }

        private static bool Type(GameObject go, string text)
        {
            InputField input = go != null ? go.GetComponentInChildren<InputField>() : null;
            if (input == null)
            {
                Debug.LogWarning("Type: no active input on " + (go != null ? go.name : "null"));
                return false;
            }
            input.text = text;
            return true;
        }

        #endregion

        #region Screen

        /// <summary>
        /// Every active object, one indented line each: its name, then "text" of a Text, [text] of an
        /// InputField, (scroll P) for a ScrollRect at normalized position P, and (disabled) for a
        /// Selectable (an EnhancedButton, for instance) not interactable.
        /// </summary>
        public static string DumpScreen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                Describe(root, 0, sb);
            }
            return sb.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name);
            bool disabled = false;
            foreach (Component c in go.Components)
            {
                if (c is Text && ((Text)c).enabled && ((Text)c).text.Length > 0)
                {
                    sb.Append(" \"").Append(Flat(((Text)c).text)).Append('"');
                }
                if (c is InputField)
                {
                    sb.Append(" [").Append(Flat(((InputField)c).text)).Append(']');
                }
                if (c is ScrollRect)
                {
                    sb.Append(" (scroll ").Append(((ScrollRect)c).verticalNormalizedPosition.ToString("0.###", CultureInfo.InvariantCulture)).Append(')');
                }
                if ((c is Selectable && !((Selectable)c).interactable))
                {
                    disabled = true;
                }
            }
            if (disabled)
            {
                sb.Append(" (disabled)");
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.Children.ToArray())
            {
                Describe(child.gameObject, depth + 1, sb);
            }
        }

        private static string Flat(string text)
        {
            return text.Replace("\r", string.Empty).Replace("\n", "\\n");
        }

        #endregion

        #region Helpers

        private static IEnumerable<GameObject> ActiveBreadthFirst()
        {
            Queue<GameObject> queue = new Queue<GameObject>(Engine.Roots.Where(r => r.activeInHierarchy));
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                yield return go;
                foreach (Transform child in go.transform.Children.ToArray())
                {
                    if (child.gameObject.activeSelf)
                    {
                        queue.Enqueue(child.gameObject);
                    }
                }
            }
        }

        private static GameObject Descend(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return go;
            }
            // "Name#N" below the first part picks the N-th active child of that name (1-based).
            string name = parts[index];
            int hash = name.LastIndexOf('#');
            int nth;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth))
            {
                nth = 0;
            }
            else
            {
                name = name.Substring(0, hash);
            }
            foreach (Transform child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf && Matches(child.gameObject, name) && --nth <= 0)
                {
                    // The N-th child of that name is the only one tried (nth is 0 only there).
                    GameObject found = Descend(child.gameObject, parts, index + 1);
                    if (found != null || nth == 0)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static bool Matches(GameObject go, string name)
        {
            return go.name == name || go.name == name + "(Clone)";
        }

        #endregion
    }
}
