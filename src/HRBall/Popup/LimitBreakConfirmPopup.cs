/*
 * Shows the result of a limit break by comparing a player before and after it, over the player's
 * large card. It shows limit pass counts against the grade's maximum, the resulting level cap, and
 * the main skill grade.
 */
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Popup
{
 /// <summary>POPUP</summary>
 public class LimitBreakConfirmPopup : NGUIPopup
 {
  public PopupState Open(Player limitBreakPlayer, Player beforeLimitBreakPlayer)
  {
   SetInfo(limitBreakPlayer, beforeLimitBreakPlayer);

   ShowLayer();

   return state;
  }

  protected override void OnFirstShow()
  {
   Find<UITexture>("ImgText").mainTexture = SingletonMonoBehaviour<Valvador.Resource.ResourceLoader>.Instance.LoadFrom<Texture>("game", "txt_limit_pass");
  }

  private void SetInfo(Player limitBreakPlayer, Player beforeLimitBreakPlayer)
  {
   TextureStyles.LargePlayerCard(Find<UITexture>("Card"), limitBreakPlayer);

   // Each count is shown as passes over the maximum looked up by the player's grade, for example
   // "2/5".
   Find<UILabel>("Info/PrevCount").text = string.Format("{0}/{1}", beforeLimitBreakPlayer.limitPassCount, CommonData.propertyData.limitbreakMaterialForm[beforeLimitBreakPlayer.PlayerOrigin.grade].maxLimitCount);
   Find<UILabel>("Info/CurrentCount").text = string.Format("{0}/{1}", limitBreakPlayer.limitPassCount, CommonData.propertyData.limitbreakMaterialForm[limitBreakPlayer.PlayerOrigin.grade].maxLimitCount);

   // The level cap is the grade's maximum level plus 10 per limit pass, so a grade cap of 50 with
   // 2 passes shows "Lv.70".
   Find<UILabel>("Info/PrevLevel").text = string.Format("Lv.{0}", PlayerGradeUtils.GetMaxLevel(beforeLimitBreakPlayer.PlayerOrigin.grade) + beforeLimitBreakPlayer.limitPassCount * 10);
   Find<UILabel>("Info/CurrentLevel").text = string.Format("Lv.{0}", PlayerGradeUtils.GetMaxLevel(limitBreakPlayer.PlayerOrigin.grade) + limitBreakPlayer.limitPassCount * 10);

   // 全権がとれるのはDIAMONDまで
   MainSkillGrade mainSkillGrade = (MainSkillGrade)beforeLimitBreakPlayer.limitPassCount;
   // The pass count is cast directly to MainSkillGrade and clamped to maxMainSkillGrade, so any
   // count beyond DIAMOND shows DIAMOND.
   if (mainSkillGrade > this.maxMainSkillGrade)
    mainSkillGrade = this.maxMainSkillGrade;

   Find<UILabel>("Info/PrevGrade").text = (MainSkillGradeUtils.ToLocalizedString(mainSkillGrade));

   mainSkillGrade = (MainSkillGrade)limitBreakPlayer.limitPassCount;
   if (mainSkillGrade > this.maxMainSkillGrade)
    mainSkillGrade = this.maxMainSkillGrade;

   // Only the current grade goes through a localized format string; the previous grade is shown as
   // is.
   Find<UILabel>("Info/CurrentGrade").text = string.Format(Localization.Get("inventory_breakLimit_complete03"), MainSkillGradeUtils.ToLocalizedString(mainSkillGrade));
  }

  /// <summary>取得できる全権の上限</summary>
  private MainSkillGrade maxMainSkillGrade = MainSkillGrade.DIAMOND;
 }

}
