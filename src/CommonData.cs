using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using HRBall.Common;
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.UI;
using UnityEngine;

[RestBind(typeof(BuildPhaseSetting), "ApiHttpHostAndPort", "ApiHttpsHostAndPort", Path = "/api", PostContentType = PostContentTypes.Json)]
public partial class CommonData
{
  [RestBind(Path = "/user")]
  public static User user;

  [RestBind(Path = "/team")]
  public static Team team;

  [RestBind(Path = "/players")]
  public static List<Player> players;

  /// <summary>
  /// The players kept in the locker, outside the inventory.
  /// </summary>
  [RestBind(Path = "/playerLocker")]
  public static List<Player> playerLocker;

  [RestBind(Path = "/playerOrigins")]
  public static Dictionary<long, PlayerOrigin> playerOrigins;

  public static bool isInterrupt = true;
  public static bool isEnterToy;
  public static GameData gameData;
  public static PropertyData propertyData;
  /// <summary>The user's lineup, from the sign-in on (LoginPopup fetches it with the team and players).</summary>
  [RestBind(Path = "/lineup")]
  public static Lineup lineup;
  /// <summary>The single league the user plays in: the schedule SingleLeagueView shows last.</summary>
  public static SingleLeagueSchedule singleLeagueInfo;
  /// <summary>The growth league standings fetched last for a stat.</summary>
  public static LeagueRankingStandingData leagueRankingStandingData;

  /// <summary>
  /// The players of the limit-break tutorial, as the server gives them (InventoryView.GetLimitBreakTutorialData).
  /// </summary>
  public static List<Player> limitBreakTutorialData;
  static HrballInitData hrballInitData;

  /// <summary>
  /// The reply of "initial/" that DownloadView stores under "/hrballInit": the asset list and the
  /// master tables. Setting it sets propertyData.
  /// </summary>
  public static HrballInitData hrballInit
  {
    get
    {
      return CommonData.hrballInitData;
    }
    set
    {
      CommonData.hrballInitData = value;
      CommonData.propertyData = value != null ? value.propertyData : (PropertyData) null;
    }
  }

  /// <summary>
  /// The sign-in's secret and client the team reply gives; otpBypass skips writing the auth token
  /// and start time, otpUpdate lets the re-sign-in write them.
  /// </summary>
  public static string secretKey;
  public static string client;
  public static bool otpBypass;
  public static bool otpUpdate;

  /// <summary>
  /// The team's character, its looks by character number, and its tactics, from the sign-in
  /// team reply's "data" (SetData).
  /// </summary>
  public static PlayerCharacter player;
  public static Dictionary<int, CharacterBase> characterBaseDic = new Dictionary<int, CharacterBase>();
  public static TacticsInfo tacticsInfo;
  /// <summary>The items the client holds: those a mini game's result unlocks (MiniGameUnlockInfo).</summary>
  public static ItemList item = new ItemList();

  /// <summary>
  /// The slots of the scenario board last shown, by their number.
  /// </summary>
  public static Dictionary<int, ScenarioSlot> scenarioSlots = new Dictionary<int, ScenarioSlot>();

  /// <summary>
  /// Takes the "data" part of the sign-in team reply: "player", "characterBases" (a list) and
  /// "tacticsInfo"; a missing part leaves its value null (empty for the looks).
  /// </summary>
  public static void SetData(SimpleJSON.JSONNode data)
  {
    CommonData.player = CommonData.FromNode<PlayerCharacter>(data["player"]);
    CommonData.tacticsInfo = CommonData.FromNode<TacticsInfo>(data["tacticsInfo"]);
    CommonData.characterBaseDic = new Dictionary<int, CharacterBase>();
    List<CharacterBase> bases = CommonData.FromNode<List<CharacterBase>>(data["characterBases"]);
    if (bases != null)
      bases.ForEach(b => CommonData.characterBaseDic[b.characterNo] = b);
  }

  /// <summary>
  /// The looks of a character number; empty looks when there are none.
  /// </summary>
  public static CharacterBase GetCharacterBase(int characterNo)
  {
    CharacterBase characterBase;
    return CommonData.characterBaseDic.TryGetValue(characterNo, out characterBase) ? characterBase : new CharacterBase { characterNo = characterNo };
  }

  static T FromNode<T>(SimpleJSON.JSONNode node)
  {
    string json = node.ToString();
    return string.IsNullOrEmpty(json) ? default(T) : Valvador.LitJson.JsonMapper.ToObject<T>(json);
  }

  public static int TeamPower
  {
    get
    {
      if (CommonData.players == null)
        return 0;
      List<Player> players = CommonData.FindPlayers(LineupType.MAIN);
      return PlayerAbility.Sum(players.ConvertAll<PlayerAbility>((Converter<Player, PlayerAbility>) (e => e.GetLineupAbility(LineupType.MAIN)))).Total;
    }
  }

