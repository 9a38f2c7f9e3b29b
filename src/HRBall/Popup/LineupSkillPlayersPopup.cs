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
      LayerUtils.SetupTabs<LineupSkillPlayersPopup.Tabs>((UILayer) this, (Action<GameObject, LineupSkillPlayersPopup.Tabs>) null);
      EventDelegate.Add(this.Find<UIButton>("TabButtons/Batter").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03", false)));
      EventDelegate.Add(this.Find<UIButton>("TabButtons/Pitcher").onClick, (EventDelegate.Callback) (() => SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("COMMON_BTN_03", false)));
    }

    protected override void OnShow()
    {
      SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP", false);
      // Only a PITCHER-target skill opens on the pitcher tab; every other target, COMMON included,
      // opens on the batter tab.
      LayerUtils.SelectTab<LineupSkillPlayersPopup.Tabs>((UILayer) this, this.lineupSkill.lineupSkillTarget != LineupSkillTarget.PITCHER ? LineupSkillPlayersPopup.Tabs.Batter : LineupSkillPlayersPopup.Tabs.Pitcher);
      this.RefreshLineupPlayers();
      this.RefreshBuff();
      // Both scroll lists are reset so a reopened popup does not keep the previous scroll
      // position.
      this.Find<ResetScrollPosition>("{0}/List/Scroll", (object) LineupSkillPlayersPopup.Tabs.Batter).Reset();
      this.Find<ResetScrollPosition>("{0}/List/Scroll", (object) LineupSkillPlayersPopup.Tabs.Pitcher).Reset();
    }

    /// <summary>
    /// Rebuilds only the player lists; the buff text depends on the skill alone and stays the same.
    /// </summary>
    private void OnSyncPlayers()
    {
      this.RefreshLineupPlayers();
    }

    /// <summary>
    /// The batter and pitcher tabs are filled separately, each from the skill's abilities that
    /// belong to that kind of player.
    /// </summary>
    private void RefreshBuff()
    {
      List<PlayerAbilityType> playerAbilityTypeList1 = this.lineupSkill.effectAbilityTypes.FindAll((Predicate<PlayerAbilityType>) (e => PlayerAbilityTypeUtils.IsBatterAbility(e)));
      List<PlayerAbilityType> playerAbilityTypeList2 = this.lineupSkill.effectAbilityTypes.FindAll((Predicate<PlayerAbilityType>) (e => PlayerAbilityTypeUtils.IsPitcherAbility(e)));
      UILabel component1 = this.Find<UILabel>("{0}/Buff", (object) LineupSkillPlayersPopup.Tabs.Batter);
      this.Find<UILabel>("{0}/Label", (object) LineupSkillPlayersPopup.Tabs.Batter).LocalizedText("lineup_orderSkill_popup_player_text02", (object) "    ");
      this.Find<UILabel>("{0}/Count", (object) LineupSkillPlayersPopup.Tabs.Batter).text = this.lineupSkill.effectedPlayerCount.ToString();
      // Five abilities of one kind are shown as a single localized summary label instead of
      // listing each ability.
      if (playerAbilityTypeList1.Count == 5)
      {
        component1.Text("[30C8FF]{0}[-] +{1}", (object) Localization.Get("lineup_orderSkill_popup_player_text01"), (object) this.lineupSkill.effectAbility);
      }
      else if (playerAbilityTypeList1.Count == 0)
      {
        // No ability of this kind clears the label, so a batter-only skill leaves the pitcher buff
        // empty and the other way round.
        component1.Text(string.Empty);
      }
      else
      {
        // Each ability gets the same bonus value, in NGUI colour markup: blue name and white
        // "+value".
        List<string> strList = playerAbilityTypeList1.ConvertAll<string>((Converter<PlayerAbilityType, string>) (e => string.Format("[30C8FF]{0}[-][FFFFFF]+{1}[-]", (object) I18nUtils.ToLocalizedString(e), (object) this.lineupSkill.effectAbility)));
        component1.text = string.Join(" ", strList.ToArray());
      }
      UILabel component2 = this.Find<UILabel>("{0}/Buff", (object) LineupSkillPlayersPopup.Tabs.Pitcher);
      this.Find<UILabel>("{0}/Label", (object) LineupSkillPlayersPopup.Tabs.Pitcher).LocalizedText("lineup_orderSkill_popup_player_text02", (object) "    ");
      this.Find<UILabel>("{0}/Count", (object) LineupSkillPlayersPopup.Tabs.Pitcher).text = this.lineupSkill.effectedPlayerCount.ToString();
      if (playerAbilityTypeList2.Count == 5)
      {
        component2.Text("[30C8FF]{0}[-] +{1}", (object) Localization.Get("lineup_orderSkill_popup_player_text01"), (object) this.lineupSkill.effectAbility);
      }
      else if (playerAbilityTypeList2.Count == 0)
      {
        component2.Text(string.Empty);
      }
      else
      {
        List<string> strList = playerAbilityTypeList2.ConvertAll<string>((Converter<PlayerAbilityType, string>) (e => string.Format("[30C8FF]{0}[-][FFFFFF]+{1}[-]", (object) I18nUtils.ToLocalizedString(e), (object) this.lineupSkill.effectAbility)));
        component2.text = string.Join(" ", strList.ToArray());
      }
    }

    private void RefreshLineupPlayers()
    {
      List<LineupPlayerListItem> lineupPlayerListItemList = new List<LineupPlayerListItem>();
      using (List<LineupPlayer>.Enumerator enumerator = this.lineupDataHolder.Lineup.lineupPlayers.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          LineupPlayer current = enumerator.Current;
          LineupPlayerListItem playerListItem = new LineupPlayerListItem();
          playerListItem.lineupType = this.lineupDataHolder.LineupType;
          playerListItem.lineupPlayer = current;
          playerListItem.player = this.lineupDataHolder.FindPlayer(current.playerId);
          // Players the skill affects are marked selected so the list highlights them.
          playerListItem.selected = this.lineupSkill.effectedPlayerIds.Contains(current.playerId);
          playerListItem.lineupBuilder = this.lineupDataHolder.Builder;
          lineupPlayerListItemList.Add(playerListItem);
        }
      }
      // Sorting by lineup order before splitting keeps both tab lists in batting and rotation
      // order.
      lineupPlayerListItemList.Sort((Comparison<LineupPlayerListItem>) ((x, y) => x.lineupPlayer.lineupOrder.CompareTo((object) y.lineupPlayer.lineupOrder)));
      // The same item list is split by position, so a player appears under a tab only if their
      // lineup position counts as a batter or as a pitcher.
      this.Find<DataHolder>("{0}/List/Scroll/Data", (object) LineupSkillPlayersPopup.Tabs.Batter).Data = (object) lineupPlayerListItemList.FindAll((Predicate<LineupPlayerListItem>) (p => LineupPositionUtils.IsBatter(p.lineupPlayer.lineupPosition)));
      this.Find<DataHolder>("{0}/List/Scroll/Data", (object) LineupSkillPlayersPopup.Tabs.Pitcher).Data = (object) lineupPlayerListItemList.FindAll((Predicate<LineupPlayerListItem>) (p => LineupPositionUtils.IsPitcher(p.lineupPlayer.lineupPosition)));
    }

    private enum Tabs
    {
      Batter,
      Pitcher,
    }
  }
}
