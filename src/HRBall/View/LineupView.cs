/*
 * Lineup editing screen. A static entry point fetches a lineup from the server, parks it in static
 * fields and shows the view, which hands it to the LineupDataHolder component whose builder holds
 * the editable player list. Taps on player slots open a player popup, clear the selection, or
 * confirm and run a swap through the builder. After a change, Refresh redraws every slot, the
 * action buttons and the team power label. A cycling field selector chooses the number each slot
 * shows. Save checks that the fielder tab fills every batting slot, then posts the builder's
 * lineup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.DataModel;
using HRBall.Layer;
using HRBall.View;
using HRBall.Popup;
using HRBall.Components;
using HRBall.Common;

namespace HRBall.View {
  public class LineupView : UIView {
    /// <summary>
    /// Tab names double as GameObject path segments in Find calls such as "{0}/Players", and code
    /// elsewhere tests for Fielder by comparing the cast value with 0.
    /// </summary>
    private enum Tabs {
      Fielder,
      Pitcher
    }

    /// <summary>
    /// The value plus one picks the localization key: Fielding gives lineup_filter_option01, Level
    /// gives 02 and PP gives 03, so reordering these changes the labels.
    /// </summary>
    private enum TabField {
      Fielding,
      Level,
      PP,
    }

    const float tweenDuration = 0.2f;

    /// <summary>
    /// OnEnableLayer sets this and OnDisableLayer clears it, so it is null whenever no lineup layer
    /// is enabled; GetPlayerLineupType depends on that.
    /// </summary>
    static private LineupView activeInstance;

    /// <summary>
    /// CreatePlayerItems instantiates this under every placeholder child of both tabs, and it must
    /// carry DataEventSource and PlayerCardSlot components.
    /// </summary>
    [SerializeField]
    private GameObject playerPrefab;

    private Tabs selectedTab;
    private TabField selectedTabField;
    private LineupDataHolder lineupDataHolder;

    /// <summary>
    /// Looks up the holder on the same GameObject and caches it; if the component is absent the
    /// getter returns null and every property below fails on it.
    /// </summary>
    public LineupDataHolder LineupDataHolder {
      get {
        return lineupDataHolder ?? (lineupDataHolder = gameObject.GetComponent<LineupDataHolder>());
      }
    }
    public Lineup Lineup {
      get {
        return LineupDataHolder.Lineup;
      }
    }
    public LineupType LineupType {
      get {
        return LineupDataHolder.LineupType;
      }
    }
    public LineupBuilder Builder {
      get {
        return LineupDataHolder.Builder;
      }
    }
    /// <summary>
    /// UpdatePlayer uses this to turn off slot colliders, so taps on a lineup that is not changable
    /// do nothing.
    /// </summary>
    public bool ReadOnly {
      get {
        return !Lineup.changable;
      }
    }
    private TabField SelectedTabField {
      get {
        return selectedTabField;
      }
      // Animates the dial only when the value actually changes, then redraws every slot so its
      // Value label shows the new field; the null check allows setting it before any builder
      // exists.
      set {
        UpdateSelectedTabField(value, !(selectedTabField == value));
        if (Builder != null) {
          Builder.lineupPlayers.ForEach(UpdatePlayer);
        }
      }
    }

    /// <summary>
    /// Handoff from the static loader to the parameterless Show, which uses the lineup once and
    /// sets this back to null.
    /// </summary>
    static private Lineup loadedLineup;
    private static LineupType loadedLineupType = LineupType.MAIN;

    /// <summary>
    /// Returns null when no lineup view is enabled, when the view has no builder, or when the
    /// builder does not contain the player.
    /// </summary>
    static public LineupType? GetPlayerLineupType(long playerId) {
      if (activeInstance != null && activeInstance.Builder != null && activeInstance.Builder.GetPlayer(playerId) != null) {
        return activeInstance.LineupType;
      }
      return null;
    }

    /// <summary>
    /// Does nothing unless the lineup view is the current view.
    /// </summary>
    static public void OnChangeOrder() {
      UIView view = UIManager.Instance.CurrentView;
      if (view is LineupView) {
        LineupView lineupView = (LineupView)view;
        lineupView.Refresh();
      }
    }

    /// <summary>
    /// The order the field selector cycles through; the dial turns -360/length degrees per index,
    /// which is -120° steps here and -180° steps for pitchers.
    /// </summary>
    readonly TabField[] FielderTabFields = new TabField[3] {
      TabField.Fielding,
      TabField.Level,
      TabField.PP
    };

    /// <summary>
    /// The pitcher tab has no Fielding entry.
    /// </summary>
    readonly TabField[] PitcherTabFields = new TabField[2] {
      TabField.Level,
      TabField.PP
    };

    static public void ShowLineup() {
      ShowLineup(LineupType.MAIN);
    }

    static public void ShowLineup(LineupType lineupType) {
      UIManager.Instance.StartCoroutine(LoadLineup(lineupType));
    }

    static private IEnumerator LoadLineup(LineupType lineupType) {
      // Loading is set on the view that is current before navigation and cleared on that same view,
      // even if the request throws.
      UIView view = UIManager.Instance.CurrentView;
      view.Loading = true;
      try {
        // The reply goes into CommonData and the static handoff fields before the view is shown,
        // because the parameterless Show reads loadedLineup.
        using (HttpRequest r = HttpApi.Call("LineupIndex", "lineupType", lineupType)) {
          yield return r.Send();
          CommonData.user = r.DictPrm<User>("user");
          CommonData.user.UpdateUser();
          CommonData.lineup = r.DictPrm<Lineup>("lineup");
          loadedLineup = CommonData.lineup;
          loadedLineupType = lineupType;
          UIManager.Instance.View<LineupView>().Show();
        }
      }
      finally {
        view.Loading = false;
      }
    }

    /// <summary>
    /// Hides the CutIn object that OnShow activates and tweens for event lineups.
    /// </summary>
    public void OnFinishCutInTween() {
      Find("CutIn").SetActive(false);
    }

    /// <summary>
    /// Passes on whatever the builder returns; a null result clears the selection.
    /// </summary>
    public void SelectPlayer(long playerId) {
      SelectPlayer(Builder.GetLineupPlayer(playerId));
    }

    public void SubstitutePlayer(long playerId) {
      UIManager.Instance.Popup<LineupSubstitutionPopup>().Open(Builder, playerId);
    }

    /// <summary>
    /// Uses a lineup from the static loader once; a later call without a new load fetches the main
    /// lineup instead.
    /// </summary>
    public void Show() {
      if (loadedLineup != null) {
        Show(loadedLineupType, loadedLineup);
        loadedLineup = null;
      }
      else {
        Show(LineupType.MAIN);
      }
    }

    /// <summary>
    /// The team power baseline is zeroed and the layer shown before the fetch; when the reply
    /// arrives, Refresh(Lineup) sets the real baseline.
    /// </summary>
    public void Show(LineupType lineupType) {
      LineupDataHolder.Initialize(CommonData.team, lineupType);
      teamPower = 0;
      ShowLayer();
      UIManager.Instance.StartCoroutine(LoadLineup());
    }

    /// <summary>
    /// teamPower is the baseline that RefreshTP compares with the builder's current power to show
    /// the change.
    /// </summary>
    public void Show(LineupType lineupType, Lineup lineup) {
      LineupDataHolder.Initialize(CommonData.team, lineupType);
      LineupDataHolder.SetLineup(lineup);
      teamPower = LineupDataHolder.TeamPower;
      ShowLayer();
    }

    /// <summary>
    /// Replaces the lineup, rebases team power and discards unsaved edits through Reset.
    /// </summary>
    public void Refresh(Lineup lineup) {
      LineupDataHolder.SetLineup(lineup);
      teamPower = LineupDataHolder.TeamPower;
      Reset();
    }

    /// <summary>
    /// Picks the endpoint by lineup type, and a finished request with status 500 sends the user
    /// home.
    /// </summary>
    IEnumerator LoadLineup() {
      Loading = true;
      try {
        using (HttpRequest r = HttpApi.Call(LineupType == LineupType.EVENT ? "IndxEvent" : "Indx")) {
          r.OnStateChange += (req) => { if (req.IsDone && req.StatusCode == 500)
            HRBallUIManager.Instance.GoToHome();
          };
          yield return r.Send();
          // The reply's sync records put the lineup in the data tree (CommonData.lineup).
          Refresh(CommonData.lineup);
        }
      }
      finally {
        Loading = false;
      }
    }

    protected override void OnEnableLayer() {
      activeInstance = this;
    }

    protected override void OnDisableLayer() {
      activeInstance = null;
    }

    /// <summary>
    /// Save is started by method name as a string, so renaming the Save coroutine silently breaks
    /// that button.
    /// </summary>
    protected override void OnFirstShow() {
      LayerUtils.SetupTabs<Tabs>(this, OnSelectTab);

      CreatePlayerItems(Find<Transform>("{0}/Players", Tabs.Fielder));
      CreatePlayerItems(Find<Transform>("{0}/Players", Tabs.Pitcher));

      EventDelegate.Set(Find<UIButton>("Buttons/Reset").onClick, () => Reset());
      EventDelegate.Set(Find<UIButton>("Buttons/Save").onClick, () => StartCoroutine("Save"));
      EventDelegate.Set(Find<UIButton>("Buttons/Menu").onClick, OpenMenu);
      EventDelegate.Set(Find<UIButton>("TabField").onClick, OnClickTabField);
      EventDelegate.Set(Find<UIButton>("{0}/Guide", Tabs.Fielder).onClick, OnClickFielderGuide);
      EventDelegate.Set(Find<UIButton>("{0}/Guide", Tabs.Pitcher).onClick, OnClickPitcherGuide);
      EventDelegate.Set(Find<UIButton>("{0}/Auto", Tabs.Fielder).onClick, OnClickAutoLineup);
      EventDelegate.Set(Find<UIButton>("{0}/BattingOrder", Tabs.Fielder).onClick, OnClickBattingOrder);
    }

    protected override void OnShow() {
      SoundManager.Instance.PlayBgm(BgmKey);

      // Event lineups show the Top footer button, the cut-in and the event order panel; other
      // types hide all three.
      UIManager.Instance.Footer<LineupButtons>().Find("Top").SetActive(LineupType == LineupType.EVENT);
      Find("CutIn").SetActive(LineupType == LineupType.EVENT);
      Find("EventOrder").SetActive(LineupType == LineupType.EVENT);
      if (LineupType == LineupType.EVENT) {
        foreach (UITweener tween in Find("CutIn").GetComponents<UITweener>()) {
          tween.ResetToBeginning();
          tween.PlayForward();
        }
        Find<Transform>("CutIn").localPosition = new Vector3(-1080, 640, 0);
      }

      // Lineup is still null on the fetch path. Reset(false) skips Refresh here because
      // UpdateButtons and the SelectedTabField assignment below redraw the buttons and every slot.
      if (Lineup != null) {
        RefreshTP();
        Reset(false);
      }

      UpdateButtons();

      SelectedTabField = TabField.Fielding;
      LayerUtils.SelectTab(this, Tabs.Fielder);

      // During the order-change tutorial step, queues three lines and two touch targets: the
      // pitcher tab button and the first starting pitcher slot.
      if (CommonData.user != null && CommonData.user.tutorialStep == TutorialStep.ORDER_CHANGE) {
        TutorialPopup popup = UIManager.Instance.Popup<TutorialPopup>();
        popup.Open();
        popup.AddMent("navi_03", "tutorial_scenario_order01", false);
        popup.AddMent("navi_02", "tutorial_scenario_order02", false);
        popup.AddMent("navi_05", "tutorial_scenario_order02_1", false);
        popup.AddTouch(Find<BoxCollider>("TabButtons/Pitcher"));
        popup.AddTouch(Find<BoxCollider>("{0}/Players/{1}/Player", Tabs.Pitcher, LineupOrder.START_1));
      }
    }

    /// <summary>
    /// Resets the selector to the tab's first field without animation, redraws and clears any
    /// selected player; selectedTab must be set first because UpdateSelectedTabField reads it.
    /// </summary>
    private void OnSelectTab(GameObject go, Tabs tab) {
      LayerUtils.SelectTab(this, tab);
      selectedTab = tab;
      UpdateSelectedTabField(((int)selectedTab == 0) ? FielderTabFields[0] : PitcherTabFields[0], false);
      Refresh();
      SelectPlayer(null);
    }

    private void OnSyncPlayers() {
      LineupDataHolder.RefreshPlayers();
      Refresh();
    }

    int teamPower;

    /// <summary>
    /// Example: baseline 12,000 and builder 12,350 show 12,350 with (+350), while 11,900 shows
    /// (-100), the minus coming from the number format. With no builder, tp equals the baseline and
    /// only the plain total shows.
    /// </summary>
    private void RefreshTP() {
      int tp = Builder != null ? Builder.TeamPower : teamPower;

      if (teamPower == tp) {
        NGUIUtils.Text(Find<UILabel>("Fielder/TP/TP"), "{0:#,##0}", tp);
      }
      else {
        int delta = tp - teamPower;

        UILabel tpLabel = Find<UILabel>("Fielder/TP/Changed/TP");
        UILabel diffLabel = Find<UILabel>("Fielder/TP/Changed/Diff");

        NGUIUtils.Text(tpLabel, "{0:#,##0}", tp);
        if (delta > 0) {
          NGUIUtils.Text(diffLabel, "(+{0:#,##0})", delta);
        }
        else {
          NGUIUtils.Text(diffLabel, "({0:#,##0})", delta);
        }

        // Widths 100 and 40 give x = (100 - 40 - 2) / 2 = 29, so the total sits at 29 and the
        // difference at 31.
        float x = (tpLabel.width - diffLabel.width - 2) / 2;

        Vector3 p = tpLabel.transform.localPosition;
        p.x = x;
        tpLabel.transform.localPosition = p;

        p = diffLabel.transform.localPosition;
        p.x = x + 2;
        diffLabel.transform.localPosition = p;
      }

      Find("Fielder/TP/TP").SetActive(teamPower == tp);
      Find("Fielder/TP/Changed").SetActive(teamPower != tp);
    }

    /// <summary>
    /// Each placeholder child gets one card instance whose click event is routed to OnClickPlayer.
    /// </summary>
    private void CreatePlayerItems(Transform t) {
      int count = t.childCount;
      for (int i = 0; i < count; i++) {
        GameObject go = UIUtils.Instantiate(playerPrefab, t.GetChild(i), "Player");
        var onEvents = go.GetComponent<DataEventSource>().OnEvent;
        var onEvent = new DataEvents();
        onEvent.OnClick = OnClickPlayer;
        onEvents.Add(onEvent);
        go.GetComponent<PlayerCardSlot>().Card.LongPressAction = PlayerRenderer.LongPressActions.UnreleasableBigCard;
      }
    }

    /// <summary>
    /// Redraws both the old and new slot so the old highlight turns off; UpdatePlayer ignores null,
    /// so passing null only deselects.
    /// </summary>
    private void SelectPlayer(LineupPlayer lineupPlayer) {
      LineupPlayer prev = selectedPlayer;
      selectedPlayer = lineupPlayer;
      UpdatePlayer(prev);
      UpdatePlayer(selectedPlayer);
    }

    /// <summary>
    /// Clears the selection before the builder swaps positions, then redraws slots, buttons and
    /// team power.
    /// </summary>
    private void SwapPosition(LineupPlayer lineupPlayer) {
      LineupPlayer prev = selectedPlayer;
      selectedPlayer = null;
      Builder.SwapLineupPosition(prev, lineupPlayer);
      Refresh();
    }

    /// <summary>
    /// Same flow as SwapPosition, but the builder swaps the players themselves.
    /// </summary>
    private void SwapPlayer(LineupPlayer lineupPlayer) {
      LineupPlayer prev = selectedPlayer;
      selectedPlayer = null;
      Builder.SwapLineupPlayer(prev, lineupPlayer);
      Refresh();
    }

    /// <summary>
    /// A slot becomes selected only through the public SelectPlayer(long); tapping with nothing
    /// selected opens the player popup instead.
    /// </summary>
    private void OnClickPlayer(DataEventSource eventSource) {
      LineupPlayer lineupPlayer = (eventSource as DataHolder).Data as LineupPlayer;
      if (selectedPlayer == null) {
        // タップした選手の編成画面を開く
        UIManager.Instance.Popup<LineupPlayerPopup>().Open(Builder, lineupPlayer.playerId);
      }
      else if (selectedPlayer == lineupPlayer) {
        // 同じ選手をタップした時は選択解除する
        SelectPlayer(null);
      }
      else if (selectedPlayer.playerId > 0 && lineupPlayer.playerId > 0) {
        // A position swap needs neither slot to be BP and the tapped slot to be a batting
        // position; the swap runs only from the popup's OK, so cancelling leaves the lineup
        // unchanged.
        bool isSwapPosition = lineupPlayer.lineupPosition != LineupPosition.BP
                              && selectedPlayer.lineupPosition != LineupPosition.BP
                              && LineupPositionUtils.IsBatter(lineupPlayer.lineupPosition);

        if (isSwapPosition) {
          // 現在のbattingOrderと、tapしたplayerのposition入れ替える
          PopupState state = UIManager.Instance.Popup<CompareLineupPlayerPopup>().OpenSwapPosition(Builder, selectedPlayer.playerId, lineupPlayer.playerId);
          state.OnOK = (p) => SwapPosition(lineupPlayer);
        } else {
          // すでに選択選手がいる場合は入れ替える
          PopupState state = UIManager.Instance.Popup<CompareLineupPlayerPopup>().OpenSwapPlayer(Builder, selectedPlayer.playerId, lineupPlayer.playerId);
          state.OnOK = (p) => SwapPlayer(lineupPlayer);
        }
      }
      else {
        // Reached when either player id is 0 or less, and the swap then happens at once without a
        // comparison popup.
        SwapPlayer(lineupPlayer);
      }
    }

    /// <summary>
    /// Reset and Save are enabled only while the holder reports unsaved changes, and Auto and
    /// BattingOrder need a loaded, changable lineup.
    /// </summary>
    private void UpdateButtons() {
      bool isDirty = LineupDataHolder.IsDirty;
      bool isEnabled = (LineupDataHolder.Lineup != null && LineupDataHolder.Lineup.changable);

      LableStyles.ButtonEnabled(Find<UIButton>("Buttons/Reset"), isDirty);
      LableStyles.ButtonEnabled(Find<UIButton>("Buttons/Save"), isDirty);
      Find("Buttons/Save/Effect").SetActive(isDirty);
      Find<UIButton>("{0}/Auto", Tabs.Fielder).isEnabled = isEnabled;
      Find<UIButton>("{0}/BattingOrder", Tabs.Fielder).isEnabled = isEnabled;
    }

    /// <summary>
    /// Example for fielders moving from Level (index 1) to PP (index 2): the dial snaps to -120°
    /// and then tweens to -240°. The start angle is capped at -1°, so from index 0 it starts at
    /// -1°.
    /// </summary>
    private void UpdateSelectedTabField(TabField value, bool tween) {
      TabField[] tabFields = (int)selectedTab == 0 ? FielderTabFields : PitcherTabFields;
      float scale = -360f / tabFields.Length;

      Vector3 rotation01 = new Vector3(0f, 0f, Mathf.Min(scale * Array.IndexOf(tabFields, selectedTabField), -1f));
      Vector3 rotation02 = new Vector3(0f, 0f, scale * Array.IndexOf(tabFields, value));

      selectedTabField = value;

      // Number is the 1-based position in the current tab's list, while the label uses the enum
      // value, so on the pitcher tab Level shows 1 with the option02 label.
      Find<UILabel>("TabField/Number").text = (Array.IndexOf(tabFields, selectedTabField) + 1).ToString();
      Find<UILabel>("TabField/Label").text = Localization.Get(string.Format("lineup_filter_option0{0}", (int)selectedTabField + 1));

      if (tween) {
        Find<Transform>("TabField/Rotate").eulerAngles = rotation01;
        TweenRotation.Begin(Find("TabField/Rotate"), tweenDuration, Quaternion.Euler(rotation02));
      }
      else {
        Find<Transform>("TabField/Rotate").eulerAngles = rotation02;
      }
    }

    /// <summary>
    /// Discards builder edits and the selection.
    /// </summary>
    private void Reset(bool refresh = true) {
      LineupDataHolder.ResetBuilder();
      selectedPlayer = null;
      if (refresh) {
        Refresh();
      }
    }

    /// <summary>
    /// Full redraw after every edit: all slots, then the buttons, then the team power label.
    /// </summary>
    private void Refresh() {
      Builder.lineupPlayers.ForEach(UpdatePlayer);
      UpdateButtons();
      RefreshTP();
    }

    LineupPlayer selectedPlayer;

    /// <summary>
    /// Maps an entry to its slot: pitchers by lineupOrder on the pitcher tab, BP by lineupOrder on
    /// the fielder tab, and every other position by the position value itself. Null input and
    /// missing slots are skipped.
    /// </summary>
    private void UpdatePlayer(LineupPlayer lineupPlayer) {
      if (lineupPlayer != null) {
        Transform o = null;

        LineupPosition lp = lineupPlayer.lineupPosition;
        Player player = Builder.GetPlayer(lineupPlayer.playerId);

        if (LineupPositionUtils.IsPitcher(lp)) {
          o = Find<Transform>("{0}/Players/{1}/Player", Tabs.Pitcher, lineupPlayer.lineupOrder);
        }
        else if (lp == LineupPosition.BP) {
          o = Find<Transform>("{0}/Players/{1}/Player", Tabs.Fielder, lineupPlayer.lineupOrder);
        }
        else {
          o = Find<Transform>("{0}/Players/{1}/Player", Tabs.Fielder, lp);
        }
 
        if (o != null) {
          o.GetComponent<DataHolder>().Data = lineupPlayer;
          o.GetComponent<Collider>().enabled = !ReadOnly;

          if (selectedPlayer == lineupPlayer) {
            // Selection particles on bench hitter slots are scaled to 0.8.
            Vector3 scale = LineupOrderUtils.IsBenchHitter(lineupPlayer.lineupOrder) ? new Vector3(0.8f, 0.8f, 0.8f) : Vector3.one;
            UIUtils.Find(o, "Selection").SetActive(true);
            foreach (var ps in UIUtils.Find<Transform>(o, "Selection/Effect").GetComponentsInChildren<ParticleSystem>(true)) {
              ps.transform.localScale = scale;
            }
          }
          else {
            UIUtils.Find(o, "Selection").SetActive(false);
          }

          // An entry with no player shows a dash instead of the selected field's value.
          if (player != null) {
            string text = string.Empty;
            switch (SelectedTabField) {
              case TabField.Level: text = string.Format("Lv.{0}", player.level); break;
              case TabField.Fielding: text = Builder.GetLineupAbility(player).fielding.ToString(); break;
              case TabField.PP: text = Builder.GetLineupAbility(player).Total.ToString(); break;
            }
            UIUtils.Find<UILabel>(o, "Value").text = text;
          }
          else {
            UIUtils.Find<UILabel>(o, "Value").text = "-";
          }

          // sub marks a fitting player whose main position does not fit the slot, and the badge
          // then shows the player's grade for it; InvalidPosition appears only for a player who
          // does not fit, never for an empty slot.
          bool valid = player != null && LineupPositionUtils.IsFit(lp, player);

          bool sub = valid && !LineupPositionUtils.IsFit(lp, player.PlayerOrigin.mainPosition);
          UIUtils.Find<UILabel>(o, "LineupPosition/Label").text = I18nUtils.ToLocalizedString(lp, true);
          SpriteStyles.PositionBg(UIUtils.Find<UISprite>(o, "LineupPosition"), valid);
          UIUtils.Find(o, "InvalidPosition").SetActive(!valid && player != null);
          if (sub) {
            NGUIUtils.LocalizedText(UIUtils.Find<UILabel>(o, "SubPosition/Label"), "lineup_subPosition_badge", player.PlayerOrigin.GetPositionGrade(lp));
          }
          UIUtils.Find(o, "SubPosition").SetActive(sub);
        }
      }
    }

    private void OnClickAutoLineup() {
      AutoLineupPlayersPopup.Open(LineupType, LineupDataHolder.OriginalLineup);
    }

    private void OnClickBattingOrder() {
      UIManager.Instance.Popup<LineupBattingOrderPopup>().Open();
    }

    private void OnClickFielderGuide() {
      UIManager.Instance.Popup<GuidePopup>().Open("FielderOrder");
    }

    private void OnClickPitcherGuide() {
      UIManager.Instance.Popup<GuidePopup>().Open("PitcherOrder");
    }

    /// <summary>
    /// Advances and wraps: Fielding → Level → PP → Fielding for fielders. A field missing from the
    /// list gives index -1, so the next one is the first entry.
    /// </summary>
    private void OnClickTabField() {
      TabField[] tabFields = (int)selectedTab == 0 ? FielderTabFields : PitcherTabFields;
      int count = Array.IndexOf(tabFields, SelectedTabField) + 1;
      if (count >= tabFields.Length) {
        count = 0;
      }
      SelectedTabField = tabFields[count];
    }

    /// <summary>
    /// Clears the selection before opening the menu.
    /// </summary>
    private void OpenMenu() {
      SelectPlayer(null);
      UIManager.Instance.Popup<LineupMenuPopup>().Open(Lineup);
    }

    /// <summary>
    /// The filtered list only feeds the check: the fielder tab needs at least as many players with
    /// ids above 0 as LineupOrderUtils.Batters has entries, otherwise an error shows and nothing is
    /// sent. The whole builder lineup is posted either way.
    /// </summary>
    IEnumerator Save() {
      List<LineupPlayer> lineupPlayers = Builder.lineupPlayers.FindAll((LineupPlayer p) => {
        if (selectedTab == Tabs.Fielder) {
          return LineupPositionUtils.IsBatter(p.lineupPosition);
        }
        else {
          return LineupPositionUtils.IsPitcher(p.lineupPosition);
        }
      });
      if (selectedTab == Tabs.Fielder && lineupPlayers.FindAll(lp => lp.playerId > 0).Count < LineupOrderUtils.Batters.Length) {
        HRBallUIManager.Instance.MessagePopup.Open("lineup_error05");
        yield break;
      }
      // Loading is set only after validation, so the error path never changes it.
      Loading = true;

      Lineup lineup = Builder.CreateLineup();
      lineup.lineupType = LineupType;

      try {
        using (HttpRequest r = HttpApi.Request("POST", "/lineup-registration", lineup)) {
          yield return r.Send();

          CommonData.user = r.DictPrm<User>("user");
          CommonData.user.UpdateUser();
          CommonData.lineup = r.DictPrm<Lineup>("lineup");
        }
      }
      finally {
        Loading = false;
      }

      // The tutorial branch waits until the tutorial popup closes before the coroutine ends;
      // otherwise the done popup opens.
      if (CommonData.user.tutorialStep == TutorialStep.ORDER_CHANGE) {
        TutorialPopup popup = UIManager.Instance.Popup<TutorialPopup>();
        popup.Open();
        popup.AddMent("navi_03", "tutorial_scenario_order03", false);
        popup.AddMent("navi_01", "tutorial_scenario_order03", false);
        yield return new WaitWhile(() => TutorialPopup.IsActive);
      } else {
        UIManager.Instance.Popup<LineupCommitDonePopup>().Open();
      }
    }
  }
}