  public static Player FindPlayer(long playerId)
  {
    if (playerId == 0L)
      return (Player) null;
    return CommonData.players.Find((Predicate<Player>) (p => p.id == playerId));
  }

  /// <summary>
  /// Puts the replied players (a JSON array) in place of the copies with the same id; new ones are added.
  /// </summary>
  public static void UpdatePlayers(SimpleJSON.JSONNode node)
  {
    foreach (Player player in Valvador.LitJson.JsonMapper.ToObject<List<Player>>(node.ToString()))
    {
      int index = CommonData.players.FindIndex(p => p.id == player.id);
      if (index >= 0) CommonData.players[index] = player; else CommonData.players.Add(player);
    }
  }

  public static List<Player> FindPlayers(LineupType lineupType)
  {
    return CommonData.players.FindAll((Predicate<Player>) (p => p.IsInLineup(lineupType)));
  }

  public static List<Player> FindPlayers(List<long> playerIds)
  {
    return playerIds.ConvertAll<Player>(new Converter<long, Player>(CommonData.FindPlayer));
  }

  public static List<Player> FindPlayers(long[] playerIds)
  {
    return new List<Player>((IEnumerable<Player>) Array.ConvertAll<long, Player>(playerIds, new Converter<long, Player>(CommonData.FindPlayer)));
  }

  public static List<Player> FindPlayerByPlayerOriginId(long playerOriginId)
  {
    return CommonData.players.FindAll((Predicate<Player>) (p => p.playerOriginId == playerOriginId));
  }

  public static List<Player> FindPlayersByPlayerOriginId(List<long> playerOriginIds)
  {
    return CommonData.players.FindAll((Predicate<Player>) (p => playerOriginIds.Contains(p.playerOriginId)));
  }

  public static List<Player> FindPlayersByPlayerOriginId(long[] playerOriginIds)
  {
    return CommonData.players.FindAll((Predicate<Player>) (p => Array.IndexOf<long>(playerOriginIds, p.playerOriginId) >= 0));
  }

  public static List<Player> RefreshPlayerList(List<Player> src)
  {
    List<Player> playerList = new List<Player>();
    using (List<Player>.Enumerator enumerator = src.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        Player current = enumerator.Current;
        Player player = CommonData.FindPlayer(current.id);
        if (player != null)
          playerList.Add(player);
      }
    }
    return playerList;
  }

  public static List<Player> GetAllLimitBreakablePlayers()
  {
    Dictionary<long, Player> dictionary = new Dictionary<long, Player>();
    HashSet<Player> playerSet = new HashSet<Player>();
    using (List<Player>.Enumerator enumerator = CommonData.players.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        Player current = enumerator.Current;
        if (current.status != PlayerStatus.BEFORE_CREATED && !current.PlayerOrigin.IsAnonymous)
        {
          long personCode = current.PlayerOrigin.personCode;
          if (dictionary.ContainsKey(personCode))
          {
            playerSet.Add(dictionary[personCode]);
            playerSet.Add(current);
          }
          else
            dictionary.Add(personCode, current);
        }
      }
    }
    return new List<Player>((IEnumerable<Player>) playerSet);
  }

  public static PlayerOrigin FindPlayerOrigin(long playerOriginId)
  {
    PlayerOrigin playerOrigin;
    if (!CommonData.playerOrigins.TryGetValue(playerOriginId, out playerOrigin))
    {
      Debug.LogWarningFormat("PlayerOrigin not found : {0}", (object) playerOriginId);
      return (PlayerOrigin) null;
    }
    return playerOrigin;
  }

  public static List<PlayerOrigin> FindPlayerOrigins(List<long> playerOriginIds)
  {
    return playerOriginIds.ConvertAll<PlayerOrigin>(new Converter<long, PlayerOrigin>(CommonData.FindPlayerOrigin));
  }

  public static List<PlayerOrigin> FindPlayerOrigins(long[] playerOriginIds)
  {
    return new List<PlayerOrigin>((IEnumerable<PlayerOrigin>) Array.ConvertAll<long, PlayerOrigin>(playerOriginIds, new Converter<long, PlayerOrigin>(CommonData.FindPlayerOrigin)));
  }

  /// <summary>
  /// Sends a team facility request (a build ...); a failure goes to the game's error handling, a success
  /// goes to registerTeamFacilityList.
  /// </summary>
  public static IEnumerator LoadTeamFacilities(HttpRequest request)
  {
    yield return request.Send();
    if (!request.IsSuccess)
    {
      HRBallUIManager.HandleHttpError(request);
      yield break;
    }
    CommonData.registerTeamFacilityList(request);
  }

  /// <summary>
  /// After a team facility changed on the server: the facilities screen shown loads its lobby again.
  /// </summary>
  public static void registerTeamFacilityList(HttpRequest request)
  {
    HRBall.View.TeamFacilitiesView view = UIManager.Instance.CurrentView as HRBall.View.TeamFacilitiesView;
    if (view != null)
      view.RefreshLobby();
  }
}
