using UnityEngine;
using HRBall.Common;

namespace HRBall.DataModel {
	/// <summary>
	/// The Text strings have the same form as keys passed to Localization.Get, not display text
	/// like AbilityGrade's labels.
	/// </summary>
	public enum GameMode {
        [Text("singleLeague_ingameitem_text03")]
		SINGLE_LEAGUE,
        
		[Text("singleLeague_ingameitem_text04")]
		GROWTH_LEAGUE,

        [Text("singleLeague_ingameitem_text05")]
		RANKING,

		[Text("clan_lobby_title01")]
		CLAN,

		[Text("singleLeague_ingameitem_text06")]
		HOMERUN_DERBY,

		[Text("singleLeague_ingameitem_text07")]
		STRIKE_OUT_DERBY,

		/// <summary>
		/// The mini-game lobby as a whole (ApiCallPass sends it as the gameMode header).
		/// </summary>
		MINI
    }
}
