/*
 * Prepares a ranking league match. It shows both teams, lets the player fill two item slots from a
 * grid of in-game items, and starts the game through the server. Open stores the overview, clears
 * both slots and renders the team data. Tapping a slot sets itemPage and opens the shared item
 * panel. Grid taps change a pending pick in dummyItem1 or dummyItem2, and Apply copies that pick
 * into selectItem1 or selectItem2. The start button runs the GameStart coroutine, which sends a
 * start request, turns the reply and the committed items into game data, and loads the loading
 * scene.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.Data;
using Valvador.UI;
using System.Collections.Generic;
using Valvador.Http;
using Valvador.Resource;

namespace HRBall.Popup
{
    public class RankingReadyPopup : NGUIPopup
    {
        RankingGameOverview gameOverview;

        /// <summary>
        /// Set by RenderPopup and sent with the start request. AWAY is used only when the user's id
        /// matches the away team id; any other case gives HOME.
        /// </summary>
        HomeAway homeAway;

        /// <summary>
        /// The slot (1 or 2) that the item panel is editing. Grid taps, Apply, the Select marks and
        /// the Apply button state all read it.
        /// </summary>
        int itemPage = 1;

        /// <summary>
        /// IngameItem views of the committed cells' DataHolder data. RenderIngameItems and
        /// SetItemButton refresh them, while SetButton reads them as they were last cached.
        /// </summary>
        IngameItem selectIngameItem1;
        IngameItem selectIngameItem2;

        /// <summary>
        /// Grid cells committed to each slot, or null when the slot is empty. Their DataHolder.Data
        /// holds the item that GameStart sends.
        /// </summary>
        GameObject selectItem1;
        GameObject selectItem2;

        /// <summary>
        /// Pending picks while the item panel is open; Apply copies the open slot's pick into its
        /// selectItem.
        /// </summary>
        GameObject dummyItem1;
        GameObject dummyItem2;

        public RankingReadyPopup()
        {
        }

        /// <summary>
        /// ResetItemPanel runs on every Open, so items picked in an earlier session are not carried
        /// into this one.
        /// </summary>
        public Valvador.UI.PopupState Open(RankingGameOverview gameOverview)
        {
            this.gameOverview = gameOverview;

            ResetItemPanel();

            RenderPopup();

            return ShowPopup();
        }

        protected override void OnFirstShow()
        {
            // The grid calls CreateIngameItems once per new cell and RenderIngameItems when
            // filling a cell with its data.
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").RenderItem = RenderIngameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").OnCreateItem = CreateIngameItems;
            EventDelegate.Add(Find<UIButton>("Frame/StartBtn").onClick, OnClickGameStart);
            EventDelegate.Add(Find<UIButton>("Data/Item1").onClick, OnClickItem1);
            EventDelegate.Add(Find<UIButton>("Data/Item2").onClick, OnClickItem2);
            EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/CloseBtn").onClick, OnClickCloseItemPopup);
            EventDelegate.Add(Find<UIButton>("ItemPanel/Frame/ApplyBtn").onClick, OnClickApplyItemBtn);

            // The developer start button is shown only when the build's display text contains
            // "DEV" or "ALPHA".
            if (BuildPhaseSetting.Instance.displayText.Contains("DEV") || BuildPhaseSetting.Instance.displayText.Contains("ALPHA"))
            {
                Find("DevBtn").SetActive(true);
            }
            else
            {
                Find("DevBtn").SetActive(false);
            }
        }

        private void OnClickItem1()
        {
            itemPage = 1;

            // Seeds the pending pick with the committed one. Closing without Apply therefore
            // leaves the slot unchanged, and the next open starts from the committed item.
            dummyItem1 = selectItem1 != null ? selectItem1 : null;

            // Until a grid cell is tapped, the Apply state and the description reflect the
            // committed item.
            SetButton(selectItem1);
            SetDesc(selectItem1);

            Find("ItemPanel").SetActive(true);

            // Row count for a grid of four columns, rounded up. For example, 9 items give 9 / 4 =
            // 2 plus one partial row, so 3 rows, while 8 items give 2 rows.
            var count = gameOverview.ingameItems.Count % 4 != 0 ? gameOverview.ingameItems.Count / 4 + 1 : gameOverview.ingameItems.Count / 4;
            // Frame height grows by 120 per row: 3 rows give 192 + 360 = 552, and 0 items give
            // 192.
            NGUIUtils.Size(Find<UISprite>("ItemPanel/Frame/S_frame"), 516, 192 + 120 * count);

            Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = gameOverview.ingameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
            // Shifts the grid up by 120 for each row after the first: 3 rows give y = 240, and 0
            // rows give y = -120.
            Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (count - 1) * 120);

            Find<EffectManager>("Data/Item1").Set(false);
        }

        private void OnClickItem2()
        {
            // Same steps as OnClickItem1 but for slot 2. Keep the two methods in step.
            itemPage = 2;

            dummyItem2 = selectItem2 != null ? selectItem2 : null;

            SetButton(selectItem2);
            SetDesc(selectItem2);

            Find("ItemPanel").SetActive(true);

            var count = gameOverview.ingameItems.Count % 4 != 0 ? gameOverview.ingameItems.Count / 4 + 1 : gameOverview.ingameItems.Count / 4;
            NGUIUtils.Size(Find<UISprite>("ItemPanel/Frame/S_frame"), 516, 192 + 120 * count);

            Find<DataHolder>("ItemPanel/Items/Scroll/Grid").Data = gameOverview.ingameItems;
            Find<DataGridPanel>("ItemPanel/Items/Scroll/Grid").Redraw();
            Find<Transform>("ItemPanel/Items/Scroll/Grid").localPosition = new Vector2(-180, (count - 1) * 120);

            Find<EffectManager>("Data/Item2").Set(false);
        }

        /// <summary>
        /// Toggles the pending pick for the slot on itemPage. With no pending pick, the tapped cell
        /// is marked. Tapping the marked cell again clears it. Tapping a different cell moves the
        /// mark to that cell.
        /// </summary>
        public void OnClickSkillItem(GameObject go)
        {
            if (itemPage == 1)
            {
                if (dummyItem1 == null)
                {
                    Valvador.UI.UIUtils.Find(go, "Select").SetActive(true);
                    dummyItem1 = go;
                }
                else
                {
                    // Clears the old mark first, so at most one cell shows Select for this slot.
                    Valvador.UI.UIUtils.Find(dummyItem1, "Select").SetActive(false);

                    if (dummyItem1 == go)
                    {
                        Valvador.UI.UIUtils.Find(go, "Select").SetActive(false);
                        dummyItem1 = null;
                    }
                    else
                    {
                        Valvador.UI.UIUtils.Find(go, "Select").SetActive(true);
                        dummyItem1 = go;
                    }
                }
                // ボタンのEnabled切り替え
                SetButton(dummyItem1);
                SetDesc(dummyItem1);
            }
            else
            {
                if (dummyItem2 == null)
                {
                    Valvador.UI.UIUtils.Find(go, "Select").SetActive(true);
                    dummyItem2 = go;
                }
                else
                {
                    // Slot-2 version of the same toggle; it must match the slot-1 branch above.
                    Valvador.UI.UIUtils.Find(dummyItem2, "Select").SetActive(false);

                    if (dummyItem2 == go)
                    {
                        Valvador.UI.UIUtils.Find(go, "Select").SetActive(false);
                        dummyItem2 = null;
                    }
                    else
                    {
                        Valvador.UI.UIUtils.Find(go, "Select").SetActive(true);
                        dummyItem2 = go;
                    }
                }
                // ボタンのEnabled切り替え
                SetButton(dummyItem2);
                SetDesc(dummyItem2);
            }
        }

        /// <summary>
        /// Hides the panel without copying the pending pick, so the committed slot stays as it was.
        /// </summary>
        private void OnClickCloseItemPopup()
        {
            Find("ItemPanel").SetActive(false);
        }

        /// <summary>
        /// Commits the pending pick for the open slot. A null pick empties the slot, which
        /// SetButton allows only when the slot already holds an item.
        /// </summary>
        private void OnClickApplyItemBtn()
        {
            if (itemPage == 1)
            {
                selectItem1 = dummyItem1;
            }
            else
            {
                selectItem2 = dummyItem2;
            }

            Find("ItemPanel").SetActive(false);

            // Refreshes the cached IngameItem views and the slot icons to match the new commits.
            SetItemButton();
        }

        private void OnClickGameStart()
        {
            // The coroutine is started by name, so renaming GameStart without changing this string
            // would stop the start button from working.
            this.StartCoroutine("GameStart");
        }

        /// <summary>
        /// Empties both committed slots and their icons. Pending picks are left as they are,
        /// because opening a slot re-seeds them.
        /// </summary>
        private void ResetItemPanel()
        {
            selectItem1 = null;
            selectItem2 = null;

            Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
            Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;

            SetItemButton();

            Find("Data/Item1/Texture").SetActive(false);
            Find("Data/Item2/Texture").SetActive(false);

            Find<EffectManager>("Data/Item1").Set(false);
            Find<EffectManager>("Data/Item2").Set(false);
        }

        /// <summary>
        /// The lambda captures this cell, so each tap reports which grid item was picked.
        /// </summary>
        private void CreateIngameItems(GameObject go)
        {
            EventDelegate.Add(Valvador.UI.UIUtils.Find<UIButton>(go, string.Empty).onClick, () =>
            {
                this.OnClickSkillItem(go);
            });
        }

        /// <summary>
        /// Fills one cell with the item's small icon and amount. It also sets the cell's Dim and
        /// Select marks from the committed picks.
        /// </summary>
        private void RenderIngameItems(GameObject go, object value)
        {
            var item = value as IngameItem;

            Valvador.UI.UIUtils.Find<UITexture>(go, string.Empty).mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", item.resourceInfo.imageSmallFileName);

            Valvador.UI.UIUtils.Find<UILabel>(go, "Amount").text = item.amount.ToString();

            // Re-reads the committed items here, because cells can be drawn before SetItemButton
            // has run.
            selectIngameItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as IngameItem;
            selectIngameItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as IngameItem;

            // A cell is dimmed when its amount is 0 or when its effectType matches either
            // committed item. The committed item's own cell is dimmed as well, since its
            // effectType matches itself.
            var isEqual1 = selectIngameItem1 != null ? (selectIngameItem1.effectType == item.effectType ? true : false) : false;
            var isEqual2 = selectIngameItem2 != null ? (selectIngameItem2.effectType == item.effectType ? true : false) : false;

            Valvador.UI.UIUtils.Find(go, "Dim").SetActive(item.amount == 0 || isEqual1 || isEqual2 ? true : false);

            // Select marks the cell whose id matches the committed item of the slot being edited.
            if (itemPage == 1)
            {
                Valvador.UI.UIUtils.Find(go, "Select").SetActive(selectIngameItem1 != null && selectIngameItem1.id == item.id);
            }
            else
            {
                Valvador.UI.UIUtils.Find(go, "Select").SetActive(selectIngameItem2 != null && selectIngameItem2.id == item.id);
            }
        }

        /// <summary>
        /// 設定情報を表示
        /// </summary>
        private void RenderPopup()
        {
            Find("Data/Badge").SetActive(gameOverview.matchType == MatchType.RIVAL ? true : false);
            Find("Data/Normal").SetActive(gameOverview.matchType == MatchType.RIVAL ? false : true);

            // チームロゴの設定
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/AwayLogo"), gameOverview.awayPreferedTeam);
            SpriteStyles.LargeTeamLogo(Find<UISprite>("Data/HomeLogo"), gameOverview.homePreferedTeam);

            Find<UILabel>("Data/AwayTeamName").text = gameOverview.awayTeamName;
            Find<UILabel>("Data/HomeTeamName").text = gameOverview.homeTeamName;
            Find<UILabel>("Data/AwayTeamPower").text = (gameOverview.awayBatterTeamPower + gameOverview.awayPitcherTeamPower).ToString();
            Find<UILabel>("Data/HomeTeamPower").text = (gameOverview.homeBatterTeamPower + gameOverview.homePitcherTeamPower).ToString();

            if (gameOverview.awayTeamId == CommonData.user.id)
            {
                homeAway = HomeAway.AWAY;
            }
            else
            {
                homeAway = HomeAway.HOME;
            }

            Find("DevBtn").SetActive(false);
        }

        /// <summary>
        /// Fills the title and description from the item held by go. A null go, or data that is not
        /// an Item, blanks both labels.
        /// </summary>
        private void SetDesc(GameObject go)
        {
            Item item = null;

            if (go != null)
            {
                item = go.GetComponent<DataHolder>().Data as HRBall.DataModel.Item;
            }

            if (item == null)
            {
                Find<UILabel>("ItemPanel/ItemsInfo/Title").text = string.Empty;
                Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = string.Empty;
                return;                
            }

            Find<UILabel>("ItemPanel/ItemsInfo/Title").text = item.resourceInfo.itemNameJp;
            Find<UILabel>("ItemPanel/ItemsInfo/Desc").text = item.resourceInfo.description;
        }

        /// <summary>
        /// Sets Apply's enabled state, label style and effect from one rule. For a picked item, the
        /// rule uses its amount and its effectType against the cached committed items. With no
        /// pick, it uses whether the open slot is filled.
        /// </summary>
        private void SetButton(GameObject go)
        {
            IngameItem item = null;

            if (go != null)
            {
                item = go.GetComponent<DataHolder>().Data as IngameItem;
            }

            if (item != null)
            {
                // Despite their names, isEqual1 and isEqual2 are true when the effect types differ
                // or there is no committed item for that slot.
                var isEqual1 = (selectIngameItem1 != null ? (selectIngameItem1.effectType == item.effectType ? true : false) : false) == false;
                var isEqual2 = (selectIngameItem2 != null ? (selectIngameItem2.effectType == item.effectType ? true : false) : false) == false;

                // Apply is disabled when the amount is 0 or the effectType matches either
                // committed item. For example, re-picking the item already committed to slot 1
                // leaves Apply disabled.
                Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = item.amount == 0 || isEqual1 == false || isEqual2 == false ? false : true;

                LableStyles.ButtonGrayed4(Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label"), item.amount == 0 || isEqual1 == false || isEqual2 == false ? false : true);
                Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set(item.amount == 0 || isEqual1 == false || isEqual2 == false ? false : true);
            }
            else
            {
                // With no pending pick, Apply is enabled only when the open slot holds an item, so
                // applying clears that slot.
                var select = itemPage == 1 ? selectItem1 : selectItem2;

                Find<UIButton>("ItemPanel/Frame/ApplyBtn").isEnabled = select != null ? true : false;

                LableStyles.ButtonGrayed4(Find<UILabel>("ItemPanel/Frame/ApplyBtn/Label"), select != null ? true : false);
                Find<EffectManager>("ItemPanel/Frame/ApplyBtn").Set(select != null ? true : false);
            }
        }

        /// <summary>
        /// Rebuilds both cached IngameItem views and shows each slot either as the item's icon with
        /// its effect on, or as the empty placeholder sprite.
        /// </summary>
        private void SetItemButton()
        {
            selectIngameItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as IngameItem;
            selectIngameItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as IngameItem;

            if (selectIngameItem1 != null)
            {
                // When the item's own small image cannot be loaded, a fixed item-box texture is
                // used instead.
                if (ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName) != null)
                {
                    Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem1.resourceInfo.imageSmallFileName);
                }
                else
                {
                    Find<UITexture>("Data/Item1/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
                }
                Find("Data/Item1/Sprite").SetActive(false);
                Find("Data/Item1/Texture").SetActive(true);
                Find<EffectManager>("Data/Item1").Set(true);
            }
            else
            {
                // An empty slot drops its texture, shows the placeholder sprite and turns its
                // effect off.
                Find<UITexture>("Data/Item1/Texture").mainTexture = null;
                Find("Data/Item1/Sprite").SetActive(true);
                Find<EffectManager>("Data/Item1").Set(false);
                Find("Data/Item1/Texture").SetActive(false);
            }

            if (selectIngameItem2 != null)
            {
                if (ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName) != null)
                {
                    Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", selectIngameItem2.resourceInfo.imageSmallFileName);
                }
                else
                {
                    Find<UITexture>("Data/Item2/Texture").mainTexture = ResourceLoader.Instance.LoadFrom<Texture>("item", "item_ingameItemBox_001");
                }
                Find("Data/Item2/Sprite").SetActive(false);
                Find("Data/Item2/Texture").SetActive(true);
                Find<EffectManager>("Data/Item2").Set(true);
            }
            else
            {
                Find<UITexture>("Data/Item2/Texture").mainTexture = null;
                Find("Data/Item2/Sprite").SetActive(true);
                Find<EffectManager>("Data/Item2").Set(false);
                Find("Data/Item2/Texture").SetActive(false);
            }
        }

        /// <summary>
        /// ゲーム開始
        /// </summary>
        private IEnumerator GameStart()
        {
            // Loading stays on until the finally block runs, after the request finishes or the
            // coroutine is disposed.
            Loading = true;

            // Items come from the committed cells only. Pending picks in an open panel are not
            // sent.
            Item setChangeItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as Item;
            Item setChangeItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as Item;

            List<Item> useIngameItems = new List<Item>();

            if (setChangeItem1 != null)
            {
                useIngameItems.Add(setChangeItem1);
            }

            if (setChangeItem2 != null)
            {
                useIngameItems.Add(setChangeItem2);
            }

            LeagueGameStartParam param = new LeagueGameStartParam();

            param.leagueGameType = this.gameOverview.leagueGameType;
            param.gameId = this.gameOverview.gameId;
            param.homeAway = this.homeAway;
            param.comId = this.gameOverview.comId;
            param.away = this.gameOverview.awayTeamData.deck;
            param.home = this.gameOverview.homeTeamData.deck;
            // The home stamina choice is always HARD here.
            param.homeSelect = DataModel.Stamina.HARD;

            try
            {
                // The using block disposes the request even when the coroutine exits early.
                using (HttpRequest request = HttpApi.Request("PUT", string.Format("/league/game/{0}/start", param.gameId), param.ToJson()))
                {
                    yield return request.Send();

                    // When the request fails, nothing is loaded; only Loading is reset.
                    if (request.IsSucceeded)
                    {
                        LeagueStartData data = request.ResponseJson<LeagueStartData>();

                        // The match result is simulated on the client from the server's start data
                        // and the chosen items before the game scene loads.
                        LeagueGameData leagueGameData = LeagueGameDataSimulator.Simulate(data, useIngameItems);

                        UIManager.Instance.LoadLevel("LoadingScene", leagueGameData);
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }

        /// <summary>
        /// Posts to the game's end endpoint and logs the raw response text. It turns Loading off
        /// but never turns it on.
        /// </summary>
        private IEnumerator EndGame()
        {
            try
            {
                using (HttpRequest req2 = HttpApi.Request("POST", string.Format("/league/game/{0}/end", this.gameOverview.gameId)))
                {
                    yield return req2.Send();

                    Debug.Log("バトル終了 : " + req2.ResponseText);
                }
            }
            finally
            {
                Loading = false;
            }
        }

        public void OnClickGameStartDev()
        {
            // Starts GameStartDev by name, so the string must match that method's name.
            this.StartCoroutine("GameStartDev");
        }

        /// <summary>
        /// Same flow as GameStart, but it also sends the committed items' itemType values in
        /// param.useIngameItems.
        /// </summary>
        private IEnumerator GameStartDev()
        {
            Loading = true;

            Item setChangeItem1 = selectItem1 == null ? null : selectItem1.GetComponent<DataHolder>().Data as HRBall.DataModel.Item;
            Item setChangeItem2 = selectItem2 == null ? null : selectItem2.GetComponent<DataHolder>().Data as HRBall.DataModel.Item;

            var useIngameItems = new List<Item>();
            var itemTypes = new List<int>();
            if (setChangeItem1 != null)
            {
                useIngameItems.Add(setChangeItem1);
                itemTypes.Add(setChangeItem1.resourceInfo.itemType);
            }

            if (setChangeItem2 != null)
            {
                useIngameItems.Add(setChangeItem2);
                itemTypes.Add(setChangeItem2.resourceInfo.itemType);
            }

            LeagueGameStartParam param = new LeagueGameStartParam();

            param.leagueGameType = this.gameOverview.leagueGameType;
            param.gameId = this.gameOverview.gameId;
            param.homeAway = this.homeAway;
            param.comId = this.gameOverview.comId;
            param.away = this.gameOverview.awayTeamData.deck;
            param.home = this.gameOverview.homeTeamData.deck;
            param.homeSelect = DataModel.Stamina.HARD;
            param.useIngameItems = itemTypes;

            try
            {
                using (HttpRequest request = HttpApi.Request("PUT", string.Format("/league/game/{0}/start", param.gameId), param.ToJson()))
                {
                    yield return request.Send();

                    if (request.IsSucceeded)
                    {
                        LeagueStartData data = request.ResponseJson<LeagueStartData>();

                        LeagueGameData leagueGameData = LeagueGameDataSimulator.Simulate(data, useIngameItems);

                        UIManager.Instance.LoadLevel("LoadingScene", leagueGameData);
                    }
                }
            }
            finally
            {
                Loading = false;
            }
        }
    }
}
