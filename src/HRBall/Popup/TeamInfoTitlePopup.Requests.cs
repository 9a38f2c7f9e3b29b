using System;
using System.Collections;
using Valvador.Http;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public partial class TeamInfoTitlePopup
	{
		/// <summary>
		/// Loads one page (1-based) of the team's titles and hands it with its index to onLoad.
		/// </summary>
		private IEnumerator GetTitleList(int pageIndex, Action<int, TitleList> onLoad)
		{
			return HttpApi.Send<TitleList>(HttpApi.Call("GetTitleList", "page", pageIndex), res => onLoad(pageIndex, res));
		}

		/// <summary>
		/// Equips the title; once the server takes it the team wears it and the popup closes.
		/// </summary>
		private IEnumerator PostTitleChange(long titleId)
		{
			yield return HttpApi.Send<HttpRequest>(HttpApi.Call("PostTitleChange", "titleId", titleId), r => CommonData.team.title = titleList.titles.Find(t => t.titleId == titleId));
			Close();
		}
	}
}
