/*
 * Names each server call as a static method whose nameof string goes to Call, which turns a
 * leading Get, Post, Put, Patch or Delete into the HTTP method and the rest of the name into the
 * path; every other name becomes a POST. Most methods return the request unsent, for a caller to
 * send or wait on. The two gacha purchases pass their request through Then, so a success or
 * failure callback fires when it finishes. The lineup calls are Func properties that build a
 * request for each team id. The last group returns Send coroutines, which run only when iterated
 * and dispose the request when they end.
 */
using System;
using System.Collections;
using Valvador.Http;
using HRBall.DataModel;

/// <summary>
/// The calls views and popups make by name, each onto Call (its path follows from the name).
/// </summary>
public static partial class HttpApi
{
    /// <summary>
    /// Each path comes from nameof, so renaming a method changes the route it calls. A Get name
    /// becomes a GET whose arguments form the query and which has no body:
    /// GetAiPlayerInformation(5, 7) builds the path from "AiPlayerInformation" with aiTeamId 5 and
    /// playerId 7 in its query.
    /// </summary>
    public static HttpRequest GetAiPlayerInformation(object aiTeamId, object playerId) { return Call(nameof(GetAiPlayerInformation), "aiTeamId", aiTeamId, "playerId", playerId); }
    /// <summary>
    /// With no name and value pairs, Call builds an empty query, so the bare path is used with no
    /// "?".
    /// </summary>
    public static HttpRequest GetAttendance() { return Call(nameof(GetAttendance)); }
    public static HttpRequest GetClanHome() { return Call(nameof(GetClanHome)); }
    public static HttpRequest GetDiamond() { return Call(nameof(GetDiamond)); }
    public static HttpRequest GetDiamondHistory(object historyTime) { return Call(nameof(GetDiamondHistory), "historyTime", historyTime); }
    public static HttpRequest GetEventBannerList(object type) { return Call(nameof(GetEventBannerList), "type", type); }
    public static HttpRequest GetFriend(object friendId) { return Call(nameof(GetFriend), "friendId", friendId); }
    public static HttpRequest GetFriendList() { return Call(nameof(GetFriendList)); }
    /// <summary>
    /// Each pair goes into the query. A string such as searchValue passes as it is, a list would be
    /// joined with commas, and any other object that is not primitive or an enum is turned into its
    /// JSON text.
    /// </summary>
    public static HttpRequest GetFriendSearch(object count, object pageIndex, object searchValue, object searchOption) { return Call(nameof(GetFriendSearch), "count", count, "pageIndex", pageIndex, "searchValue", searchValue, "searchOption", searchOption); }
    public static HttpRequest GetFriendTrainingStatus() { return Call(nameof(GetFriendTrainingStatus)); }
    public static HttpRequest GetGashaPlayerChanceList(object campaignId, object grade, object teamOrigin) { return Call(nameof(GetGashaPlayerChanceList), "campaignId", campaignId, "grade", grade, "teamOrigin", teamOrigin); }
    public static HttpRequest GetGiftList() { return Call(nameof(GetGiftList)); }
    public static HttpRequest GetGrowthLeagueGameOverview(object gameId) { return Call(nameof(GetGrowthLeagueGameOverview), "gameId", gameId); }
    public static HttpRequest GetGrowthLeaguePlayer() { return Call(nameof(GetGrowthLeaguePlayer)); }
    public static HttpRequest GetGrowthLeagueStanding(object playerStatType) { return Call(nameof(GetGrowthLeagueStanding), "playerStatType", playerStatType); }
    public static HttpRequest GetGrowthLeagueTeamInfo(object teamId) { return Call(nameof(GetGrowthLeagueTeamInfo), "teamId", teamId); }
    public static HttpRequest GetItemList() { return Call(nameof(GetItemList)); }
    public static HttpRequest GetMenuButtonPopupData() { return Call(nameof(GetMenuButtonPopupData)); }
    public static HttpRequest GetMissionData() { return Call(nameof(GetMissionData)); }
    public static HttpRequest GetPlayerDetailInfo(object userId, object playerId) { return Call(nameof(GetPlayerDetailInfo), "userId", userId, "playerId", playerId); }
    public static HttpRequest GetPlayerOriginRecord(object playerOriginId) { return Call(nameof(GetPlayerOriginRecord), "playerOriginId", playerOriginId); }
    public static HttpRequest GetPlayersDetail(object userId, object playerId) { return Call(nameof(GetPlayersDetail), "userId", userId, "playerId", playerId); }
    public static HttpRequest GetPointGachaRewawrdList(object campaignId) { return Call(nameof(GetPointGachaRewawrdList), "campaignId", campaignId); }
    public static HttpRequest GetPreparePayment(object product) { return Call(nameof(GetPreparePayment), "product", product); }
    public static HttpRequest GetProductGroup(object shopType) { return Call(nameof(GetProductGroup), "shopType", shopType); }
    public static HttpRequest GetRankingStanding() { return Call(nameof(GetRankingStanding)); }
    public static HttpRequest GetRequestFriend() { return Call(nameof(GetRequestFriend)); }
    public static HttpRequest GetSettingData() { return Call(nameof(GetSettingData)); }
    public static HttpRequest GetSingleLeagueRankingUser(object teamId) { return Call(nameof(GetSingleLeagueRankingUser), "teamId", teamId); }
    public static HttpRequest GetSingleLeagueTeamInfo(object teamId) { return Call(nameof(GetSingleLeagueTeamInfo), "teamId", teamId); }
    public static HttpRequest GetSubHomeInfo() { return Call(nameof(GetSubHomeInfo)); }
    public static HttpRequest GetTeamFacilitiesInventory() { return Call(nameof(GetTeamFacilitiesInventory)); }
    public static HttpRequest GetTeamInfo(object teamId) { return Call(nameof(GetTeamInfo), "teamId", teamId); }
    public static HttpRequest GetTickerNotice() { return Call(nameof(GetTickerNotice)); }
    /// <summary>
    /// sort may be left out; it is then still passed on as a null value next to the other two
    /// pairs.
    /// </summary>
    public static HttpRequest GetTradeList(object filter, object volume, object sort = null) { return Call(nameof(GetTradeList), "filter", filter, "volume", volume, "sort", sort); }
    public static HttpRequest GetWishPlayerList(object tradeId) { return Call(nameof(GetWishPlayerList), "tradeId", tradeId); }
    /// <summary>
    /// No listed verb starts this name, so Call keeps the whole name for the path and sends a POST
    /// with lineupType in a JSON body.
    /// </summary>
    public static HttpRequest CheckAutoLineup(object lineupType) { return Call(nameof(CheckAutoLineup), "lineupType", lineupType); }
    public static HttpRequest DeleteFriend(object friendId) { return Call(nameof(DeleteFriend), "friendId", friendId); }
    /// <summary>
    /// A Delete call carries its values in a JSON body, not a query, because only GET calls move
    /// them into the query.
    /// </summary>
    public static HttpRequest DeleteTeamFacilities(object slot) { return Call(nameof(DeleteTeamFacilities), "slot", slot); }
    public static HttpRequest GrowthLeagueAiPlayer(object aiTeamId, object playerId) { return Call(nameof(GrowthLeagueAiPlayer), "aiTeamId", aiTeamId, "playerId", playerId); }
    public static HttpRequest PatchGift(object giftId, object value) { return Call(nameof(PatchGift), "giftId", giftId, "value", value); }
    public static HttpRequest PatchGiftAll(object value) { return Call(nameof(PatchGiftAll), "value", value); }
    /// <summary>
    /// Both PatchGiftAll overloads reach the same PATCH path. They differ only in whether itemType
    /// is in the body.
    /// </summary>
    public static HttpRequest PatchGiftAll(object itemType, object value) { return Call(nameof(PatchGiftAll), "itemType", itemType, "value", value); }
    public static HttpRequest PostFriend(object friendId, object relation) { return Call(nameof(PostFriend), "friendId", friendId, "relation", relation); }
    public static HttpRequest PostGrowthLeagueTactics(object gameId, object numberOfPA, object tactics) { return Call(nameof(PostGrowthLeagueTactics), "gameId", gameId, "numberOfPA", numberOfPA, "tactics", tactics); }
    public static HttpRequest PostMissionReward(object mission) { return Call(nameof(PostMissionReward), "mission", mission); }
    public static HttpRequest PostProducts(object productId) { return Call(nameof(PostProducts), "productId", productId); }
    public static HttpRequest PostRankingTactics(object gameId, object numberOfPA, object tactics) { return Call(nameof(PostRankingTactics), "gameId", gameId, "numberOfPA", numberOfPA, "tactics", tactics); }
    public static HttpRequest PostScenarioTactics(object numberOfPA, object scenarioOriginId, object tactics) { return Call(nameof(PostScenarioTactics), "numberOfPA", numberOfPA, "scenarioOriginId", scenarioOriginId, "tactics", tactics); }
    public static HttpRequest PostSingleLeagueTactics(object gameId, object numberOfPA, object tactics) { return Call(nameof(PostSingleLeagueTactics), "gameId", gameId, "numberOfPA", numberOfPA, "tactics", tactics); }
    public static HttpRequest PostStampMessage(object friendUserId, object message) { return Call(nameof(PostStampMessage), "friendUserId", friendUserId, "message", message); }
    public static HttpRequest PostTeamFacilitiesBuild(object slot, object type) { return Call(nameof(PostTeamFacilitiesBuild), "slot", slot, "type", type); }
    /// <summary>
    /// With no pairs, Body returns an empty dictionary, so this POST still carries an empty JSON
    /// object rather than no body.
    /// </summary>
    public static HttpRequest PostTeamFacilitiesReturnAllTraining() { return Call(nameof(PostTeamFacilitiesReturnAllTraining)); }
    public static HttpRequest PostTeamFacilitiesReturnTraining(object friendUserId) { return Call(nameof(PostTeamFacilitiesReturnTraining), "friendUserId", friendUserId); }
    public static HttpRequest PostTeamFacilitiesTrainingCenter(object playerId) { return Call(nameof(PostTeamFacilitiesTrainingCenter), "playerId", playerId); }
    public static HttpRequest PostTeamFacilitiesVeteranRegister(object playerId) { return Call(nameof(PostTeamFacilitiesVeteranRegister), "playerId", playerId); }
    public static HttpRequest PostWeeklyMissionReward(object type) { return Call(nameof(PostWeeklyMissionReward), "type", type); }
    public static HttpRequest PutFriend(object friendId, object relation) { return Call(nameof(PutFriend), "friendId", friendId, "relation", relation); }
    public static HttpRequest PutTeamFacilitiesVeteranChange(object currentPlayerId, object targetPlayerId) { return Call(nameof(PutTeamFacilitiesVeteranChange), "currentPlayerId", currentPlayerId, "targetPlayerId", targetPlayerId); }
    /// <summary>
    /// Send is not a listed verb, so this builds a POST to a path made from the whole word and
    /// returns it unsent, like the other calls here.
    /// </summary>
    public static HttpRequest SendAsync() { return Call(nameof(SendAsync)); }
    public static HttpRequest TradeRecord() { return Call(nameof(TradeRecord)); }
    public static HttpRequest TradeRegisterCancel(object tradeId, object status) { return Call(nameof(TradeRegisterCancel), "tradeId", tradeId, "status", status); }
    public static HttpRequest TradeRegisterList() { return Call(nameof(TradeRegisterList)); }

