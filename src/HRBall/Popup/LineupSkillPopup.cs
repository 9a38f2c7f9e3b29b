/*
 * Shows a lineup's skills as a scrolling list, in either an order-skill mode or a combo-skill
 * mode. OpenOrderSkill and OpenComboSkill store the mode and the lineup holder before calling
 * ShowPopup, because OnShow reads both. OnFirstShow finds the list panel once and wires row
 * clicks. Each OnShow plays a sound and branches on the mode to a filler that filters and sorts
 * the skills, picks that mode's row renderer, fills the title and summary labels from the applied
 * skills, and hands the list to the panel. Tapping a row opens LineupSkillPlayersPopup for that
 * skill with the same holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.Components;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public class LineupSkillPopup : NGUIPopup
	{
		/// <summary>
		/// Chooses which filler and renderer OnShow uses, since one panel and set of labels serves
		/// both kinds of skill.
		/// </summary>
		private enum SkillType { OrderSkill, ComboSkill, }

		private LineupDataHolder lineupDataHolder;
		private DataScrollPanel dataPanel;
		private SkillType skillType;

		public PopupState OpenOrderSkill(LineupDataHolder lineupDataHolder)
		{
			this.skillType = SkillType.OrderSkill;
			this.lineupDataHolder = lineupDataHolder;
			return ShowPopup();
		}

		public PopupState OpenComboSkill(LineupDataHolder lineupDataHolder)
		{
			this.skillType = SkillType.ComboSkill;
			this.lineupDataHolder = lineupDataHolder;
			return ShowPopup();
		}

		protected override void OnFirstShow()
		{
			dataPanel = Find<DataScrollPanel>("List/Scroll/Data");
			dataPanel.AddChildEventListener(new DataEvents { OnClick = this.OnClickSkill });
		}

		protected override void OnShow()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");

			switch (skillType)
			{
				case SkillType.OrderSkill:
					this.OnShowOrderSkill();
					break;
				case SkillType.ComboSkill:
					this.OnShowComboSkill();
					break;
			}

			dataPanel.GetComponent<DataScrollPanel>().ResetPosition();
		}
             
		/// <summary>
		/// Sorts best-filled skills first: higher effectedPlayerCount/condition ratio, then higher
		/// effectedPlayerCount, then higher hasPlayerInLineup. Example: 2/4 and 3/6 both give 0.5,
		/// so 3/6 sorts first on its larger count. A condition of 0 gives an infinite float ratio
		/// instead of throwing.
		/// </summary>
		private int CompareLineupSkill(LineupSkill x, LineupSkill y)
		{
			// x.effectedPlayerCount / x.condition의 비율로 내림차순 정렬
			var xRatio = (float)x.effectedPlayerCount / (float)x.condition;
			var yRatio = (float)y.effectedPlayerCount / (float)y.condition;
			var c = yRatio.CompareTo(xRatio);
			// Ties on ratio fall back to the larger effected count, and then to the larger
			// in-lineup count.
			if (c == 0) c = y.effectedPlayerCount.CompareTo(x.effectedPlayerCount);
			if (c == 0) c = y.hasPlayerInLineup.CompareTo(x.hasPlayerInLineup);
			return c;
		}

		private void OnShowOrderSkill()
		{
			var lineup = lineupDataHolder.Lineup;
			// Stays empty when orderSkills is null, so the list is empty and the summary shows 0
			// skills and 0 power.
			var skills = new List<LineupSkill>();
			// Keeps skills at or above 30% of their condition. With condition 10, at least 3
			// effected players are needed (3/10 = 0.3 passes, 2/10 does not).
			if (lineup.orderSkills != null)
			{
				// 조건갯수의 30% 이상만 필터링
				skills = lineup.orderSkills.FindAll(s => ((float)s.effectedPlayerCount / (float)s.condition) >= 0.3f);
				skills.Sort(this.CompareLineupSkill);
			}
			// Only applied skills feed the count and power summary, but the list still shows the
			// unapplied ones, which the renderer greys out.
			var applyedSkills = skills.FindAll(e => e.apply);

			// The same panel serves both modes, so the row renderer is switched here to match the
			// current mode.
			dataPanel.RenderItem = RenderOrderSkill;

			Find<UILocalize>("Title/Label").key = "lineup_info_popup_orderSkill_title01";
			Find<UILocalize>("Summary/Label").key = "lineup_info_popup_orderSkill_text01";
			NGUIUtils.LocalizedText(Find<UILabel>("Summary/Count"), "lineup_info_popup_orderSkill_text02", applyedSkills.Count);
			// The summed added team power is shown with digit grouping, e.g. 12345 becomes
			// "12,345".
			NGUIUtils.LocalizedText(Find<UILabel>("Summary/TP"),
				"lineup_info_popup_orderSkill_text03",
				LineupSkill.SumAddedTeamPower(applyedSkills).ToString("#,##0")
			);

			dataPanel.GetComponent<DataHolder>().Data = skills;
		}

		private void OnShowComboSkill()
		{
			var lineup = lineupDataHolder.Lineup;
			var skills = new List<LineupSkill>();
			// Unlike order mode, there is no ratio threshold here. A combo skill is kept only if
			// hasPlayerInLineup is above zero.
			if (lineup.comboSkills != null)
			{
				// 조건을 모두 만족한 스킬만 필터링
				skills = lineup.comboSkills.FindAll(s => s.hasPlayerInLineup > 0);
				skills.Sort(this.CompareLineupSkill);
			}
			var applyedSkills = skills.FindAll(e => e.apply);

			dataPanel.RenderItem = RenderComboSkill;

			Find<UILocalize>("Title/Label").key = "lineup_info_popup_combinationSkill_title01";
			Find<UILocalize>("Summary/Label").key = "lineup_info_popup_combinationSkill_text01";
			NGUIUtils.LocalizedText(Find<UILabel>("Summary/Count"), "lineup_info_popup_combinationSkill_text02", applyedSkills.Count);
			NGUIUtils.LocalizedText(Find<UILabel>("Summary/TP"),
				"lineup_info_popup_combinationSkill_text03",
				LineupSkill.SumAddedTeamPower(applyedSkills).ToString("#,##0")
			);

			dataPanel.GetComponent<DataHolder>().Data = skills;
		}

		/// <summary>
		/// Applied skills get a white name and bright blue description, and unapplied ones grey and
		/// a dimmer blue. The name reads as name(effected/condition), e.g. "(3/5)". Order rows hide
		/// the Players label.
		/// </summary>
		private void RenderOrderSkill(GameObject go, object value)
		{
			var lineupSkill = value as LineupSkill;

			// 적용되지 않은 스킬 회색 처리
			Color c1 = lineupSkill.apply ? Color.white : Color.gray;
			Color32 c2 = lineupSkill.apply ? new Color32(48, 200, 255, 255) : new Color32(80, 150, 180, 255);

			go.GetComponent<UISprite>().TableCell4(lineupSkill.apply);
			go.Find<UILabel>("Name").Color(c1).Text("{0}({1}/{2})", I18nUtils.GetOrderSkillName(lineupSkill.skillCode), lineupSkill.effectedPlayerCount, lineupSkill.condition);
			go.Find<UILabel>("Description").Color((Color)c2).Text(I18nUtils.GetOrderSkillDesc(lineupSkill.skillCode));
			go.Find("Players").SetActive(false);
		}

		private void RenderComboSkill(GameObject go, object value)
		{
			var lineupSkill = value as LineupSkill;

			// 적용되지 않은 스킬 회색 처리
			Color c1 = lineupSkill.apply ? Color.white : Color.gray;
			Color32 c2 = lineupSkill.apply ? new Color32(48, 200, 255, 255) : new Color32(80, 150, 180, 255);

			// The combo row also fills the Players label with hasPlayerInLineup and turns it back
			// on, since the order renderer hides it.
			go.GetComponent<UISprite>().TableCell4(lineupSkill.apply);
			go.Find<UILabel>("Name").Color(c1).Text("{0}({1}/{2})", I18nUtils.GetComboSkillName(lineupSkill.skillCode), lineupSkill.effectedPlayerCount, lineupSkill.condition);
			go.Find<UILabel>("Players").Color(c1).LocalizedText("lineup_info_popup_combinationSkill_text04", lineupSkill.hasPlayerInLineup);
			go.Find<UILabel>("Description").Color((Color)c2).Text(I18nUtils.GetComboSkillDesc(lineupSkill.skillCode));
			go.Find("Players").SetActive(true);
		}

		/// <summary>
		/// Reads the LineupSkill bound to the tapped row and passes it, with the same lineup
		/// holder, to the players popup.
		/// </summary>
		private void OnClickSkill(DataEventSource source)
		{
			var lineupSkill = source.GetComponent<DataHolder>().Data as LineupSkill;
			UIManager.Instance.Popup<LineupSkillPlayersPopup>().Open(
				this.lineupDataHolder,
				lineupSkill
			);
		}
	}
}
