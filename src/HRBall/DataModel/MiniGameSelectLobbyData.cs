using System.Collections.Generic;
using Valvador.LitJson;


namespace HRBall.DataModel {
	public class MiniGameSelectLobbyData
	{
		public MiniGameMode mode;       // 미니게임 타입
		public MiniGameStage stage;
		public Player myPlayer;         // 로비에서 선택한 미니게임 나의 선수
		public Team aiTeam;				// ai 팀
		public List<MiniGameMode> modes;// 미니게임 로비 타입 리스트(투수, 타자)
		/// <summary>
		/// Starts as an empty list rather than null, so items can be added to it directly.
		/// </summary>
		public List<IngameItem> useItems = new List<IngameItem>();         // 시작 스타트 아이템 사용 리스트
		public MiniGameStartRespone respone;
	}
}
