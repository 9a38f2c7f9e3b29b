/*
 * Shows how many of the given players fall into each grade, each team, and each batter or pitcher
 * growth type. Each count goes into a label whose path is built from the grade code, team short
 * name or growth type. Open plays a sound and fills the labels before ShowPopup.
 */
using System;
using System.Collections.Generic;
using Valvador;
using Valvador.Data;
using Valvador.Http;
using Valvador.NGUI;
using Valvador.UI;
using UnityEngine;
using HRBall.Components;
using HRBall.DataModel;

namespace HRBall.Popup
{
	public class LineupStatusPopup : NGUIPopup
	{
		public PopupState Open(List<Player> players)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySoundByKey("SHOW_LINEUP");
			UpdateData(players);
			return ShowPopup();
		}

		private void UpdateData(List<Player> players)
		{
			// 보유 선수수, 등급보유율, 구단유망주 현황
			var grade = PlayerGrade.NORMAL;
			// Steps grade upward by its integer value from NORMAL through 7 inclusive, one label
			// per step.
			while ((int)grade <= 7)
			{
				this.Find<UILabel>("Grade/{0}/Count", grade.GetCode()).text = players.FindAll((Player p) => (p.PlayerOrigin.grade == grade)).Count.ToString();
				grade = (PlayerGrade)((int)grade + 1);
			}
			// Every TeamOrigin value gets a label, so teams with no players show "0".
			foreach (TeamOrigin team in Enum.GetValues(typeof(TeamOrigin)))
			{
				this.Find<UILabel>("Team/{0}/Count", team.GetShortName()).text = players.FindAll((Player p) => (p.PlayerOrigin.teamOrigin == team)).Count.ToString();
			}

			// 타자 / 투수 유형 분포도
			foreach (var growthType in PlayerGrowthTypeUtils.BatterGrowthTypes)
			{
				this.Find<UILabel>("GrowthType/Batter/{0}/Count", growthType).text = players.FindAll((Player p) => (p.growthType == growthType)).Count.ToString();
			}
			foreach (var growthType in PlayerGrowthTypeUtils.PitcherGrowthTypes)
			{
				this.Find<UILabel>("GrowthType/Pitcher/{0}/Count", growthType).text = players.FindAll((Player p) => (p.growthType == growthType)).Count.ToString();
			}
		}
	}
}
