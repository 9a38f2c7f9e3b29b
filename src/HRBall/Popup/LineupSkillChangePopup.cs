/*
 * Compares the order skills and combo skills of a current lineup with a proposed one and, when an
 * auto lineup type is given, registers the proposed lineup on OK. Open stores both lineups before
 * ShowPopup. OnFirstShow attaches the row renderers once, and OnShow fills each section through
 * SetSkillChange. SetSkillChange sets the team-power summary and hands a sorted list of
 * SkillChange rows to that section's DataHolder. RenderOrderSkill and RenderComboSkill draw each
 * row and differ only in how the skill name is looked up. OnResult diverts OK into the AutoLineup
 * coroutine, which passes OK on to the base class itself once the request is done.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
  public class LineupSkillChangePopup : NGUIPopup
  {
    private Lineup currentLineup;
    private Lineup nextLineup;
    /// <summary>
    /// Only whether this has a value is read; with no value, OK is handled by the base class
    /// straight away.
    /// </summary>
    private LineupType? autoLineupType;

    /// <summary>
    /// The fields must be set before ShowPopup, because OnShow reads both lineups.
    /// </summary>
    public PopupState Open(Lineup currentLineup, Lineup nextLineup, LineupType? autoLineupType = null)
    {
      SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP", false);
      this.currentLineup = currentLineup;
      this.nextLineup = nextLineup;
      this.autoLineupType = autoLineupType;
      return this.ShowPopup();
    }

    protected override void OnFirstShow()
    {
      // These data paths are the same ones SetSkillChange fills under "{root}/List/Scroll/Data",
      // so the section names must match.
      this.Find<DataScrollPanel>("OrderSkill/List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderOrderSkill);
      this.Find<DataScrollPanel>("ComboSkill/List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderComboSkill);
    }

    protected override void OnShow()
    {
      this.SetSkillChange("OrderSkill", this.currentLineup.orderSkills, this.nextLineup.orderSkills);
      this.SetSkillChange("ComboSkill", this.currentLineup.comboSkills, this.nextLineup.comboSkills);
      if (!TutorialPopup.IsActive)
        return;
      UIManager.Instance.Popup<TutorialPopup>().AddTouch(this.Find<BoxCollider>("OK"));
    }

    protected override void OnResult(PopupResults result)
    {
      // Any other result, or OK without an auto type, goes straight to the base handling.
      if (result == PopupResults.OK && this.autoLineupType.HasValue)
        this.StartCoroutine("AutoLineup");
      else
        base.OnResult(result);
    }

    private void RenderLineupSkill(GameObject go, LineupSkillChangePopup.SkillChange skillChange, string skillName)
    {
      // A removed skill exists only in curr, so its row shows the old values, while added and kept
      // rows show the next values.
      LineupSkill lineupSkill = skillChange.next ?? skillChange.curr;
      go.Find<UILabel>("Common").Text(I18nUtils.GetLocalizedString<LineupSkillTarget>(lineupSkill.lineupSkillTarget)).gameObject.SetActive(lineupSkill.lineupSkillTarget == LineupSkillTarget.COMMON);
      go.Find<UILabel>("Target").Text(I18nUtils.GetLocalizedString<LineupSkillTarget>(lineupSkill.lineupSkillTarget)).gameObject.SetActive(lineupSkill.lineupSkillTarget != LineupSkillTarget.COMMON);
      Color32 color;
      // Grey marks a removed skill, light blue an added one, and white a kept one.
      if (skillChange.next == null)
        color = new Color32(123, 123, 123, byte.MaxValue);
      else if (skillChange.curr == null)
        color = new Color32(48, 200, byte.MaxValue, byte.MaxValue);
      else
        color = Color.white;
      // For example, 3 affected players and a condition of 5 give "name(3/5)".
      go.Find<UILabel>("Name").Text("{0}({1}/{2})", skillName, lineupSkill.effectedPlayerCount, lineupSkill.condition).Color(color);
      go.Find<UILabel>("Buff").Text("{0}+{1}", I18nUtils.GetAbilityNamesText(lineupSkill), lineupSkill.effectAbility).Color(color);
      // SetSkillChange only builds rows whose code came from one of the two lists, so at least one
      // side is non-null and exactly one of these three markers is active.
      go.Find("Added").SetActive(skillChange.curr == null);
      go.Find("Removed").SetActive(skillChange.next == null);
      go.Find("Keeped").SetActive(skillChange.curr != null && skillChange.next != null);
    }

    private void RenderOrderSkill(GameObject go, object value)
    {
      LineupSkillChangePopup.SkillChange skillChange = value as LineupSkillChangePopup.SkillChange;
      this.RenderLineupSkill(go, skillChange, I18nUtils.GetOrderSkillName(skillChange.skillCode));
    }

    private void RenderComboSkill(GameObject go, object value)
    {
      LineupSkillChangePopup.SkillChange skillChange = value as LineupSkillChangePopup.SkillChange;
      this.RenderLineupSkill(go, skillChange, I18nUtils.GetComboSkillName(skillChange.skillCode));
    }

    private void SetSkillChange(string root, List<LineupSkill> current, List<LineupSkill> next)
    {
      // Team power is summed over the full lists; the apply filter further down only decides which
      // rows are listed.
      int currentPower = LineupSkill.SumAddedTeamPower(current);
      int nextPower = LineupSkill.SumAddedTeamPower(next);
      UILabel currLabel = this.Find<UILabel>("{0}/TP/Curr", root);
      UISprite arrow = this.Find<UISprite>("{0}/TP/Arrow", root);
      UILabel diffLabel = this.Find<UILabel>("{0}/TP/Diff", root);
      UILabel redLabel = null;
      UILabel blueLabel = null;
      UILabel changedLabel = null;
      // A layout with a Changed label uses one label that is coloured here; otherwise the prebuilt
      // Red and Blue labels are toggled instead.
      Transform changed = this.transform.FindChild(string.Format("{0}/TP/Changed", root));
      bool redBlueMode = changed == null;
      if (changed != null)
      {
        changedLabel = changed.GetComponent<UILabel>();
      }
      else
      {
        redLabel = this.Find<UILabel>("{0}/TP/Red", root);
        blueLabel = this.Find<UILabel>("{0}/TP/Blue", root);
        // A gain or an unchanged total uses Red and a loss uses Blue, so Red shows for an increase
        // and matches the red diff colour set below.
        changedLabel = currentPower <= nextPower ? redLabel : blueLabel;
      }
      Vector3 localPosition = currLabel.transform.localPosition;
      currLabel.Text("{0:#,##0}", currentPower);
      // When the totals are equal, only the current total stays visible.
      arrow.gameObject.SetActive(currentPower != nextPower);
      changedLabel.gameObject.SetActive(currentPower != nextPower);
      diffLabel.gameObject.SetActive(currentPower != nextPower);
      if (redBlueMode)
      {
        blueLabel.gameObject.SetActive(currentPower > nextPower);
        redLabel.gameObject.SetActive(currentPower < nextPower);
      }
      if (currentPower != nextPower)
      {
        // Red marks a gain and blue marks a loss.
        Color32 diffColor = currentPower < nextPower ? new Color32(byte.MaxValue, 64, 64, byte.MaxValue) : new Color32(0, 128, byte.MaxValue, byte.MaxValue);
        // The labels are chained left to right with a 10-unit gap, e.g. Curr at x 0 and width 80
        // puts the arrow at 90, and an arrow width of 20 puts the new total at 120.
        Vector3 arrowPosition = new Vector3(localPosition.x + currLabel.width + 10f, localPosition.y, 0.0f);
        arrow.transform.localPosition = arrowPosition;
        Vector3 changedPosition = new Vector3(arrowPosition.x + arrow.width + 10f, changedLabel.transform.localPosition.y, 0.0f);
        changedLabel.transform.localPosition = changedPosition;
        changedLabel.Text("{0:#,##0}", nextPower);
        // In red/blue mode the label keeps its own preset colour.
        if (!redBlueMode)
          changedLabel.Color(diffColor);
        Vector3 diffPosition = new Vector3(changedPosition.x + changedLabel.width + 10f, diffLabel.transform.localPosition.y, 0.0f);
        diffLabel.transform.localPosition = diffPosition;
        // The format shows the sign explicitly, e.g. 1,000 to 1,250 gives "(+250)" and 1,250 to
        // 1,000 gives "(-250)"; the zero case is never reached here.
        diffLabel.Text("({0:+#,##0;-#,##0;+0})", nextPower - currentPower).Color(diffColor);
      }
      List<int> skillCodes = new List<int>();
      List<LineupSkillChangePopup.SkillChange> skillChanges = new List<LineupSkillChangePopup.SkillChange>();
      // Only applied skills are listed.
      current = current.FindAll(e => e.apply);
      next = next.FindAll(e => e.apply);
      skillCodes.AddRange(current.ConvertAll<int>(e => e.skillCode));
      // Codes from next are appended only if they are not already present, then all codes are
      // sorted ascending.
      foreach (int code in next.ConvertAll<int>(e => e.skillCode))
      {
        if (!skillCodes.Contains(code))
          skillCodes.Add(code);
      }
      skillCodes.Sort();
      using (List<int>.Enumerator enumerator = skillCodes.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          int skillCode = enumerator.Current;
          skillChanges.Add(new LineupSkillChangePopup.SkillChange()
          {
            skillCode = skillCode,
            curr = current.Find(e => e.skillCode == skillCode),
            next = next.Find(e => e.skillCode == skillCode)
          });
        }
      }
      this.Find<DataHolder>("{0}/List/Scroll/Data", root).Data = skillChanges;
    }

    /// <summary>
    /// The auto lineup (nextLineup) is registered as the lineup of its type; the lineup view shows what the server kept,
    /// then the popup closes with OK.
    /// </summary>
    private IEnumerator AutoLineup()
    {
      // The finally block clears Loading once the request block ends, whether or not the request
      // succeeded.
      this.Loading = true;
      try {
        using (HttpRequest r = HttpApi.Request("POST", "/lineup-registration", nextLineup)) {
          yield return r.Send();
          if (r.IsSuccess) {
            // On success, the user and lineup returned by the server replace the global copies and
            // the lineup view is redrawn; on failure, an error message opens and OK is still
            // passed on below.
            CommonData.user = r.DictPrm<User>("user");
            CommonData.user.UpdateUser();
            CommonData.lineup = r.DictPrm<Lineup>("lineup");
            UIManager.Instance.View<HRBall.View.LineupView>().Refresh(CommonData.lineup);
          }
          else {
            HRBall.Common.HRBallUIManager.OpenHttpErrorMessage(r);
          }
        }
      }
      finally {
        this.Loading = false;
      }
      base.OnResult(PopupResults.OK);
    }

    /// <summary>
    /// One list row: curr is null for an added skill and next is null for a removed skill.
    /// </summary>
    [Serializable]
    private class SkillChange
    {
      public int skillCode;
      public LineupSkill curr;
      public LineupSkill next;
    }
  }
}
