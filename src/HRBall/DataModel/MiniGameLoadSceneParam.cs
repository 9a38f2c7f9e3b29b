using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel
{
	/// <summary>
	/// sceneName and viewName are looked up by name at load time, so they must match the real scene
	/// and component.
	/// </summary>
	public class MiniGameLoadSceneParam
	{
		public string sceneName;                // 로드 할 씬 이름
		public string viewName;                 // 로드해 줄 미니게임뷰 컴포넌트 이름
		public MiniGameSelectLobbyData selectData;
	}
}
