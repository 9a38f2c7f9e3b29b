/*
 * Describes one downloadable asset bundle, built either from a URL or from AssetData, and persists
 * it as JSON in PlayerPrefs under "AssetBundle-" plus its Name. Callers can compare that stored
 * record, with FileSize filled in, against a fresh description to see whether the file on disk is
 * current. Properties marked JsonIgnore are kept out of the record, so DownloadProgress and
 * InMemory are not saved.
 */
using UnityEngine;
using Valvador.LitJson;
using System.IO;
using System;
using HRBall.DataModel;

namespace Valvador.Resource
{
	public class AssetBundleInfo
    {
        [JsonIgnore]
        public static readonly string AssetBundleFolder = "bundles";

        [JsonProperty("name")]
        public string Name { get; private set; }

        [JsonProperty("filename")]
        public string FileName { get; private set; }

        [JsonProperty("platform")]
        public string Platform { get; private set; }

        [JsonProperty("md5")]
        public string MD5 { get; private set; }

        [JsonProperty("url")]
        public string Url { get; private set; }

        [JsonProperty("filesize")]
        public long FileSize { get; set; }


        [JsonIgnore]
        public string FilePath { get { return string.IsNullOrEmpty(this.FileName) ? null : Path.Combine(DownloadPath, FileName); } }

        [JsonIgnore]
        public float DownloadProgress { get; internal set; }

        [JsonIgnore]
        public static string DownloadPath { get { return Path.Combine(Application.persistentDataPath, AssetBundleFolder); } }

        [JsonIgnore]
        public bool InMemory { get; set; }
        
        public static AssetBundleInfo  CreateFromUrl(string url)
        {
            var b = new AssetBundleInfo();
            var uri = new Uri(url);
            var name = uri.Segments[uri.Segments.Length - 1];

            b.Url = url;
            b.FileName = Path.GetFileNameWithoutExtension(name);

            // The name splits on '-' into a leading part that is dropped, the bundle name, the
            // platform and the MD5. For example, "x-ui-main-aos-ab12.unity3d" gives five parts, so
            // Platform is "aos", MD5 is "ab12" and Name is "ui-main", joined from sp[1] and sp[2].
            // Fewer than three parts returns null, and exactly three gives an empty Name.
            var sp = Path.GetFileNameWithoutExtension(b.FileName).Split('-');
            if (sp.Length < 3) {
                return null;
            }
                
            b.Platform = sp[sp.Length - 2];
            b.MD5 = sp[sp.Length - 1].ToLower();

            var nameSplit = new string[sp.Length - 3];
            Array.Copy(sp, 1, nameSplit, 0, nameSplit.Length);
            b.Name = string.Join("-", nameSplit);


            return b;
        }

        public static AssetBundleInfo CreateFromUrl(AssetData data, string platform)
        {
            var b = new AssetBundleInfo();
            var uri = new Uri(data.urlPath);
            var fileName = uri.Segments [uri.Segments.Length - 1];

            b.Url = data.urlPath;
            b.FileName = Path.GetFileNameWithoutExtension (fileName);
            b.Platform = platform;
            b.MD5 = data.hashCode.ToLower();
            b.Name = data.bundleName;
            return b;
        }
        
        public static AssetBundleInfo Load(string name)
        {
            var key = "AssetBundle-" + name;
            var json = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(json)) {
                return null;
            }

            // A record that fails to parse has its key deleted, so later calls return null at once
            // instead of parsing it again.
            try {
                return JsonMapper.ToObject<AssetBundleInfo>(json);
            }
            catch {
                PlayerPrefs.DeleteKey(key);
                return null;
            }
        }
        
        public void Delete()
        {
            PlayerPrefs.DeleteKey("AssetBundle-" + Name);

            if (File.Exists(FilePath)) {
                File.Delete(FilePath);
            }

            PlayerPrefs.Save();
        }
        
        public void Store()
        {
            PlayerPrefs.SetString("AssetBundle-" + Name, JsonMapper.ToJson(this));
            PlayerPrefs.Save();
        }
    }
}
