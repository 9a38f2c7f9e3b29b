/*
 * Builds a player info panel from a prefab on first need and wires a skill group button into the
 * panel's skill renderer. That button is either instantiated from a prefab and offset, or found
 * among the existing children of skillGroupButton. Initialize runs from Awake, from both accessors
 * and from OnDataChange, and does work only while no panel exists, so the panel is present before
 * any use. Incoming data is forwarded to the panel's DataHolder.
 */
using UnityEngine;
using Valvador.Data;
using Valvador.UI;
using Valvador.NGUI;
using HRBall.DataModel;

namespace HRBall.Components
{
  /// <summary>
  /// 選手詳細クラス
  /// </summary>
  public class PlayerDetail : DataRenderer
  {
    [SerializeField] private GameObject playerInfoPrefab;
    [SerializeField] private GameObject skillGroupButtonPrefab;
    [SerializeField] private GameObject playerInfo;
    [SerializeField] private GameObject skillGroupButton;
    [SerializeField] private string[] defaultMessages;
    private PlayerInfoRenderer playerInfoRenderer;
    /// <summary>
    /// Local position given to a button instantiated from skillGroupButtonPrefab; a button found
    /// among existing children keeps its own position.
    /// </summary>
    private static readonly Vector3 buttonOffset = new Vector3(30, -13, 0);

    /// <summary>
    /// スキルグループ
    /// </summary>
    public PlayerSkillGroup SkillGroup
    {
      get
      {
        // Reached through InfoRenderer so the panel and its skill renderer exist before the button
        // is read.
        return InfoRenderer.SkillRenderer.SkillGroupButton.SkillGroup;
      }
      set
      {
        InfoRenderer.SkillRenderer.SkillGroupButton.SkillGroup = value;
      }
    }

    /// <summary>
    /// カード
    /// </summary>
    public PlayerRenderer Card
    {
      get
      {
        Initialize();
        return playerInfoRenderer.Card;
      }
    }
    public PlayerInfoRenderer InfoRenderer
    {
      get
      {
        Initialize();
        return playerInfoRenderer;
      }
    }

    private void Awake()
    {
      Initialize();
    }

    internal override void OnDataChange(object value)
    {
      // 初期化
      Initialize();

      // スキルグループは選手に紐づいているかどうか
      var player = value as Player;
      if (skillGroupButton != null)
      {
        if (skillGroupButtonPrefab != null)
        {
          // With a prefab-made button, it is shown only for Player data; a PlayerOrigin, any other
          // type or null hides it.
          skillGroupButton.SetActive(player != null);
        }
        else if (playerInfoRenderer.SkillRenderer.SkillGroupButton == null)
        {
          // Without a prefab, the child lookup is retried on each data change for as long as it
          // keeps returning null.
          playerInfoRenderer.SkillRenderer.SkillGroupButton = skillGroupButton.GetComponentInChildren<PlayerSkillGroupButton>();
        }
      }

      playerInfoRenderer.GetComponent<DataHolder>().Data = value;
    }

    private void Initialize()
    {
      // On first creation the panel also receives defaultMessages, which makes it rebuild its
      // message text.
      if (playerInfoRenderer == null)
      {
        // プレイヤー情報パネル
        playerInfoRenderer = UIUtils.Instantiate(playerInfoPrefab, playerInfo.transform).GetComponent<PlayerInfoRenderer>();

        // ボタン
        if (skillGroupButton != null)
        {
          if (skillGroupButtonPrefab != null)
          {
            playerInfoRenderer.SkillRenderer.SkillGroupButton = UIUtils.Instantiate(skillGroupButtonPrefab, skillGroupButton.transform).GetComponent<PlayerSkillGroupButton>();
            playerInfoRenderer.SkillRenderer.SkillGroupButton.transform.localPosition = buttonOffset;
          }
          else
          {
            playerInfoRenderer.SkillRenderer.SkillGroupButton = skillGroupButton.GetComponentInChildren<PlayerSkillGroupButton>();
          }
        }
        // デフォルトメッセージ
        playerInfoRenderer.DefaultMessages = defaultMessages;
      }
    }
  }
}
