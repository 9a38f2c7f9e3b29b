using Valvador.Http;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using HRBall.DataModel;

namespace Valvador.Resource
{
    public class AssetBundleDownloader : SingletonMonoBehaviour<AssetBundleDownloader>
    {
        public enum States
        {
            Initialized,
            Downloading,
            Complete,
            Error,
            Aborted,
        }

        public class DownloadException
        {
            public AssetBundleInfo  info;
            public Exception        ex;
        }

        public static readonly string Platform = "aos";

        public int  MaxConcurrentDownload = 1;

        Queue<AssetBundleInfo>                  queue       = new Queue<AssetBundleInfo>();
        List<HttpRequest>                       requests    = new List<HttpRequest>();
        List<AssetBundleInfo>                   downloading = new List<AssetBundleInfo>();
        List<DownloadException>                 exceptions  = new List<DownloadException>();
        Dictionary<string, AssetBundle>         assetBundles = new Dictionary<string, AssetBundle>();
        States                                  state       = States.Initialized;

        bool                                    compareHash = true;

        public bool CompareHash
        {
            get { return compareHash;   }
            set { compareHash = value;  }
        }

        public States   State {
            get { return this.state; }
            private set { this.state = value; }
        }

        public bool IsDownloading { get { return this.State == States.Downloading; } }
        public bool IsEnd { get { return this.State >= States.Complete; } }
        public int  TotalDownload { get; private set; }
        public int  Downloaded { get; private set; }

        public List<AssetBundleInfo>    Downloading { get { return this.downloading; } }
        public List<DownloadException>  Exceptions  { get { return this.exceptions;  } }

        void OnDestroy()
        {
            Abort();
        }

        public AssetBundle  GetAssetBundle(string name)
        {
            AssetBundle bundle;
            return this.assetBundles.TryGetValue(name, out bundle) ? bundle : null;
        }

        public bool Download(List<string> urls)
		{
            if (IsDownloading) {
                throw new Exception("Already downloading");
            }

            foreach (var b in this.assetBundles.Values) {
                b.Unload(true);
            }
            this.assetBundles.Clear();

            var bundles = urls.ConvertAll(AssetBundleInfo.CreateFromUrl);
            bundles.RemoveAll(a => a == null || a.Platform != Platform);

            foreach (var b in bundles) {
                var storedB = AssetBundleInfo.Load(b.Name);
                if (storedB != null) {
                    var path = storedB.FilePath;
                    if (File.Exists(path)) {
                        long size = new FileInfo(path).Length;
                        if (b.FileName == storedB.FileName
                                && b.MD5 == storedB.MD5
                                && storedB.FileSize == size) {
                            continue;
                        }
                    }
                    else {
                        storedB.Delete();
                    }
                }
                this.queue.Enqueue(b);
            }

            // start download
            this.State = States.Downloading;
            this.TotalDownload = this.queue.Count;
            this.Downloaded = 0;
            this.downloading.Clear();
            this.exceptions.Clear();

            if (this.TotalDownload > 0) {
                StartCoroutine("DownloadAssetBundles");
                return true;
            }
            else {
                this.State = States.Complete;
                return false;
            }
		}

		public static string GetFileMD5(string file) {
    		using (var md5 = MD5.Create()) {
        		using (var stream = File.OpenRead(file)) {
            		return System.BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
        		}
    		}
		}


        public List<AssetData> CollectDownload(List<AssetData> urls, List<string> inMemory = null) {
            var res = new List<AssetData> ();

            foreach (var b in urls) {
                var info = AssetBundleInfo.CreateFromUrl (b, Platform);
                if (info.Platform != Platform) {
                    continue;
                }

                info.InMemory = inMemory != null && inMemory.Contains(info.Name);
                if (!info.InMemory) {
                    var storedB = AssetBundleInfo.Load (info.Name);
                    if (storedB != null) {
                        var path = storedB.FilePath;
                        if (File.Exists (path)) {
                            long size = new FileInfo (path).Length;
                            string md5 = storedB.MD5;
                            if (info.FileName == storedB.FileName
                                && info.MD5 == md5
                                && storedB.FileSize == size) {
                                continue;
                            }
                        } else {
                            storedB.Delete ();
                        }
                    }
                }

                res.Add (b);
            }

            return res;
        }

