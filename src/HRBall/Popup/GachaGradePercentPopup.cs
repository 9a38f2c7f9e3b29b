/*
 * Shows grade probability tables for a card pack: the single-pull table always, and the ten-pull
 * high-grade table only when highGradeChances is given. SetInfo shows a row with its chance for
 * each listed grade and hides the rows of unlisted grades. Open then shows the popup and refreshes
 * the scroll view and table layout.
 */
using HRBall;
using HRBall.DataModel;
using Valvador;
using Valvador.NGUI;
using Valvador.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HRBall.Popup
{
	public class GachaGradePercentPopup : NGUIPopup
	{
		private List<CardpackPlayerGradeChance> gradeChances; //가챠 일반 확률
		private List<CardpackPlayerGradeChance> highGradeChances; //가챠 10회 고등급 확률

		public PopupState Open(List<CardpackPlayerGradeChance> gradeChances, List<CardpackPlayerGradeChance> highGradeChances)
		{
			this.gradeChances = gradeChances;
			this.highGradeChances = highGradeChances;

			SetInfo ();
			ShowPopup();

			// The two inner tables are repositioned before the enclosing Table, so it lays them
			// out after their rows were shown or hidden.
			Find<UIScrollView> ("List/Scroll").ResetPosition ();
			Find<UITable> ("List/Scroll/Table/Table_1").Reposition ();
			Find<UITable> ("List/Scroll/Table/Table_10").Reposition ();
			Find<UITable> ("List/Scroll/Table").Reposition ();

			return this.state;
		}

		private void SetInfo() {

			// Without high-grade chances, the ten-pull title and table are hidden and a
			// single-table title is used.
			if (highGradeChances == null) {
				Find<UILabel> ("List/Scroll/Title/Label").text = Localization.Get ("gacha_percent_text05");
				Find ("List/Scroll/Table/Title").SetActive (false);
				Find ("List/Scroll/Table/Table_10").SetActive (false);

			} else {
				//10회 확률표
				foreach (PlayerGrade item in Enum.GetValues(typeof(PlayerGrade))) {
					// Only grades whose int value is at most LEGEND (the gacha grades) get a row. A grade missing from the
					// list has its row hidden.
					if ((int)item <= (int)PlayerGrade.LEGEND) {
						bool isApply = false;
						foreach (var chance in highGradeChances) {
							if (item == chance.grade) {
								Find ("List/Scroll/Table/Table_10/{0}", PlayerGradeUtils.GetCode (item)).SetActive (true);
								// The label path repeats the grade code because the row holds a
								// child of the same name. A chance of 3.5 shows as "3.50%", and
								// the break means only the first entry for a grade is used.
								Find<UILabel> ("List/Scroll/Table/Table_10/{0}/{0}/Label", PlayerGradeUtils.GetCode (chance.grade)).text = chance.chance.ToString ("F2") + "%";
								isApply = true;
								break;
							}
						}
						if (!isApply) {
							Find ("List/Scroll/Table/Table_10/{0}", PlayerGradeUtils.GetCode (item)).SetActive (false);
						}
					}
				}

				Find<UILabel> ("List/Scroll/Title/Label").text = Localization.Get ("gacha_percent_text03");
				Find ("List/Scroll/Table/Title").SetActive (true);
				Find ("List/Scroll/Table/Table_10").SetActive (true);
			}


			//1회 확률표
			foreach (PlayerGrade item in Enum.GetValues(typeof(PlayerGrade))) {
				if ((int)item <= (int)PlayerGrade.LEGEND) {
					bool isApply = false;
					// gradeChances must not be null; unlike highGradeChances, it has no null check
					// before this loop.
					foreach (var chance in gradeChances) {
						if (item == chance.grade) {
							Find ("List/Scroll/Table/Table_1/{0}", PlayerGradeUtils.GetCode (item)).SetActive (true);
							Find<UILabel> ("List/Scroll/Table/Table_1/{0}/{0}/Label", PlayerGradeUtils.GetCode (chance.grade)).text = chance.chance.ToString ("F2") + "%";
							isApply = true;
							break;
						}
					}
					if (!isApply) {
						Find ("List/Scroll/Table/Table_1/{0}", PlayerGradeUtils.GetCode (item)).SetActive (false);
					}
				}
			}
		}
	}
}