    // Calls files once made through their own wrappers (PlayerApi, ComplexApi, SubSkillBookInstance, UserInstance,
    // CommonData.GetApi() and .Net, App.Get<API>(), NetworkManager with Method, HttpJson with Urls).
    public static HttpRequest ReqLimitBreak(object userId, object playerId, object materialId) { return Call(nameof(ReqLimitBreak), "userId", userId, "playerId", playerId, "materialId", materialId); }
    public static HttpRequest PostTutorial(object step) { return Call(nameof(PostTutorial), "step", step); }
    public static HttpRequest SubSkillBookCombine(object subSkillBookData, object subSkillBookGrade) { return Call(nameof(SubSkillBookCombine), "subSkillBookData", subSkillBookData, "subSkillBookGrade", subSkillBookGrade); }
    public static HttpRequest PostFinishCombineTutorial() { return Call(nameof(PostFinishCombineTutorial)); }
    public static HttpRequest GetScenarioOrigins(object scenarioOriginId) { return Call(nameof(GetScenarioOrigins), "scenarioOriginId", scenarioOriginId); }
    /// <summary>
    /// param reaches a GET query, where an object that is not a string, primitive, enum or list is
    /// turned into its JSON text.
    /// </summary>
    public static HttpRequest GetScenarioGameStart(object param) { return Call(nameof(GetScenarioGameStart), "param", param); }
    public static HttpRequest ClanCreate() { return Call(nameof(ClanCreate)); }
    public static HttpRequest CbtDataLink() { return Call(nameof(CbtDataLink)); }
    /// <summary>
    /// Login has no verb prefix, so id travels in a POST body.
    /// </summary>
    public static HttpRequest Login(object id) { return Call(nameof(Login), "id", id); }
    public static HttpRequest UserTeamCreationData(object userId) { return Call(nameof(UserTeamCreationData), "userId", userId); }
    public static HttpRequest GetPlayerLockerList(object userId) { return Call(nameof(GetPlayerLockerList), "userId", userId); }
    public static HttpRequest BreachFriend(object friendUserId) { return Call(nameof(BreachFriend), "friendUserId", friendUserId); }
    public static HttpRequest FriendRevoke(object friendUserId) { return Call(nameof(FriendRevoke), "friendUserId", friendUserId); }
    public static HttpRequest FriendPlayerDetail(object userId, object playerId) { return Call(nameof(FriendPlayerDetail), "userId", userId, "playerId", playerId); }
    /// <summary>
    /// As a POST, playerIds is written into the JSON body as an array; only GET calls join lists
    /// with commas.
    /// </summary>
    public static HttpRequest LockPlayers(object playerIds, object isLock) { return Call(nameof(LockPlayers), "playerIds", playerIds, "isLock", isLock); }

