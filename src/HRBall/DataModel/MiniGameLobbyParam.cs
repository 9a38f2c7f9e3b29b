using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel 
{
	/// <summary>
	/// Parameters passed into the mini-game lobby. modes stays null until it is assigned, and
	/// selectMode defaults to BATTER.
	/// </summary>
	public class MiniGameLobbyParam
	{
		public List<MiniGameMode> modes = null;	// 미니게임 모드 리스트
		public MiniGameMode selectMode = MiniGameMode.BATTER;	// 선택 모드
		public Player selectedPlayer = null;		// 로비 선수
		public bool bIntoLobby = false;			// 로비니?	
	
	}
}
