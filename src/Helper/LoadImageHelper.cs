/*
 * Loads textures from URLs into a shared in-memory list, with an optional disk cache. Load finds
 * or creates a persistent host object and returns an already-loaded item matched by URL. Otherwise
 * it either reads the cached file, when caching is requested and the file exists, or downloads the
 * image in a coroutine. Successful loads are added to the list, and the callback always runs with
 * the caller's token. The list, the host instance and the cache folder are shared state set up by
 * CreateInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Obdalio.Helper;
using Com.Obdalio.Utils;
using UnityEngine;
using UnityEngine.Networking;

namespace Com.Obdalio.Helper
{
    public class LoadImageHelper : MonoBehaviour
    {
        /// <summary>
        /// Wraps one loaded texture with a use counter: GetTexture increments it and Dispose
        /// decrements it. For example, two GetTexture calls and one Dispose leave the count at 1,
        /// so IsUsing stays true.
        /// </summary>
        public class LoadImageItem
        {
            private int _count;
            private Texture2D _texture;
            public string Url { get; private set; }

            public bool IsUsing { get { return _count > 0; } }

            public void SetTexture(string url, Texture2D texture)
            {
                Url = url;
                _texture = texture;
            }
            public Texture2D GetTexture()
            {
                _count ++;
                return _texture;
            }

            public void Dispose()
            {
                _count--;
            }

            /// <summary>
            /// Clearing Url stops FindByUrl from matching this item, but Free itself does not
            /// remove the item from the host's list.
            /// </summary>
            public void Free()
            {
                Url = null;
                Destroy(_texture);
            }
        }

        public const string NAME = "LoadImageHelper";
        private static LoadImageHelper _instance;
        /// <summary>
        /// Holds only items whose texture loaded; FindByUrl scans it.
        /// </summary>
        private List<LoadImageItem> _listImage = new List<LoadImageItem>();
        /// <summary>
        /// Set by CreateInstance to a "Cache" folder under persistentDataPath; both the cache read
        /// in Load and the write in ThreadLoadImage use it.
        /// </summary>
        private static string CACHE_PATH;

        /// <summary>
        /// Load creates the host object on its first call, and again when a host reset destroyed
        /// it, so _instance is set whenever Load runs.
        /// </summary>
        private static void CreateInstance()
        {
            CACHE_PATH = PathHelper.Combine(Application.persistentDataPath, "Cache");

            GameObject obj = new GameObject(NAME);
            _instance = obj.AddComponent<LoadImageHelper>();
            FileUtils.CreateDirectory(CACHE_PATH);
            // Keeps the host, its coroutines and its list alive across scene loads.
            DontDestroyOnLoad(_instance);
        }

        public static void Load(string url, Action<LoadImageItem, int> callback, int token = 0, bool cache = false, string idForCache = "")
        {
            if (_instance == null)
            {
                CreateInstance();
            }
            if (_instance != null)
            {
                // A match is returned synchronously with no new load; matching uses the exact URL
                // string, so idForCache plays no part here.
                LoadImageItem item = _instance.FindByUrl(url);
                if (item != null)
                {
                    if (callback != null)
                        callback(item, token);
                    return;
                }
                // Caching needs an id because the disk file name is derived from it.
                if(cache && string.IsNullOrEmpty(idForCache))
                    throw new ApplicationException("Add id for cache Load(string url, Action<LoadImageItem, int> callback, int token , bool cache , string idForCache)");

                item = new LoadImageItem();
                // Uses the same name, idForCache.ToMD5() under CACHE_PATH, that ThreadLoadImage
                // writes to.
                string cachePath = PathHelper.Combine(CACHE_PATH, idForCache.ToMD5());
                if (cache && FileUtils.Exist( cachePath))
                {
                    // If the texture comes back null, the callback still runs, but the item has no
                    // Url and is not added to the list, so callers should check it.
                    FileUtils.ReadTexture(cachePath, (texture) =>
                    {
                        if (texture != null)
                        {
                            texture.wrapMode = TextureWrapMode.Clamp;
                            texture.filterMode = FilterMode.Bilinear;
                            item.SetTexture(url, texture);
                            _instance._listImage.Add(item);
                        }
                        if (callback != null)
                            callback(item, token);
                    }) ;
                }
                else
                {
                    // Runs on a cache miss or with caching off; when cache is true the coroutine
                    // saves the downloaded texture afterwards.
                    _instance.LoadImage(url, (texture) =>
                    {
                        if (texture != null)
                        {
                            texture.filterMode = FilterMode.Bilinear;
                            texture.wrapMode = TextureWrapMode.Clamp;

                            item.SetTexture(url, texture);
                            _instance._listImage.Add(item);
                        }
                        if (callback != null)
                            callback(item, token);
                    }, cache, idForCache);
                }

            }
        }

        private static string ImageOption(int width, int height)
        {
            return string.Format("w_{0},h_{1},c_scale,q_auto:best", width, height);
        }

        /// <summary>
        /// Returns the first item whose Url equals url, or null.
        /// </summary>
        private LoadImageItem FindByUrl(string url)
        {
            for (int i = 0; i < _listImage.Count; i++)
            {
                LoadImageItem item = _listImage[i];
                if (item.Url == url)
                    return item;
            }
            return null;
        }

        private void Start()
        {
            StartCoroutine(ThreadRemoveUnuse());
        }

        private void LoadImage(string url, Action<Texture2D> callback, bool cache, string idForCache)
        {
            StartCoroutine(ThreadLoadImage(url, callback, cache ,idForCache));
        }

        private IEnumerator ThreadRemoveUnuse()
        {

            yield return null;
        }

        /// <summary>
        /// The callback receives null on a network error, a reported error or empty content; a good
        /// texture is handed to the callback before it is written to disk.
        /// </summary>
        private IEnumerator ThreadLoadImage(string url, Action<Texture2D> callback, bool cache, string idForCache)
        {
            // Passing false as the nonReadable flag keeps the texture readable on the CPU.
            var request = UnityWebRequestTexture.GetTexture(url, false);
            yield return request.Send();

            if (request.isDone && !request.isNetworkError && string.IsNullOrEmpty(request.error))
            {

                Texture2D texture = DownloadHandlerTexture.GetContent(request);
                if (texture != null)
                {
                    if (callback != null)
                        callback(texture);

                    if (cache)
                    {
                        FileUtils.CreateFile(CACHE_PATH, idForCache.ToMD5(), texture);
                    }
                }
                else
                {
                    if (callback != null)
                        callback(null);
                }
            }
            else
            {
                if (callback != null)
                    callback(null);
            }
            // Runs on every path, once the callback has been invoked.
            request.Dispose();
        }
    }
}
