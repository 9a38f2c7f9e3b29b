/*
 * Project-wide enums for in-game mode, sound channel and spray type.
 */
using UnityEngine;
using Valvador;
using HRBall.DataModel;

public enum IngameType
{
	League,
	Scenario,
	Tutorial,
	Minigame,
}

public enum SoundType
{
    BGM,
    SE,
    CASTER	// リアライブ用の実況音声
};

public enum SprayHRType
{
	LH,
	CH,
	RH,
}