        public bool Download(List<AssetData> urls, List<string> inMemory = null)
        {
            if (IsDownloading) {
                throw new Exception("Already downloading");
            }

            foreach (var b in this.assetBundles.Values) {
                b.Unload(true);
            }
            this.assetBundles.Clear();

            var bundles = new List<AssetBundleInfo>();
            foreach (var b in urls) {
                bundles.Add(AssetBundleInfo.CreateFromUrl(b, Platform));
            }

            bundles.RemoveAll(a => a.Platform != Platform);

            foreach (var b in bundles) {
                b.InMemory = inMemory != null && inMemory.Contains(b.Name);
                if (!b.InMemory) {
                    var storedB = AssetBundleInfo.Load(b.Name);
                    if (storedB != null) {
                        var path = storedB.FilePath;
                        if (File.Exists(path)) {
                            long size = new FileInfo(path).Length;
                            string md5 = storedB.MD5;
                            if (b.FileName == storedB.FileName
                                    && b.MD5 == md5
                                    && storedB.FileSize == size) {
                                continue;
                            }
                        }
                        else {
                            storedB.Delete();
                        }
                    }
                }
                this.queue.Enqueue(b);
            }

            // start download
            this.State = States.Downloading;
            this.TotalDownload = this.queue.Count;
            this.Downloaded = 0;
            this.downloading.Clear();
            this.exceptions.Clear();

            if (this.TotalDownload > 0) {
                StartCoroutine("DownloadAssetBundles");
                return true;
            }
            else {
                this.State = States.Complete;
                return false;
            }
        }

        public void Abort()
        {
            if (IsDownloading) {
                StopCoroutine("DownloadAssetBundles");
                    
                this.requests.ForEach(req => { req.Dispose(); });
                this.requests.Clear();
                this.queue.Clear();

                this.State = States.Aborted;
            }
        }
        
        void OnDownload(HttpRequest req)
        {
            Exception err = null;
            var info = req.Tag as AssetBundleInfo;
            this.downloading.RemoveAll(d => d.Name == info.Name);
            if (req.ResultState.IsOK()) {
                if (!req.ComputeHash || req.ResponseHash.ToLower() == info.MD5) {
                    var storedB = AssetBundleInfo.Load(info.Name);
                    if (storedB != null) {
                        storedB.Delete();
                    }

                    
                    if (info.InMemory) {
                    	assetBundles[info.Name] = AssetBundle.LoadFromMemory(req.ResponseBytes);
                    }
                    else {
                        info.FileSize = new FileInfo(info.FilePath).Length;
                        info.Store();
                    }

                    ++this.Downloaded;
                }
                else {
                    #if !UNITY_EDITOR
                    Debug.Log("ResHash : " + req.ResponseHash.ToString());
                    Debug.Log("MD5 : " + info.MD5);
                    #endif
                    if (File.Exists(info.FilePath)) {
                        File.Delete(info.FilePath);
                    }

                    err = new Exception("MD5 mismatch");
                }
            }
            else {
                if (req.Exception != null) {
                    err = req.Exception;
                }
                else if (req.State.IsDone()) {
                    err = new Exception("HTTP client error : " + req.StatusCode);
                }
                else {
                    err = new Exception("HTTP client error : " + req.State);
                }
            }

            req.Dispose();
              
            if (err != null) {
                this.exceptions.Add(new DownloadException() { info = info, ex = err });
            }
        }

        IEnumerator DownloadAssetBundles()
        {
            Predicate<HttpRequest> remove = req => req.State.IsFinal();

            if (!Directory.Exists(AssetBundleInfo.DownloadPath)) {
                Directory.CreateDirectory(AssetBundleInfo.DownloadPath);
            }

            while (this.IsDownloading && (this.queue.Count > 0 || this.requests.Count > 0)) {

                // remove and handle complete requests
                if (this.requests.FindIndex(remove) >= 0) {
                    foreach (var req in this.requests.FindAll(remove)) {
                        try {
                            OnDownload(req);
                        }
                        catch (Exception ex) {
                            req.Dispose();
                            this.exceptions.Add(new DownloadException() { info = req.Tag as AssetBundleInfo, ex = ex });
                        }
                    }

                    this.requests.RemoveAll(remove);

                    // hard exit
                    if (this.exceptions.Count > 0) {
                        this.State = States.Error;
                        break;
                    }
                }

                // update download progress
                foreach (var req in this.requests) {
                    var info = req.Tag as AssetBundleInfo;
                    if (req.ExpectedResponseLength > 0L) {
                        info.DownloadProgress = (float)req.TotalRead / req.ExpectedResponseLength;
                    }
                }

                // start new reqests
                while (this.requests.Count < this.MaxConcurrentDownload && this.queue.Count > 0) {
                    AssetBundleInfo b = this.queue.Dequeue();
                    HttpRequest req = HttpRequestFactory.Open("GET", b.Url);
                    req.Tag = b;
                    req.UseCaches = b.InMemory;
                    req.ComputeHash = b.InMemory || CompareHash;
                    req.DecompressGZip = true;
                    this.downloading.Add(b);
                    if (b.InMemory) {
                        req.Send();
                    }
                    else {
                        req.DownloadTo(b.FilePath);
                    }

                    this.requests.Add(req);
                }
              
                yield return null;
            }

            this.queue.Clear();
            this.requests.ForEach(req => { req.Dispose(); });
            this.requests.Clear();

            if (IsDownloading) {
                this.State = States.Complete;
            }
        }
    }
}
