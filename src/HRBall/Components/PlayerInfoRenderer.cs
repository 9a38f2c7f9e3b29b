/*
 * Shows a Player's name, level and growth type, and switches the on and off panels on whether the
 * data is a Player. It forwards Player data to a skill renderer that is instantiated on first
 * access. It also builds a message by localizing each default message key and joining the results
 * with newlines. That text is built in Awake and rebuilt whenever DefaultMessages is assigned.
 */
using System.Linq;
using Valvador.Data;
using Valvador.NGUI;
using UnityEngine;
using HRBall.DataModel;

namespace HRBall.Components
{
  /// <summary>
  /// 選手情報レンダラクラス
  /// </summary>
  public class PlayerInfoRenderer : DataRenderer
  {
    [SerializeField] private GameObject on;
    [SerializeField] private GameObject off;
    [SerializeField] private UILabel playerName;
    [SerializeField] private UILabel level;
    [SerializeField] private UILabel growthType;
    [SerializeField] private UILabel message;
    [SerializeField] private GameObject skill;
    [SerializeField] private GameObject playerSkillPrefab;
    [SerializeField] private string[] defaultMessages;
    private PlayerSkillRenderer skillRenderer;
    private string text;

    /// <summary>
    /// カード
    /// </summary>
    public PlayerRenderer Card
    {
      get
      {
        // Needs a PlayerCardSlot on the same GameObject, whose card is created on first access.
        return GetComponent<PlayerCardSlot>().Card;
      }
    }

    /// <summary>
    /// スキルレンダラ
    /// </summary>
    public PlayerSkillRenderer SkillRenderer
    {
      get
      {
        if (skillRenderer == null)
        {
          skillRenderer = Valvador.UI.UIUtils.Instantiate(playerSkillPrefab, skill.transform).GetComponent<PlayerSkillRenderer>();
        }
        return skillRenderer;
      }
    }

    public string[] DefaultMessages
    {
      get
      {
        return defaultMessages;
      }
      set
      {
        defaultMessages = value;
        // Passes reset so the text built in Awake is replaced instead of kept.
        InitializeText(true);
      }
    }

    private void Awake()
    {
      InitializeText();
    }

    internal override void OnDataChange(object value)
    {
      // 初期化
      var player = value as Player;

      // 表示ON
      if (on != null)
      {
        on.SetActive(player != null);
      }
      // 表示OFF
      if (off != null)
      {
        off.SetActive(player == null);
      }

      // Any non-Player data shows only the off panel and leaves the labels and skill renderer as
      // they were.
      if (player == null)
      {
        // 未選択時は何もしない。
        return;
      }

      // 選手名
      if (playerName != null)
      {
        LableStyles.PlayerName(playerName, player);
      }
      // レベル
      if (level != null)
      {
        level.Text("Lv.{0}", player.level);
      }
      // 成長タイプ
      if (growthType != null)
      {
        growthType.Text(I18nUtils.ToLocalizedString(player.growthType));
      }

      // データをスキルレンダラに送る
      SkillRenderer.GetComponent<DataHolder>().Data = value;
    }

    private void InitializeText(bool reset = false)
    {
      if (text == null || reset)
      {
        if (defaultMessages != null)
        {
          // Each key is localized and joined with newlines, e.g. keys {"a", "b"} give
          // Localization.Get("a") + "\n" + Localization.Get("b").
          text = string.Join("\n", System.Array.ConvertAll(defaultMessages, k => Localization.Get(k)));
        }
        else
        {
          // A null array yields empty text, which also marks the text as built, so a later call
          // without reset keeps it.
          text = string.Empty;
        }
        if (message != null)
        {
          message.text = text;
        }
      }
    }
  }
}
