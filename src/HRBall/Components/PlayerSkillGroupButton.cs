/*
 * Button that moves to the next skill group on each click, wrapping from SubSkill back to Ability.
 * It shows the group's one-based number and localized name, turns a dial 72 degrees per group
 * value, and raises OnChange.
 */
using Valvador.NGUI;
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Components
{
  /// <summary>
  /// 選手スキル表示ボタンクラス
  /// </summary>
  public class PlayerSkillGroupButton : MonoBehaviour
  {
    private const float tweenDuration = 0.2f;
    [SerializeField] private UILabel number;
    [SerializeField] private UILabel label;
    [SerializeField] private Transform rotate;
    private PlayerSkillGroup skillGroup;

    // スキルグループ変更を通知する
    public delegate void Change(PlayerSkillGroup skillGroup);
    public event Change OnChange;

    private void Rotate(PlayerSkillGroup from, PlayerSkillGroup to, Transform rotate)
    {
      // The start angle is capped at -1 so a group with value 0 starts the tween from -1 rather
      // than exactly 0; e.g. from 2 to 3 runs from -144 to -216 degrees.
      var fromValue = new Vector3(0, 0, Mathf.Min(-72 * (int)from, -1)); // Tween用に0を避ける
      var toValue   = new Vector3(0, 0, -72 * (int)to);
      // An inactive object cannot run the tween, so the final angle is set directly.
      if (this.gameObject.activeInHierarchy)
      {
        rotate.eulerAngles = fromValue;
        TweenRotation.Begin(rotate.gameObject, tweenDuration, Quaternion.Euler(toValue));
      }
      else
      {
        rotate.eulerAngles = toValue;
      }
    }

    /// <summary>
    /// スキルグループ
    /// </summary>
    public PlayerSkillGroup SkillGroup
    {
      get
      {
        return skillGroup;
      }
      set
      {
        // Assigning the current group does nothing: no rotation, no label update and no event.
        if (skillGroup != value)
        {
          Rotate(skillGroup, value, rotate);
          if (number != null)
          {
            // Shows the group value plus one, e.g. value 0 shows "1".
            number.text = ((int)value + 1).ToString();
          }
          label.text = I18nUtils.GetLocalizedString(value);
          skillGroup = value;
          if (OnChange != null)
          {
            OnChange(skillGroup);
          }
        }
      }
    }

    private void Awake()
    {
      // Shows the initial group's labels without rotating the dial or raising OnChange.
      label.text = I18nUtils.GetLocalizedString(skillGroup);
      if (number != null)
      {
        number.text = ((int)skillGroup + 1).ToString();
      }
    }

    private void OnClick()
    {
      SoundManager.Instance.PlaySoundByKey("COMMON_SHUTTER");
      if (SkillGroup == PlayerSkillGroup.SubSkill)
      {
        SkillGroup = PlayerSkillGroup.Ability;
      }
      else
      {
        // Steps to the next enum value through the setter, so rotation, labels and OnChange all
        // follow.
        SkillGroup += 1;
      }
    }
  }
}
