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
    private Lineup lineup1;
    private Lineup lineup2;
    private LineupType? autoLineupType;

    public PopupState Open(Lineup lineup1, Lineup lineup2, LineupType? autoLineupType = null)
    {
      SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP", false);
      this.lineup1 = lineup1;
      this.lineup2 = lineup2;
      this.autoLineupType = autoLineupType;
      return this.ShowPopup();
    }

    protected override void OnFirstShow()
    {
      // Render delegates are bound once; OnShow only replaces the data each time the popup opens.
      this.Find<DataScrollPanel>("OrderSkill/List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderOrderSkill);
      this.Find<DataScrollPanel>("ComboSkill/List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.RenderComboSkill);
    }

    protected override void OnShow()
    {
      this.SetSkillChange("OrderSkill", this.lineup1.orderSkills, this.lineup2.orderSkills);
      this.SetSkillChange("ComboSkill", this.lineup1.comboSkills, this.lineup2.comboSkills);
      // During the tutorial the OK button is registered as the touch target so the tutorial can
      // move on.
      if (!TutorialPopup.IsActive)
        return;
      UIManager.Instance.Popup<TutorialPopup>().AddTouch(this.Find<BoxCollider>("OK"));
    }

    protected override void OnResult(PopupResults result)
    {
      // With an auto lineup type, OK runs the AutoLineup coroutine instead of closing with the
      // result right away.
      if (result == PopupResults.OK && this.autoLineupType.HasValue)
        this.StartCoroutine("AutoLineup");
      else
        base.OnResult(result);
    }

    private void RenderLineupSkill(GameObject go, LineupSkillChangePopup.SkillChange skillChange, string skillName)
    {
      // Prefer the next lineup's skill so kept skills show their new values; removed skills fall
      // back to curr. At least one of the two is always set.
      LineupSkill lineupSkill = skillChange.next ?? skillChange.curr;
      ((Component) go.Find<UILabel>("Common").Text(I18nUtils.GetLocalizedString<LineupSkillTarget>(lineupSkill.lineupSkillTarget))).gameObject.SetActive(lineupSkill.lineupSkillTarget == LineupSkillTarget.COMMON);
      ((Component) go.Find<UILabel>("Target").Text(I18nUtils.GetLocalizedString<LineupSkillTarget>(lineupSkill.lineupSkillTarget))).gameObject.SetActive(lineupSkill.lineupSkillTarget != LineupSkillTarget.COMMON);
      Color32 color;
      // Grey marks a removed skill, light blue an added one, and white a kept one, matching the
      // Added/Removed/Keeped markers below.
      if (skillChange.next == null)
        color = new Color32((byte) 123, (byte) 123, (byte) 123, byte.MaxValue);
      else if (skillChange.curr == null)
        color = new Color32((byte) 48, (byte) 200, byte.MaxValue, byte.MaxValue);
      else
        color = (Color32) Color.white;
      go.Find<UILabel>("Name").Text("{0}({1}/{2})", (object) skillName, (object) lineupSkill.effectedPlayerCount, (object) lineupSkill.condition).Color((Color) color);
      go.Find<UILabel>("Buff").Text("{0}+{1}", (object) I18nUtils.GetAbilityNamesText(lineupSkill), (object) lineupSkill.effectAbility).Color((Color) color);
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
      int num1 = LineupSkill.SumAddedTeamPower(current);
      int num2 = LineupSkill.SumAddedTeamPower(next);
      UILabel component1 = this.Find<UILabel>("{0}/TP/Curr", (object) root);
      UISprite component2 = this.Find<UISprite>("{0}/TP/Arrow", (object) root);
      UILabel component3 = this.Find<UILabel>("{0}/TP/Diff", (object) root);
      UILabel label1 = (UILabel) null;
      UILabel label2 = (UILabel) null;
      UILabel uiLabel = (UILabel) null;
      Transform child = ((Component) this).transform.FindChild(string.Format("{0}/TP/Changed", (object) root));
      // When the layout has no single "Changed" label, separate Red and Blue labels are used
      // instead and only the matching one is shown; this flag selects that mode.
      bool flag = (UnityEngine.Object) child == (UnityEngine.Object) null;
      if ((UnityEngine.Object) child != (UnityEngine.Object) null)
      {
        uiLabel = ((Component) child).GetComponent<UILabel>();
      }
      else
      {
        label1 = this.Find<UILabel>("{0}/TP/Red", (object) root);
        label2 = this.Find<UILabel>("{0}/TP/Blue", (object) root);
        // A gain or an unchanged total uses Red and a loss uses Blue, so Red shows for an increase
        // and matches the red diff colour at line 121.
        uiLabel = num1 <= num2 ? label1 : label2;
      }
      Vector3 localPosition = ((Component) component1).transform.localPosition;
      component1.Text("{0:#,##0}", (object) num1);
      ((Component) component2).gameObject.SetActive(num1 != num2);
      ((Component) uiLabel).gameObject.SetActive(num1 != num2);
      ((Component) component3).gameObject.SetActive(num1 != num2);
      if (flag)
      {
        ((Component) label2).gameObject.SetActive(num1 > num2);
        ((Component) label1).gameObject.SetActive(num1 < num2);
      }
      if (num1 != num2)
      {
        // Red for a gain and blue for a loss; a recoloured label is only needed in the
        // single-label mode, because Red and Blue already carry their own colours.
        Color32 c = num1 < num2 ? new Color32(byte.MaxValue, (byte) 64, (byte) 64, byte.MaxValue) : new Color32((byte) 0, (byte) 128, byte.MaxValue, byte.MaxValue);
        // Arrow, new total and diff are laid out left to right, each 10 units after the previous
        // label's width, so they never overlap when the number widths change.
        Vector3 vector3_1 = new Vector3(localPosition.x + component1.width + 10f, localPosition.y, 0.0f);
        ((Component) component2).transform.localPosition = vector3_1;
        Vector3 vector3_2 = new Vector3(vector3_1.x + component2.width + 10f, ((Component) uiLabel).transform.localPosition.y, 0.0f);
        ((Component) uiLabel).transform.localPosition = vector3_2;
        uiLabel.Text("{0:#,##0}", (object) num2);
        if (!flag)
          uiLabel.Color((Color) c);
        Vector3 vector3_3 = new Vector3(vector3_2.x + uiLabel.width + 10f, ((Component) component3).transform.localPosition.y, 0.0f);
        ((Component) component3).transform.localPosition = vector3_3;
        // The third section formats zero as "+0"; it is only reached when the totals differ, so
        // the diff here is never zero.
        component3.Text("({0:+#,##0;-#,##0;+0})", (object) (num2 - num1)).Color((Color) c);
      }
      List<int> intList = new List<int>();
      List<LineupSkillChangePopup.SkillChange> skillChangeList = new List<LineupSkillChangePopup.SkillChange>();
      // Only skills with apply set are listed, but the team-power totals above are computed from
      // the full lists.
      current = current.FindAll((Predicate<LineupSkill>) (e => e.apply));
      next = next.FindAll((Predicate<LineupSkill>) (e => e.apply));
      intList.AddRange((IEnumerable<int>) current.ConvertAll<int>((Converter<LineupSkill, int>) (e => e.skillCode)));
      // Skill codes are merged without duplicates, so a code present in both lineups gives one
      // row. For example, current {3,5} and next {5,8} give rows 3, 5 and 8.
      foreach (int num3 in next.ConvertAll<int>((Converter<LineupSkill, int>) (e => e.skillCode)))
      {
        if (!intList.Contains(num3))
          intList.Add(num3);
      }
      // Sorting by skill code keeps rows in a stable order whatever order the lineups list their
      // skills in.
      intList.Sort();
      using (List<int>.Enumerator enumerator = intList.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          int skillCode = enumerator.Current;
          // curr is null for an added skill and next is null for a removed one; Find returns null
          // when there is no match.
          skillChangeList.Add(new LineupSkillChangePopup.SkillChange()
          {
            skillCode = skillCode,
            curr = current.Find((Predicate<LineupSkill>) (e => e.skillCode == skillCode)),
            next = next.Find((Predicate<LineupSkill>) (e => e.skillCode == skillCode))
          });
        }
      }
      this.Find<DataHolder>("{0}/List/Scroll/Data", (object) root).Data = (object) skillChangeList;
    }

    /// <summary>
    /// The auto lineup (lineup2) is registered as the lineup of its type; the lineup view shows what the server kept,
    /// then the popup closes with OK.
    /// </summary>
    private IEnumerator AutoLineup()
    {
      this.Loading = true;
      try {
        using (HttpRequest r = HttpApi.Request("POST", "/lineup-registration", lineup2)) {
          yield return r.Send();
          if (r.IsSuccess) {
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

    [Serializable]
    private class SkillChange
    {
      public int skillCode;
      public LineupSkill curr;
      public LineupSkill next;
    }
  }
}
