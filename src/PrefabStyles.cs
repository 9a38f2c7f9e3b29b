/*
 * Extension methods that point NGUI sprites, buttons and textures at named images. The sprite
 * helpers build a sprite name by formatting an id or grade text, by choosing between fixed names
 * from flags, or by looking up a skill icon. Each helper returns the same object, so calls can be
 * chained. TextureStyles keeps three default card textures loaded from Resources. It either
 * assigns one of them directly for anonymous players or sets up a TextureLoader with a CDN URL, a
 * placeholder and a fallback chosen by position. Small cards are handed to PlayerSmallCardTexture,
 * and asset textures try a loaded asset before falling back to a URL.
 */
using UnityEngine;
using System;
using Valvador;
using Valvador.NGUI;
using Valvador.Resource;
using HRBall;
using HRBall.Common;
using HRBall.DataModel;
using DataModel = HRBall.DataModel;

public static class SpriteStyles
{
	public static UISprite LargeTeamLogo(this UISprite sprite, DataModel.TeamOrigin originalTeam)
	{
		// The three logo sizes differ in prefix and suffix: "team_X_L", "team02_X_S" and
		// "team01_X_M", where X is the team's GetSpriteName result.
		sprite.spriteName = string.Format("team_{0}_L", originalTeam.GetSpriteName());
		return sprite;
	}
	
	public static UISprite SmallTeamLogo(this UISprite sprite, DataModel.TeamOrigin originalTeam)
	{
		sprite.spriteName = string.Format("team02_{0}_S",originalTeam.GetSpriteName());
		return sprite;
	}
	
	public static UISprite MediumTeamLogo(this UISprite sprite, DataModel.TeamOrigin originalTeam)
	{
		sprite.spriteName = string.Format("team01_{0}_M", originalTeam.GetSpriteName());
		return sprite;
	}
	
	public static UISprite PlayerSmallFrame(this UISprite sprite, DataModel.PlayerOrigin player)
	{
		// Spaces are removed from the grade text, so a grade text "A B" gives "minicard_frame_AB";
		// the InitialPlayer overload and PlayerGradeEmblem build their names the same way.
		sprite.spriteName = string.Format("minicard_frame_{0}", DataModel.PlayerGradeUtils.GetText(player.grade).Replace(" ", string.Empty));
		return sprite;
	}
	
	public static UISprite PlayerSmallFrame(this UISprite sprite, DataModel.InitialPlayer player)
	{
		sprite.spriteName = string.Format("minicard_frame_{0}", DataModel.PlayerGradeUtils.GetText(player.grade).Replace(" ", string.Empty));
		return sprite;
	}
	
	public static UISprite PlayerGradeEmblem(this UISprite sprite, DataModel.PlayerOrigin player)
	{
		sprite.spriteName = string.Format("grade_emblem_{0}", DataModel.PlayerGradeUtils.GetText(player.grade).Replace(" ", string.Empty));
		return sprite;
	}
	
	/// <summary>
	/// A batter takes the blue set and anyone else the red set; highlight switches to the
	/// "contants_frame_on" family.
	/// </summary>
	public static UISprite TableCell(this UISprite sprite, bool batter, bool highlight = false)
	{
		if (batter)
		{
			sprite.spriteName = highlight ? "contants_frame_on" : "table_blue_1";
		}
		else
		{
			sprite.spriteName = highlight ? "contants_frame_on_red" : "table_red_1";
		}
		return sprite;
	}
	public static UISprite TableCell2(this UISprite sprite, bool batter)
	{
			sprite.spriteName = batter ? "table_blue_2" : "table_red_2";
		
		return sprite;
	}
	/// <summary>
	/// The same batter/highlight choice as TableCell, drawn from the SkillPannel sprite set.
	/// </summary>
	public static UISprite TableCell3(this UISprite sprite, bool batter,bool highlight = false)
	{
		if (batter)
		{
			sprite.spriteName = highlight? "SkillPannel_blue_on":"SkillPannel_blue_off";
		}
		else
		{
			sprite.spriteName = highlight? "SkillPannel_red_on":"SkillPannel_red_off";
		}
		return sprite;
	}
	public static UISprite TableCell4(this UISprite sprite, bool highlight = false)
	{
			sprite.spriteName = highlight? "MissionPannel_on":"MissionPannel_off";
		
		return sprite;
	}
	public static UISprite PositionBg(this UISprite sprite, bool fit)
	{
		sprite.spriteName = fit ? "position_bg_blue" : "position_bg_red";
		return sprite;
	}
    public static UISprite LineupSkillTable1(this UISprite sprite, DataModel.LineupSkillTarget target)
    {
        // The enum's integer value indexes the array, so only the values 0, 1 and 2 are valid; any
        // other value throws IndexOutOfRangeException.
        string[] strArr = {"table_blue_1","table_red_1","table_gree_1"};
        sprite.spriteName = strArr[(int)target];
        return sprite;
    }
    public static UISprite LineupSkillTable2(this UISprite sprite, DataModel.LineupSkillTarget target)
    {
        string[] strArr = { "table_blue_2", "table_red_2", "table_gree_2" };
        sprite.spriteName = strArr[(int)target];
        return sprite;
    }
    public static UISprite MainSkill(this UISprite sprite, DataModel.MainSkill mainSkill)
	{
		return MainSkill(sprite, mainSkill.id);
	}
	
