/*
 * Lets the team pick a title from a paged list and apply it. Open fetches page 1 through the
 * GetTitleList coroutine and shows the popup with that page. Back and Next fetch neighbouring
 * pages into OnGetTitleList, which refreshes the list in place. DrawTitle renders the rows, and a
 * click on a row goes to OnClickTitle, which tracks the chosen row and title id. Apply posts a
 * change only when that id differs from the team's current title.
 */
using HRBall.DataModel;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.Resource;
using Valvador.UI;
using System;
using UnityEngine;

namespace HRBall.Popup
{
	public partial class TeamInfoTitlePopup : NGUIPopup
	{
		private TitleList titleList;

		/// <summary>
		/// One-based page number; page 1 is requested first, and Back stops at 1.
		/// </summary>
		private int pageIndex;

		private GameObject selectObject;

		/// <summary>
		/// Title id chosen in the list; 0 stands for no title, matching a team that has none.
		/// </summary>
		private long selectTitleId;

		public void Open()
		{
			UIManager.Instance.StartCoroutine(this.GetTitleList(1, delegate(int pageIndex, TitleList res)
			{
				this.Open(pageIndex, res);
			}));
		}

		public PopupState Open(int pageIndex, TitleList titleList)
		{
			this.pageIndex = pageIndex;
			this.titleList = titleList;
			return base.ShowPopup();
		}

		protected override void OnFirstShow()
		{
			EventDelegate.Add(Find<UIButton>("Frame/Back").onClick, new EventDelegate.Callback(this.OnClickBackBtn));
			EventDelegate.Add(Find<UIButton>("Frame/Next").onClick, new EventDelegate.Callback(this.OnClickNextBtn));
			EventDelegate.Add(Find<UIButton>("ApplyBtn").onClick, new EventDelegate.Callback(this.OnClickApplyBtn));
			Find<DataScrollPanel>("List/Scroll/Data").OnCreateItem = new DataPanel.CreateItemDelegate(this.OnCreateTitle);
			Find<DataScrollPanel>("List/Scroll/Data").RenderItem = new DataPanel.RenderItemDelegate(this.DrawTitle);
		}

		protected override void OnShow()
		{
			this.selectObject = null;
			// The selection starts from the team's current title, so when the team has none, Apply
			// stays disabled until a title is picked.
			this.selectTitleId = ((CommonData.team.title == null) ? 0L : CommonData.team.title.titleId);
			NGUIUtils.IsEnabled(Find<UIButton>("ApplyBtn"), this.selectTitleId != 0L);
			LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), this.selectTitleId != 0L);
			this.Init();
		}

		private void Init()
		{
			Find<DataHolder>("List/Scroll/Data").Data = this.titleList.titles;
			Find("Frame/Empty").SetActive(this.titleList.titles.Count <= 0);
			// The page total shown is titleCount + 1, the same bound Next uses: with titleCount 2
			// the label reads "1/3" on the first page and Next stops at page 3.
			Find<UILabel>("Frame/Count").text = string.Format("[00FFFFFF]{0}[-]/{1}", this.pageIndex, this.titleList.titleCount + 1);
		}

		private void OnGetTitleList(int pageIndex, TitleList titleList)
		{
			this.pageIndex = pageIndex;
			this.titleList = titleList;
			this.Init();
		}

		private void OnClickBackBtn()
		{
			if (this.pageIndex > 1)
			{
				base.StartCoroutine(this.GetTitleList(this.pageIndex - 1, new Action<int, TitleList>(this.OnGetTitleList)));
			}
		}

		private void OnClickNextBtn()
		{
			if (this.pageIndex < this.titleList.titleCount + 1)
			{
				base.StartCoroutine(this.GetTitleList(this.pageIndex + 1, new Action<int, TitleList>(this.OnGetTitleList)));
			}
		}

		private void OnClickApplyBtn()
		{
			// Reapplying the title the team already has skips the request and just closes.
			if (((CommonData.team.title == null) ? 0L : CommonData.team.title.titleId) != this.selectTitleId)
			{
				base.StartCoroutine(this.PostTitleChange(this.selectTitleId));
			}
			else
			{
				this.Close();
			}
		}

		private void OnClickTitle(GameObject go)
		{
			Title title = (Title)go.GetComponent<DataHolder>().Data;
			// Clears the marker on the previously chosen row before marking this one.
			if (this.selectObject != null)
			{
				UIUtils.Find(this.selectObject, "Select").SetActive(false);
			}
			this.selectObject = go;
			this.selectTitleId = title.titleId;
			UIUtils.Find(go, "Select").SetActive(true);
			NGUIUtils.IsEnabled(Find<UIButton>("ApplyBtn"), title != null);
			LableStyles.ButtonGrayed4(Find<UILabel>("ApplyBtn/Label"), title != null);
		}

		private void OnCreateTitle(GameObject go)
		{
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, delegate
			{
				this.OnClickTitle(go);
			});
		}

		private void DrawTitle(GameObject go, object value)
		{
			Title title = value as Title;
			// Before any title is selected, a row is marked only when it is the very same object
			// as the team's title.
			if (this.selectTitleId != 0L)
			{
				UIUtils.Find(go, "Select").SetActive(title.titleId == this.selectTitleId);
			}
			else
			{
				UIUtils.Find(go, "Select").SetActive((object)CommonData.team.title == (object)title);
			}
			// Remembers the row of the team's current title, so the first click on another row can
			// clear its marker.
			if (this.selectObject == null && CommonData.team.title != null && CommonData.team.title.titleId == title.titleId)
			{
				this.selectObject = go;
			}
			UIUtils.Find(go, "Texture/New").SetActive(title.newTitle);
			// The row background alternates by the parity of the last character code of the row
			// object's name, e.g. a name ending in '3' (code 51) gets table_blue_3.
			UIUtils.Find<UISprite>(go, string.Empty).spriteName = ((go.name[go.name.Length - 1] % 2 != 0) ? "table_blue_3" : "table_blue_2");
			// The frame texture is picked by title level padded to two digits: level 5 loads
			// spacial_title_frame_05.
			UIUtils.Find<UITexture>(go, "Texture").mainTexture = SingletonMonoBehaviour<ResourceLoader>.Instance.LoadFrom<Texture>("common", string.Format("spacial_title_frame_{0:D2}", title.level));
			UIUtils.Find<UILabel>(go, "Texture/Header").text = title.header;
			UIUtils.Find<UILabel>(go, "Texture/Title").text = title.title;
			UIUtils.Find<UILabel>(go, "Texture/Des").text = title.titleDescription;
			UIUtils.Find<UILabel>(go, "Texture/Date/Label").text = string.Format("{0:yyyy.MM.dd}", title.acquiredDtm);
		}
	}
}