    // The gacha purchases (once HRApi.Gacha): onSuccess runs when the server answers OK, onFail with the failed request.
    public static HttpRequest BuyCampaign(object campaignId, object targetId, object categoryType, object type, object option, EventDelegate onSuccess, Action<HttpRequest> onFail) { return Then(Call(nameof(BuyCampaign), "campaignId", campaignId, "targetId", targetId, "categoryType", categoryType, "type", type, "option", option), onSuccess, onFail); }
    /// <summary>
    /// Builds the same request as BuyCampaign with ticketCount added. The request is returned
    /// unsent, and its callbacks fire only after its holder sends it.
    /// </summary>
    public static HttpRequest BuyTicketCampaign(object campaignId, object targetId, object categoryType, object ticketCount, object type, object option, EventDelegate onSuccess, Action<HttpRequest> onFail) { return Then(Call(nameof(BuyTicketCampaign), "campaignId", campaignId, "targetId", targetId, "categoryType", categoryType, "ticketCount", ticketCount, "type", type, "option", option), onSuccess, onFail); }

    /// <summary>
    /// Hooks the outcome callbacks onto a request and hands the same request back, so the caller
    /// can still send it by any Send form or by yielding it.
    /// </summary>
    static HttpRequest Then(HttpRequest request, EventDelegate onSuccess, Action<HttpRequest> onFail)
    {
        request.OnStateChange += r =>
        {
            // OnStateChange fires on every state change while the request runs, so states that are
            // not final are ignored here and only a final state chooses between the callbacks.
            if (!r.State.IsFinal())
            {
                return;
            }
            // Any final result that IsOK rejects goes to onFail with the request itself, so the
            // handler can read its status and response text.
            if (r.ResultState.IsOK())
            {
                onSuccess.Execute();
            }
            else
            {
                onFail(r);
            }
        };
        // Nothing has been sent yet; the request goes out only when whoever holds it sends it.
        return request;
    }

