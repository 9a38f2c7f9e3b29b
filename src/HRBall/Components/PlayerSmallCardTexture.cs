/*
 * Shows a player's small card image on a UITexture. The image is loaded by player origin id from a
 * season asset bundle, first from that bundle's "update" variant and then from the base bundle,
 * with a built-in default image for batters or pitchers as the last fallback. Load records the
 * player and flags a reload, and LoadTexture fetches only while that flag is set. Every instance
 * sits in a static list between Awake and OnDestroy, so ReloadAll can unload the season bundles
 * and have each loaded, non-anonymous card fetch its image again. Anonymous players always get the
 * default image.
 */
using System.Collections.Generic;
using System.Linq;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Resource;

namespace HRBall.Components
{
    using UnityEngine;

    [RequireComponent(typeof(UITexture))]
    public class PlayerSmallCardTexture : MonoBehaviour
    {
        /// <summary>
        /// Registry of live instances; ReloadAll walks it, and Load uses membership to tell whether
        /// Awake has run.
        /// </summary>
        private static List<PlayerSmallCardTexture> all = new List<PlayerSmallCardTexture>();

        /// <summary>
        /// 已经load过球员ID，如果Reload则重新加载
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// 需要重新load
        /// </summary>
        private bool reload = false;

        private bool anonymous;
        private Season season;
        private long playerOriginId;
        private Position mainPosition;

        public UITexture Texture;

        void Awake()
        {
            all.Add(this);
            if (Texture == null)
            {
                Texture = GetComponent<UITexture>();
            }
            LoadTexture();
        }

        void OnDestroy()
        {
            all.Remove(this);
        }

        void OnEnable()
        {
            LoadTexture();
        }

        /// <summary>
        /// Unloads both bundles for every Season value, then flags every card. Active cards refetch
        /// at once; inactive ones refetch on their next OnEnable.
        /// </summary>
        public static void ReloadAll()
        {
            foreach (Season season in Season.GetValues(typeof(Season)))
            {
                var name = GetAssetBundleName(season);

                SingletonMonoBehaviour<ResourceLoader>.Instance.UnloadAssetBundle(name + "update", true);
                SingletonMonoBehaviour<ResourceLoader>.Instance.UnloadAssetBundle(name, true);
            }

            all.ForEach(Reload);
        }

        /// <summary>
        /// The name is the season's year, an "s", then its season value. For example, year 2015 and
        /// season 1 give "2015s1", and the update bundle is "2015s1update".
        /// </summary>
        private static string GetAssetBundleName(Season season)
        {
            return string.Format("{0}s{1}",
                SeasonUtils.GetYear(season),
                SeasonUtils.GetSeason(season));
        }

        private static void Reload(PlayerSmallCardTexture comp)
        {
            comp.Reload();
        }

        /// <summary>
        /// Cards never loaded, and anonymous cards, are skipped because their image does not come
        /// from the bundles.
        /// </summary>
        private void Reload()
        {
            if (loaded && !anonymous)
            {
                this.reload = true;

                if (this.gameObject.activeInHierarchy)
                {
                    LoadTexture();
                }
            }
        }

        /// <summary>
        /// Does nothing unless a reload is pending; the flag is cleared afterwards, so repeated
        /// enables do not fetch again.
        /// </summary>
        private void LoadTexture()
        {
            if (Texture != null && reload)
            {
                Texture texture = null;
                if (!anonymous)
                {
                    var name = GetAssetBundleName(season);

                    var id = playerOriginId.ToString();

                    // The update bundle is tried first so its images take precedence over the base
                    // bundle's.
                    texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>(name + "update", id);
                    if (texture == null)
                    {
                        texture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>(name, id);
                    }
                }

                if (texture == null)
                {
                    string defaultTextureName = mainPosition.IsBatter() ? "default_Fielder_S" : "default_Pitcher_S";
                    texture = Resources.Load<Texture>("Texture/Card/" + defaultTextureName);
                }

                Texture.mainTexture = texture;
                reload = false;
            }
        }

        /// <summary>
        /// A change is detected only by anonymity or origin id, so a call with the same id but a
        /// different season or position keeps the old values.
        /// </summary>
        private void Load(bool anonymous, Season season, long playerOriginId, Position mainPosition)
        {
            if (this.anonymous != anonymous || this.playerOriginId != playerOriginId)
            {
                loaded = true;
                reload = true;

                this.anonymous = anonymous;
                this.season = season;
                this.playerOriginId = playerOriginId;
                this.mainPosition = mainPosition;

                // Before Awake has registered this instance the fetch is deferred; Awake then
                // loads using the stored values.
                if (all.Contains(this))
                {
                    LoadTexture();
                }
            }
        }

        public void Load(bool anonymous, PlayerOrigin playerOrigin)
        {
            this.Load(anonymous, playerOrigin.season, playerOrigin.playerOriginId, playerOrigin.mainPosition);
        }

        public void Load(PlayerOrigin playerOrigin)
        {
            this.Load(playerOrigin.IsAnonymous, playerOrigin);
        }

        public void Load(Player player)
        {
            this.Load(player.IsAnonymous, player.PlayerOrigin);
        }

        public void Load(IngamePlayer player)
        {
            this.Load(player.IsAnonymous, player.PlayerOrigin);
        }

        /// <summary>
        /// Initial players are never treated as anonymous.
        /// </summary>
        public void Load(InitialPlayer player)
        {
            this.Load(false, player.seasonName, player.playerOriginId, player.mainPosition);
        }

        /// <summary>
        /// Returns the existing card component on the texture's object, or adds one bound to that
        /// texture.
        /// </summary>
        public static PlayerSmallCardTexture CreateMissing(UITexture texture)
        {
            var uiCardTexture = texture.GetComponent<PlayerSmallCardTexture>();
            if (uiCardTexture == null)
            {
                uiCardTexture = texture.gameObject.AddComponent<PlayerSmallCardTexture>();
                uiCardTexture.Texture = texture;
            }
            return uiCardTexture;
        }
    }
}
