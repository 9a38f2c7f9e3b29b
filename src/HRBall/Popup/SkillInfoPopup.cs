/*
 * Shows the details of one lineup skill in either a combo panel or an order panel. For a combo
 * skill it builds a list: owned players whose origin has the skill, affected players first, then
 * player origins that have the skill but no owned player. It keeps the number of owned players
 * apart from the rest, so the player-list popup opened from the search button can tell players
 * from origins. The order panel shows only the title and description.
 */
using HRBall.DataModel;
using Valvador.NGUI;
using System.Collections.Generic;
using Valvador.UI;
using System;
using Valvador;

using Debug = UnityEngine.Debug;

namespace HRBall.Popup
{
	public class SkillInfoPopup : NGUIPopup
	{
		public enum SkillInfoPopupType
		{
			ComboInfo,
			OrderInfo,
		}

		LineupSkill skill;

		/// <summary>
		/// Mixes Player and PlayerOrigin entries; the first hasPlayerInInventoryCount entries are
		/// players.
		/// </summary>
		List<object> objectList = new List<object>();
		/// <summary>
		/// This set is cleared at the start of each combo render, so a second combo render in the
		/// same instance does not keep origins recorded by the first.
		/// </summary>
		HashSet<long> playerOriginIds = new HashSet<long>();
		int hasPlayerInInventoryCount;

		public PopupState Open(SkillInfoPopupType type, LineupSkill skill)
		{
			this.skill = skill;
			InitPopup(type, skill);
			    
			ShowLayer();
			return state;
		}

		void InitPopup(SkillInfoPopupType type, LineupSkill skill)
		{
			// Both panels are hidden first and only the panel for the requested type is shown.
			Find("ComboInfo").SetActive(false);
			Find("OrderInfo").SetActive(false);

			switch (type)
			{
				case SkillInfoPopupType.ComboInfo:
					{
						RenderComboInfo(skill);
						break;
					}
				case SkillInfoPopupType.OrderInfo:
					{
						RenderOrderInfo(skill);
						break;
					}
			}
		}

		/// <summary>
		/// Returns -1 whenever a is affected, even if b is too; 1 when only b is affected;
		/// otherwise 0.
		/// </summary>
		public int ComparePlayer(Player a, Player b)
		{
			if (skill.effectedPlayerIds.Contains(a.id))
			{
				return -1;
			}

			if (skill.effectedPlayerIds.Contains(b.id))
			{
				return 1;
			}
			return 0;
		}

		void RenderComboInfo(LineupSkill skill)
		{
			List<Player> effectedList = new List<Player>();
			List<Player> noneEffectedList = new List<Player>();

			playerOriginIds.Clear();
			// Keeps owned players whose origin lists this combo skill.
			List<Player> filteredList = CommonData.players.FindAll(p => p.PlayerOrigin.comboSkills.Contains(skill.skillCode));
			filteredList.ForEach(p => 
			{
				if (skill.effectedPlayerIds.Contains(p.id))
				{
					effectedList.Add(p);
				}
				else
				{
					noneEffectedList.Add(p);
				}
				playerOriginIds.Add(p.playerOriginId);
			});

			// Affected players come first, then the rest, each group in the order of
			// CommonData.players.
			effectedList.AddRange(noneEffectedList);
			objectList = effectedList.ConvertAll(p => (object)p);
			// Counted before any origins are added, so it covers owned players only.
			hasPlayerInInventoryCount = objectList.Count;

			// An origin is added only when no owned player comes from it, for example owning two
			// players of one origin keeps that origin off the list.
			foreach (PlayerOrigin origin in CommonData.playerOrigins.Values)
			{
				if (!playerOriginIds.Contains(origin.playerOriginId) && origin.comboSkills.Contains(skill.skillCode))
				{
					objectList.Add(origin);
				}
			}

			// The title shows the skill name with affected count over condition, as in
			// "name(2/3)".
			Find<UILabel>("ComboInfo/Title").Text("{0}({1}/{2})", CommonData.gameData.comboSkillData[skill.skillCode].skillName, skill.effectedPlayerCount, skill.condition);
			Find<UILabel>("ComboInfo/Info").text =CommonData.gameData.comboSkillData[skill.skillCode].description;
			Find<UILabel>("ComboInfo/Used").Text("{0}\n{1}\n{2}\n{3}", string.Format(Localization.Get("menu_skillAlbum_popup_details_text01"), hasPlayerInInventoryCount), string.Format(Localization.Get("menu_skillAlbum_popup_details_text02"), skill.hasPlayerInLineup), string.Format(Localization.Get("menu_skillAlbum_popup_details_text03"), skill.effectedPlayerCount), string.Format(Localization.Get("menu_skillAlbum_popup_details_text05"), skill.addedTeamPower));
			Find("ComboInfo").SetActive(true);
		}

		void RenderOrderInfo(LineupSkill skill)
		{
			Find<UILabel>("OrderInfo/Title").Text("{0}({1}/{2})", CommonData.gameData.orderSkillData[skill.skillCode].skillName, skill.effectedPlayerCount, skill.condition);
			Find<UILabel>("OrderInfo/Info").text = CommonData.gameData.orderSkillData[skill.skillCode].description;
			Find("OrderInfo").SetActive(true);
		}

		public void OnClickPlayerSearchBtn()
		{
			UIManager.Instance.Popup<SkillAlbumPlayerListPopup>().Open(objectList, skill, hasPlayerInInventoryCount);
		}

		protected override void OnFirstShow()
		{
		}

		protected override void OnShow()
		{
		}

	}
}
