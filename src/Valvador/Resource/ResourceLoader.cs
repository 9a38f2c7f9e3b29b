/*
 * Keeps a list of loaded asset bundles and serves assets from them, falling back to Resources. A
 * bundle is opened from the file path recorded in its stored AssetBundleInfo. A name that cannot
 * be opened goes into a static list, so later requests for it return null at once until
 * ClearMissingAssetBundles empties that list. Bundles named in InitialAssetBundles are opened when
 * the singleton initializes, and every loaded bundle is unloaded with its objects when the
 * singleton is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UObj = UnityEngine.Object;

namespace Valvador.Resource
{
    public partial class ResourceLoader : SingletonMonoBehaviour<ResourceLoader>
    {
        public string[]     InitialAssetBundles;

        List<AssetBundle>   assetBundles = new List<AssetBundle>();
        /// <summary>
        /// Static, so it is shared by all instances and outlives the singleton.
        /// </summary>
        static List<string> missingAssetBundles = new List<string>();

        protected override void OnInitialize()
        {
            // load InitialAssetBundles
            LoadInitialAssetBundles();
        }

        protected override void OnDestroySingleton()
		{
            foreach (var b in this.assetBundles) {
                b.Unload(true);
            }
            this.assetBundles.Clear();
		}

        void LoadInitialAssetBundles()
        {
            if (this.InitialAssetBundles != null) {
                foreach (var b in this.InitialAssetBundles) {
                    LoadAssetBundle(b);
                }
            }
        }

        public static void  ClearMissingAssetBundles()
        {
            missingAssetBundles.Clear();
        }

        public static string    GetAssetBundlePath(string name)
        {
            // For example, "ui" gives "Assets/Assetbundle/ui.unity3d".
            return string.Format ("Assets/Assetbundle/{0}.unity3d", name);
        }

        public AssetBundle LoadAssetBundle(string name)
        {
            string filePath = null;

            var b = GetAssetBundle(name);
            if (b != null) {
                return b;
            }

            // Skips the stored-record and disk lookup for names that already failed. A name with
            // no stored record or no file on disk is added here below.
            if (missingAssetBundles.Contains(name)) {
                return null;
            }

            if (filePath == null) {
                var info = AssetBundleInfo.Load(name);
                if (info != null) {
                    filePath = info.FilePath;
                }
            }

			if (filePath != null && System.IO.File.Exists(filePath)) {
                b = AssetBundle.LoadFromFile(filePath);
			}

            if (b != null) {
                // GetAssetBundle matches on this name, ignoring case, so later lookups find the
                // bundle under the name it was requested by.
                b.name = name;
                this.assetBundles.Add(b);
            }
            else {
                missingAssetBundles.Add(name);
            }
            return b;
        }

        public bool UnloadAssetBundle(string name, bool unloadAllLoadedObjects=false)
        {
            var a = GetAssetBundle(name);
            if (a == null) {
                return false;
            }
            this.assetBundles.Remove(a);
            // With the default false, objects already loaded from the bundle stay alive after it
            // is unloaded.
            a.Unload(unloadAllLoadedObjects);
            return true;
        }

        public AssetBundle  GetAssetBundle(string name)
        {
            return this.assetBundles.Find(o => name.Equals(o.name, StringComparison.OrdinalIgnoreCase));
        }

        static string   getAssetName(string path)
        {
            // Only the last path segment is used to find assets in bundles, so "UI/Icons/star"
            // looks up "star", while the Resources fallback in Load gets the full path.
            var sp = path.Split('/');
            return sp[sp.Length - 1];
        }

        public static T Load<T>(string path) where T : UObj
        {
            if (!HasInstance) {
                return Resources.Load<T>(path);
            }
            return Instance.Load<T>(path, true);
        }

        public T    Load<T>(string path, bool includeResources) where T : UObj
        {
            var name = getAssetName(path);
            // Bundles are tried in load order, and the first one that has an asset of that name
            // and type wins.
            foreach (var b in this.assetBundles) {
                var obj = b.LoadAsset<T>(name);
                if (obj != null) {
                    return obj as T;
                }
            }

            if (includeResources) {
                return Resources.Load<T>(path);
            }

            return null;
        }

        public T LoadFrom<T>(string assetBundleName, string path) where T : UObj
        {
            var b = LoadAssetBundle(assetBundleName);
            if (b == null) {
                return null;
            }

            var obj = b.LoadAsset(getAssetName(path), typeof(T));
            return obj as T;
        }

        public T    GetComponentFrom<T>(string assetBundleName, string path) where T : Component
        {
            var obj = LoadFrom<GameObject>(assetBundleName, path);
            if (obj == null) {
                return null;
            }
            return obj.GetComponent<T>();
        }

        public AssetBundleRequest   LoadAsyncFrom<T>(string assetBundleName, string path, Action<T> onComplete=null) where T : UObj
        {
            var b = LoadAssetBundle(assetBundleName);
            if (b == null) {
                return null;
            }

            var req = b.LoadAssetAsync(getAssetName(path), typeof(T));

            if (onComplete != null) {
                // A request that is already done calls back synchronously; otherwise a coroutine
                // waits for it, so the callback runs in a later frame.
                if (req.isDone) {
                    onComplete(req.asset as T);
                }
                else {
                    StartCoroutine(WaitForLoad(req, onComplete));
                }
            }

            return req;
        }

        IEnumerator WaitForLoad<T>(AssetBundleRequest req, Action<T> onComplete) where T : UObj
        {
            yield return req;
            onComplete(req.asset as T);
        }
    }
}