	/// <summary>
	/// A code missing from mainSkillData leaves the sprite's current name unchanged; SubSkill works
	/// the same way with subSkillData.
	/// </summary>
	public static UISprite MainSkill(this UISprite sprite, int code)
	{
		SkillData skillData;
		if (CommonData.gameData.mainSkillData.TryGetValue (code, out skillData))
		{
			sprite.spriteName = skillData.skillIcon;
		}
		return sprite;
	}
	public static UISprite SkillFrame(this UISprite sprite,bool hasSkill)
	{
		if(hasSkill)
			sprite.spriteName = "com_item_bg_01";
		else
				sprite.spriteName = "com_item_bg_02";
		return sprite;
	}
	public static UISprite SubSkill (this UISprite sprite, DataModel.SubSkill subSkill)
	{
		return SubSkill(sprite, subSkill.id);
	}
	
	public static UISprite SubSkill(this UISprite sprite, int code)
	{
		SkillData skillassetData;
		if (CommonData.gameData.subSkillData.TryGetValue (code, out skillassetData))
		{
			sprite.spriteName = skillassetData.skillIcon;
		}
		return sprite;
	}
	
	/// <summary>
	/// active sets whether the button can be pressed; selected picks its normal-state sprite.
	/// </summary>
	public static UIButton FilterButton(this UIButton button, bool active, bool selected)
	{
		button.isEnabled = active;
		button.normalSprite = selected ? "btn_com_on" : "btn_com_off";
		return button;
	}
	
	public static UISprite TickerTag(this UISprite sprite, HRBall.DataModel.TickerType tickerType)
	{
		// Ticker types not listed below keep this default; the three hero types share one tag.
		string spriteName = "ticker_tag_01";
		switch (tickerType)
		{
		case HRBall.DataModel.TickerType.NOTICE:
			spriteName = "ticker_tag_01";
			break;
		case HRBall.DataModel.TickerType.CLAN_NOTICE:
			spriteName = "ticker_tag_02";
			break;
		case HRBall.DataModel.TickerType.GET_HERO:
		case HRBall.DataModel.TickerType.GET_SUPER_HERO:
		case HRBall.DataModel.TickerType.GET_LEGEND:
			spriteName = "ticker_tag_03";
			break;
		case HRBall.DataModel.TickerType.TRADE:
			spriteName = "ticker_tag_04";
			break;
		}
		sprite.spriteName = spriteName;
		return sprite;
	}
}
public static class TextureStyles
{
	private static Texture2D backCard;
	private static Texture2D batterDefaultCard;
	private static Texture2D pitcherDefaultCard;

	/// <summary>
	/// The static constructor fills the three cached textures before any extension method runs.
	/// </summary>
	static TextureStyles()
	{
		backCard = Resources.Load<Texture2D>("Texture/Card/back_card_L");
		batterDefaultCard = Resources.Load<Texture2D>("Texture/Card/default_Fielder_L");
		pitcherDefaultCard = Resources.Load<Texture2D>("Texture/Card/default_Pitcher_L");
		LoadDefault();
	}

	private static void LoadDefault()
	{
		backCard = Resources.Load<Texture2D>("Texture/Card/back_card_L");
		batterDefaultCard = Resources.Load<Texture2D>("Texture/Card/default_Fielder_L");
		pitcherDefaultCard = Resources.Load<Texture2D>("Texture/Card/default_Pitcher_L");
	}
	
	private static UITexture DefaultLargePlayerCardTexture(this UITexture texture, DataModel.Position position)
	{
		// Unity's null check treats a destroyed texture as null, so this reloads all three
		// defaults when the back card is gone; the other two are not checked.
		if (backCard == null) {
			LoadDefault ();
		}
		TextureLoader loader = texture.GetComponent<TextureLoader>();
		if (loader != null)
		{
			// Clears the loader's TextureName so that an attached loader no longer holds a card
			// URL while the default texture is set directly.
			loader.TextureName = null;
		}
		texture.mainTexture = DataModel.PositionUtils.IsBatter(position) ? batterDefaultCard : pitcherDefaultCard;
		return texture;
	}
	
