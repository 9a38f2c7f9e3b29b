/*
 * Loads text assets and JSON game tables, looking first in a downloaded asset bundle and then in
 * Resources. Load takes the bundle from AssetBundleDownloader; until it runs, or after Unload,
 * Loaded is false and lookups go straight to Resources. LoadString and LoadJson build on
 * LoadAsset. LoadGameData parses eight tables and publishes them together through
 * CommonData.gameData. The object is kept alive across scene loads.
 */
using UnityEngine;

using Valvador.Resource;

namespace HRBall.Common
{
	public class TextAssetLoader : Valvador.SingletonMonoBehaviour<TextAssetLoader>
	{
		public const string assetBundleName = "textasset";

		AssetBundle assetBundle;

		public bool Loaded
		{
			get { return assetBundle != null; }
		}

		protected override void OnAwakeSingleton()
		{
			DontDestroyOnLoad(this);
		}

		public void Load()
		{
			assetBundle = AssetBundleDownloader.Instance.GetAssetBundle(assetBundleName);
		}

		public void Unload()
		{
			if (assetBundle != null)
			{
				// Passing true also unloads the objects loaded from the bundle, so TextAssets
				// returned earlier from it stop being usable.
				assetBundle.Unload(true);
				assetBundle = null;
			}
		}

		/// <summary>
		/// Keeps only the last path segment, because bundle lookups use the bare asset name:
		/// "TextAsset/comboSkill" gives "comboSkill", and a path without '/' is returned whole.
		/// </summary>
		static string GetAssetName(string path)
		{
			string[] splits = path.Split('/');
			return splits[splits.Length - 1];
		}

		/// <summary>
		/// With includeResources false, a name missing from the bundle returns null without a
		/// warning. The full path, not the bare name, is used for Resources.
		/// </summary>
		public TextAsset LoadAsset(string assetPath, bool includeResources = true)
		{
			TextAsset asset = null;

			if (asset == null && assetBundle != null)
			{
				asset = assetBundle.LoadAsset<TextAsset>(GetAssetName(assetPath));
			}

			if (includeResources && asset == null)
			{
				asset = Resources.Load<TextAsset>(assetPath);

				if (asset == null)
				{
					Debug.LogWarningFormat("TextAsset {0} not found", assetPath);
				}
			}

			return asset;
		}

		/// <summary>
		/// Returns null when LoadAsset finds nothing in either place.
		/// </summary>
		public string LoadString(string assetPath)
		{
			TextAsset asset = LoadAsset(assetPath);

			if (asset == null)
			{
				return null;
			}

			return asset.text;
		}

		public void LoadJson<T>(string assetPath, out T obj)
		{
			obj = Valvador.LitJson.JsonMapper.ToObject<T>(LoadString(assetPath));
		}

		public void LoadGameData()
		{
			GameData gameData = new GameData();

			LoadJson<System.Collections.Generic.Dictionary<int, SkillData>>("TextAsset/comboSkill", out gameData.comboSkillData);
			LoadJson<System.Collections.Generic.Dictionary<int, SkillData>>("TextAsset/orderSkill", out gameData.orderSkillData);
			LoadJson<System.Collections.Generic.Dictionary<int, SkillData>>("TextAsset/mainSkill", out gameData.mainSkillData);
			LoadJson<System.Collections.Generic.Dictionary<int, SkillData>>("TextAsset/subSkill", out gameData.subSkillData);

			LoadJson<System.Collections.Generic.List<DataModel.OrderSkillCondition>>("TextAsset/orderSkillCondition", out gameData.orderSkillConditions);
			LoadJson<System.Collections.Generic.List<DataModel.ComboSkillCondition>>("TextAsset/comboSkillCondition", out gameData.comboSkillConditions);
			LoadJson<System.Collections.Generic.Dictionary<int, EventCardProperty>>("TextAsset/eventCard", out gameData.eventCardData);
			LoadJson<System.Collections.Generic.Dictionary<int, ManagerMsgProperty>>("TextAsset/managerText", out gameData.managerMsgData);

			// Assigned only after all eight tables have parsed, so if one parse throws,
			// CommonData.gameData keeps its earlier value.
			CommonData.gameData = gameData;
		}
	}
}
