/*
 * Shows which players of a lineup a single lineup skill affects, split into batter and pitcher
 * tabs, together with that skill's ability buffs. Open stores the lineup holder and the skill
 * before ShowPopup. OnShow picks the starting tab, fills both tabs' player lists and buff labels,
 * and resets both scroll views. RefreshLineupPlayers builds one item per lineup player, marks the
 * players in the skill's effected ids, sorts them by lineup order and splits them by position.
 * OnSyncPlayers reruns only the player lists.
 */
using HRBall.Components;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
  public class LineupSkillPlayersPopup : NGUIPopup
  {
    [SerializeField]
    private GameObject playerPrefab;
    private LineupDataHolder lineupDataHolder;
    private LineupSkill lineupSkill;

    public PopupState Open(LineupDataHolder lineupDataHolder, LineupSkill lineupSkill)
    {
      this.lineupDataHolder = lineupDataHolder;
      this.lineupSkill = lineupSkill;
      return this.ShowPopup();
    }

    protected override void OnFirstShow()
    {
      // The Tabs names double as child object names, so "{0}/..." paths resolve to "Batter/..."
      // and "Pitcher/...".
      LayerUtils.SetupTabs<LineupSkillPlayersPopup.Tabs>(this, null);
      EventDelegate.Add(this.Find<UIButton>("TabButtons/Batter").onClick, () => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03", false));
      EventDelegate.Add(this.Find<UIButton>("TabButtons/Pitcher").onClick, () => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03", false));
    }

    protected override void OnShow()
    {
      SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP", false);
      // Only a PITCHER target opens on the pitcher tab; every other target, COMMON included, opens
      // on the batter tab.
      LayerUtils.SelectTab<LineupSkillPlayersPopup.Tabs>(this, this.lineupSkill.lineupSkillTarget != LineupSkillTarget.PITCHER ? LineupSkillPlayersPopup.Tabs.Batter : LineupSkillPlayersPopup.Tabs.Pitcher);
      this.RefreshLineupPlayers();
      this.RefreshBuff();
      // Both tabs are reset so that the hidden tab does not keep a scroll position from an earlier
      // opening.
      this.Find<ResetScrollPosition>("{0}/List/Scroll", LineupSkillPlayersPopup.Tabs.Batter).Reset();
      this.Find<ResetScrollPosition>("{0}/List/Scroll", LineupSkillPlayersPopup.Tabs.Pitcher).Reset();
    }

    private void OnSyncPlayers()
    {
      this.RefreshLineupPlayers();
    }

    private void RefreshBuff()
    {
      // Each ability type is tested against the batter and the pitcher checks separately, so each
      // tab lists only its own abilities.
      List<PlayerAbilityType> batterAbilities = this.lineupSkill.effectAbilityTypes.FindAll(e => PlayerAbilityTypeUtils.IsBatterAbility(e));
      List<PlayerAbilityType> pitcherAbilities = this.lineupSkill.effectAbilityTypes.FindAll(e => PlayerAbilityTypeUtils.IsPitcherAbility(e));
      UILabel batterBuff = this.Find<UILabel>("{0}/Buff", LineupSkillPlayersPopup.Tabs.Batter);
      this.Find<UILabel>("{0}/Label", LineupSkillPlayersPopup.Tabs.Batter).LocalizedText("lineup_orderSkill_popup_player_text02", "    ");
      // Both tabs show the same affected-player count, because the skill holds a single count.
      this.Find<UILabel>("{0}/Count", LineupSkillPlayersPopup.Tabs.Batter).text = this.lineupSkill.effectedPlayerCount.ToString();
      // Five matching abilities are shown as one localized label with a single bonus instead of
      // one entry per ability.
      if (batterAbilities.Count == 5)
      {
        batterBuff.Text("[30C8FF]{0}[-] +{1}", Localization.Get("lineup_orderSkill_popup_player_text01"), this.lineupSkill.effectAbility);
      }
      else if (batterAbilities.Count == 0)
      {
        batterBuff.Text(string.Empty);
      }
      else
      {
        // Each entry uses NGUI colour tags, e.g. two abilities with effectAbility 3 give
        // "[30C8FF]A[-][FFFFFF]+3[-] [30C8FF]B[-][FFFFFF]+3[-]".
        List<string> buffTexts = batterAbilities.ConvertAll<string>(e => string.Format("[30C8FF]{0}[-][FFFFFF]+{1}[-]", I18nUtils.ToLocalizedString(e), this.lineupSkill.effectAbility));
        batterBuff.text = string.Join(" ", buffTexts.ToArray());
      }
      // The pitcher tab repeats the batter logic, using the pitcher ability subset.
      UILabel pitcherBuff = this.Find<UILabel>("{0}/Buff", LineupSkillPlayersPopup.Tabs.Pitcher);
      this.Find<UILabel>("{0}/Label", LineupSkillPlayersPopup.Tabs.Pitcher).LocalizedText("lineup_orderSkill_popup_player_text02", "    ");
      this.Find<UILabel>("{0}/Count", LineupSkillPlayersPopup.Tabs.Pitcher).text = this.lineupSkill.effectedPlayerCount.ToString();
      if (pitcherAbilities.Count == 5)
      {
        pitcherBuff.Text("[30C8FF]{0}[-] +{1}", Localization.Get("lineup_orderSkill_popup_player_text01"), this.lineupSkill.effectAbility);
      }
      else if (pitcherAbilities.Count == 0)
      {
        pitcherBuff.Text(string.Empty);
      }
      else
      {
        List<string> buffTexts = pitcherAbilities.ConvertAll<string>(e => string.Format("[30C8FF]{0}[-][FFFFFF]+{1}[-]", I18nUtils.ToLocalizedString(e), this.lineupSkill.effectAbility));
        pitcherBuff.text = string.Join(" ", buffTexts.ToArray());
      }
    }

    private void RefreshLineupPlayers()
    {
      List<LineupPlayerListItem> items = new List<LineupPlayerListItem>();
      using (List<LineupPlayer>.Enumerator enumerator = this.lineupDataHolder.Lineup.lineupPlayers.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          LineupPlayer lineupPlayer = enumerator.Current;
          LineupPlayerListItem playerListItem = new LineupPlayerListItem();
          playerListItem.lineupType = this.lineupDataHolder.LineupType;
          playerListItem.lineupPlayer = lineupPlayer;
          playerListItem.player = this.lineupDataHolder.FindPlayer(lineupPlayer.playerId);
          // Selected marks the players that the skill counts as affected.
          playerListItem.selected = this.lineupSkill.effectedPlayerIds.Contains(lineupPlayer.playerId);
          playerListItem.lineupBuilder = this.lineupDataHolder.Builder;
          items.Add(playerListItem);
        }
      }
      // Sorting happens before the split, so each tab's list keeps the lineup order.
      items.Sort((x, y) => x.lineupPlayer.lineupOrder.CompareTo(y.lineupPlayer.lineupOrder));
      // Each tab is filtered from the same sorted items by its own position test.
      this.Find<DataHolder>("{0}/List/Scroll/Data", LineupSkillPlayersPopup.Tabs.Batter).Data = items.FindAll(p => LineupPositionUtils.IsBatter(p.lineupPlayer.lineupPosition));
      this.Find<DataHolder>("{0}/List/Scroll/Data", LineupSkillPlayersPopup.Tabs.Pitcher).Data = items.FindAll(p => LineupPositionUtils.IsPitcher(p.lineupPlayer.lineupPosition));
    }

    private enum Tabs
    {
      Batter,
      Pitcher,
    }
  }
}