    /// <summary>
    /// Read as Func&lt;long, HttpRequest&gt;: the lineup of another team.
    /// </summary>
    public static Func<long, HttpRequest> GetLineupInfo { get { return teamId => Call(nameof(GetLineupInfo), "teamId", teamId); } }
    /// <summary>
    /// Each read of these properties returns a new delegate. Calling it with a team id builds an
    /// unsent GET whose query carries teamId, as GetLineupInfo does.
    /// </summary>
    public static Func<long, HttpRequest> GetSingleLeagueLineupInfo { get { return teamId => Call(nameof(GetSingleLeagueLineupInfo), "teamId", teamId); } }
    public static Func<long, HttpRequest> GetGrowthLeagueLineupInfo { get { return teamId => Call(nameof(GetGrowthLeagueLineupInfo), "teamId", teamId); } }

    // The calls that send at once and call back with the mapped reply (or the request itself).
    public static IEnumerator GetSetting(Action<SettingData> onResponse) { return Send(Call(nameof(GetSetting)), onResponse); }
    /// <summary>
    /// Gives Send no response handler and no error handler, so a success does nothing more and a
    /// failure is only logged as a warning. The name has no verb prefix, so the uid goes in a POST
    /// body.
    /// </summary>
    public static IEnumerator AuthProviderChange(object uid) { return Send<HttpRequest>(Call(nameof(AuthProviderChange), "uid", uid), null); }
    /// <summary>
    /// Because onResponse is an Action&lt;HttpRequest&gt;, Send's T is HttpRequest, so the handler
    /// gets the request itself rather than mapped JSON. No onError is given, so a failure is only
    /// logged.
    /// </summary>
    public static IEnumerator PostTeamFacilitiesTrainingCenterUpgrade(Action<HttpRequest> onResponse) { return Send(Call(nameof(PostTeamFacilitiesTrainingCenterUpgrade)), onResponse); }
    /// <summary>
    /// Set is not a listed verb, so the four values go into a POST body, where a list of itemIds is
    /// written as a JSON array.
    /// </summary>
    public static IEnumerator SetIngameItem(object gameMode, object index, object gameId, object itemIds, Action<HttpRequest> onResponse) { return Send(Call(nameof(SetIngameItem), "gameMode", gameMode, "index", index, "gameId", gameId, "itemIds", itemIds), onResponse); }
    /// <summary>
    /// Skips Call and names its path directly. param is the whole body: a string is sent as it is,
    /// and anything else as JSON.
    /// </summary>
    public static IEnumerator PlayGrowthLeague(object param, Action<HttpRequest> onResponse) { return Send(Request("POST", "/play-growth-league", param), onResponse); }
    /// <summary>
    /// This is a GET, so its values go into the query, and an itemIds list is joined with commas:
    /// items 3 and 9 become "3,9".
    /// </summary>
    public static IEnumerator GetGrowthDevPlayResultSchedule(Action<HttpRequest> onResponse, object skip, object seasonId, object gameId, object itemIds) { return Send(Call(nameof(GetGrowthDevPlayResultSchedule), "skip", skip, "seasonId", seasonId, "gameId", gameId, "itemIds", itemIds), onResponse); }
    /// <summary>
    /// As with the rest of this group, nothing is sent until the coroutine is iterated, and Send
    /// disposes the request once it ends.
    /// </summary>
    public static IEnumerator EndGrowthLeague(Action<HttpRequest> onResponse) { return Send(Call(nameof(EndGrowthLeague)), onResponse); }
}