	private static UITexture LargePlayerCard(this UITexture texture, DataModel.Position position, long playerOriginId)
	{
		if (backCard == null) {
			LoadDefault ();
		}
		// Example: an id of 1234 gives "<cdnUrl><assetPath>/playerBigCards/1234.jpg".
		string url = string.Format("{0}{1}/playerBigCards/{2}.jpg", BuildPhaseSetting.Instance.cdnUrl, BuildPhaseSetting.Instance.assetPath, playerOriginId);
		TextureLoader loader = texture.GetComponent<TextureLoader>();
		// Reuses an existing loader, so calling this again on the same texture only updates its
		// settings.
		if (loader == null)
		{
			loader = texture.gameObject.AddComponent<TextureLoader>();
		}
		loader.MakePixelPerfect = false;
		loader.DefaultTexture = backCard;
		loader.FallbackTexture = DataModel.PositionUtils.IsBatter(position) ? batterDefaultCard : pitcherDefaultCard;
		// Set last, after the placeholder and fallback textures are configured.
		loader.TextureName = url;
		return texture;
	}
	
	/// <summary>
	/// Anonymous players get the local default card without any URL; all others load by origin id.
	/// The Player and IngamePlayer overloads follow the same rule.
	/// </summary>
	public static UITexture LargePlayerCard(this UITexture texture, DataModel.PlayerOrigin playerOrigin)
	{
		if (playerOrigin.IsAnonymous)
		{
			DefaultLargePlayerCardTexture(texture, playerOrigin.mainPosition);
		}
		else
		{
			LargePlayerCard(texture, playerOrigin.mainPosition, playerOrigin.playerOriginId);
		}
		return texture;
	}
	
	public static UITexture LargePlayerCard(this UITexture texture, DataModel.Player player)
	{
		if (player.IsAnonymous)
		{
			DefaultLargePlayerCardTexture(texture, player.PlayerOrigin.mainPosition);
		}
		else
		{
			LargePlayerCard(texture, player.PlayerOrigin.mainPosition, player.playerOriginId);
		}
		return texture;
	}
	
	public static UITexture LargePlayerCard(this UITexture texture, DataModel.IngamePlayer player)
	{
		if (player.IsAnonymous)
		{
			DefaultLargePlayerCardTexture(texture, player.PlayerOrigin.mainPosition);
		}
		else
		{
			LargePlayerCard(texture, player.PlayerOrigin.mainPosition, player.playerOriginId);
		}
		return texture;
	}
	
	/// <summary>
	/// There is no anonymous check here, so an InitialPlayer always takes the URL path.
	/// </summary>
	public static UITexture LargePlayerCard(this UITexture texture, DataModel.InitialPlayer player)
	{
		return LargePlayerCard(texture, player.mainPosition, player.playerOriginId);
	}
	
	public static UITexture SmallPlayerCard(this UITexture texture, DataModel.PlayerOrigin playerOrigin)
	{
        HRBall.Components.PlayerSmallCardTexture.CreateMissing(texture).Load(playerOrigin);

		return texture;
	}
	
	public static UITexture SmallPlayerCard(this UITexture texture, DataModel.Player player)
	{
        HRBall.Components.PlayerSmallCardTexture.CreateMissing(texture).Load(player);
        return texture;
	}
	
	public static UITexture SmallPlayerCard(this UITexture texture, DataModel.IngamePlayer player)
	{
        HRBall.Components.PlayerSmallCardTexture.CreateMissing(texture).Load(player);
        return texture;
    }
	
	public static UITexture SmallPlayerCard(this UITexture texture, DataModel.InitialPlayer player)
	{
        HRBall.Components.PlayerSmallCardTexture.CreateMissing(texture).Load(player);

        return texture;
	}

	/// <summary>
	/// ResourceLoader is tried first with the asset name and the small file name. When it returns
	/// null, the image is loaded from the small URL; makePixelPerfect is used only on that path.
	/// </summary>
	public static UITexture LoadAssetSmallTexture(this UITexture texture, string assetName, DataModel.ItemResourceInfo info, bool makePixelPerfect = true)
	{
		Texture t = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>(assetName, info.imageSmallFileName);
		if (t == null)
		{
			NGUIUtils.Load(texture, info.imageSmallUrl, makePixelPerfect);
		}
		else
		{
			texture.mainTexture = t;
		}
		return texture;
	}
	
	/// <summary>
	/// Works like LoadAssetSmallTexture, using the big file name and URL.
	/// </summary>
	public static UITexture LoadAssetLargeTexture(this UITexture texture, string assetName, DataModel.ItemResourceInfo info, bool makePixelPerfect = true)
	{
		Texture t = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>(assetName, info.imageBigFileName);
		if (t == null)
		{
			NGUIUtils.Load(texture, info.imageBigUrl, makePixelPerfect);
		}
		else
		{
			texture.mainTexture = t;
		}
		return texture;
	}
}
