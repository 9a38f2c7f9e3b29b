/*
 * Puts large player card art on a MeshRenderer. Anonymous players get a local default card texture
 * assigned straight to the material. All other players go through a MeshTextureLoader, which is
 * pointed at a JPEG named by player origin id under the configured CDN path. The public overloads
 * first overwrite the shared backCard with the batter or pitcher default, so the loader's fallback
 * matches the player's main position.
 */
using UnityEngine;
using HRBall.DataModel;
using Valvador.NGUI;

public static class MeshTextureStyles
{
    #region Card loading
    /// <summary>
    /// Loaded once with the class, then replaced by whichever position default the most recent
    /// public call loaded.
    /// </summary>
    private static Texture2D backCard = Resources.Load<Texture2D>("Texture/Card/back_card_L");

    static MeshRenderer LargePlayerCard(this MeshRenderer renderer, MeshTextureLoader loader, long playerOriginId, string shaderTextureName)
    {
        // cdnUrl and assetPath are joined with no separator. For example, cdnUrl A, assetPath B
        // and id 42 give AB/playerBigCards/42.jpg.
        var url = string.Format("{0}{1}/playerBigCards/{2}.jpg", BuildPhaseSetting.Instance.cdnUrl, BuildPhaseSetting.Instance.assetPath, playerOriginId);

        // A null loader is resolved to the renderer's existing component, or a new one is added,
        // so repeated calls on one renderer reuse the same loader.
        if (loader == null)
        {
            loader = renderer.GetComponent<MeshTextureLoader>();
            if (loader == null)
            {
                loader = renderer.gameObject.AddComponent<MeshTextureLoader>();
            }
        }

        loader.DefaultTexture = backCard;
        loader.material = renderer.material;
        loader.shaderTextureName = shaderTextureName;
        // The URL is assigned last, after the fallback texture, material and shader slot are in
        // place.
        loader.TextureName = url;
        return renderer;
    }

    public static MeshRenderer LargePlayerCard(this MeshRenderer renderer, MeshTextureLoader loader, PlayerOrigin playerOrigin)
    {
        backCard = Resources.Load<Texture2D>(PositionUtils.IsBatter(playerOrigin.mainPosition) ? "Texture/Card/default_Fielder_L" : "Texture/Card/default_Pitcher_L");

        if (playerOrigin.IsAnonymous)
        {
            if (PositionUtils.IsBatter(playerOrigin.mainPosition))
            {
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/Card/default_Fielder_L");
            }
            else
            {
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/Card/default_Pitcher_L");
            }
        }
        else
        {
            // This overload passes null as the shader texture name.
            LargePlayerCard(renderer, loader, playerOrigin.playerOriginId, null);
        }

        return renderer;
    }

    public static MeshRenderer LargePlayerCard(this MeshRenderer renderer, MeshTextureLoader loader, PlayerOrigin playerOrigin, string shaderTextureName)
    {
        backCard = Resources.Load<Texture2D>(PositionUtils.IsBatter(playerOrigin.mainPosition) ? "Texture/Card/default_Fielder_L" : "Texture/Card/default_Pitcher_L");

        if (playerOrigin.IsAnonymous)
        {
            if (PositionUtils.IsBatter(playerOrigin.mainPosition))
            {
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/Card/default_Fielder_L");
            }
            else
            {
                renderer.material.mainTexture = Resources.Load<Texture>("Texture/Card/default_Pitcher_L");
            }
        }
        else
        {
            LargePlayerCard(renderer, loader, playerOrigin.playerOriginId, shaderTextureName);
        }

        return renderer;
    }
    #endregion
}
