/*
 * Lists every in-game cut scene as a named integer. Most play-result scenes also carry attributes
 * that link them to a CutSceneTypes category, a fielder, result codes, tag-up runners, a bunt
 * flag, or a localization key and image. The base-running scenes at the top and bottom carry no
 * attributes, so a reader of these attributes finds nothing on them. Every member has an explicit
 * value, and together they cover 1 through 160 with each number used once. No member is 0, so
 * default(IngameCutScenes) names no scene. Reordering members leaves values unchanged, and a new
 * scene needs 161 or another unused number.
 */
namespace HRBall.DataModel
{
	public enum IngameCutScenes
	{
		/// <summary>
		/// Base scenes are grouped by base prefix but numbered out of order: B1_ForceSafe is 1
		/// while B1_ForceOut is 38. So no scene's value can be found by an offset from a related
		/// scene.
		/// </summary>
		B1_ForceSafe = 1,
		B1_ForceOut = 38,
		B1_Safe = 2,
		B1_BaseTouchSafe = 41,
		B1_BaseTouchOut = 5,
		B1_SafeThrow = 4,
		B1_OutThrow = 40,
		B1_RetouchSafe = 39,
		B1_RetouchOut = 3,
		B1_TagSafe = 33,
		B1_TagOut = 55,
		B2_RetouchSafe = 43,
		B2_RetouchOut = 7,
		B2_TagSafe = 42,
		B2_TagOut = 6,
		B2_SafeThrow = 44,
		B2_OutThrow = 10,
		B2_ForceSafe = 12,
		B2_ForceOut = 46,
		/// <summary>
		/// In this first group the SS prefix has only force and throw variants plus
		/// SS_BaseTouchOut, with no tag or retouch scene.
		/// </summary>
		SS_ForceSafe = 13,
		SS_ForceOut = 47,
		SS_SafeThrow = 45,
		SS_OutThrow = 11,
		/// <summary>
		/// B2_Safe, B3_Safe and C_Safe take 70, 71 and 72, well apart from the other scenes of
		/// their bases.
		/// </summary>
		B2_Safe = 70,
		B2_BaseTouchOut = 8,
		SS_BaseTouchOut = 9,
		B3_TagSafe = 48,
		B3_TagOut = 14,
		B3_SafeThrow = 51,
		B3_OutThrow = 17,
		B3_ForceSafe = 15,
		B3_ForceOut = 49,
		B3_RetouchSafe = 16,
		B3_RetouchOut = 50,
		B3_Safe = 71,
		B3_BaseTouchOut = 18,
		C_SafeThrow = 21,
		C_OutThrow = 54,
		C_TagSafe = 19,
		C_TagOut = 52,
		C_ForceSafe = 53,
		C_ForceOut = 20,
		/// <summary>
		/// C_Safe is the only member of the base group with an attribute: a CutSceneTypes.HomeIn
		/// type and no localization.
		/// </summary>
		[CutSceneAttribute(Type = CutSceneTypes.HomeIn)]
		C_Safe = 72,
		/// <summary>
		/// Attribute order on a member has no effect in C#, so the entries below list
		/// LocalizationAttribute and CutSceneAttribute in either order.
		/// </summary>
		[LocalizationAttribute("result_normal_fourBall", new object[0], Image = "result_fourBall")]
		[CutSceneAttribute(Type = CutSceneTypes.BB)]
		BB = 37,
		/// <summary>
		/// Each infield fielder has Front, Left and Right grounders. Only Front lists
		/// "GDP,GTP,GO,SH", and only Left and Right list "GO,SH,IFH,FC,SHFC". ResultCode holds
		/// several codes in one comma-separated string. Fielder is a plain string spelled like an
		/// IngamePosition member, so a misspelling is not caught at compile time.
		/// </summary>
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH", Fielder = "SS", Type = CutSceneTypes.GO)]
		Grounder_SS_Front = 59,
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "SS", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_SS_Left = 60,
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "SS", Type = CutSceneTypes.GO)]
		Grounder_SS_Right = 61,
		/// <summary>
		/// Member names say 2B, 3B and 1B, while the Fielder strings say B2, B3 and B1.
		/// </summary>
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH", Fielder = "B2", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_2B_Front = 62,
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B2", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_2B_Left = 63,
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B2", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_2B_Right = 64,
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH", Fielder = "B3", Type = CutSceneTypes.GO)]
		Grounder_3B_Front = 56,
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B3", Type = CutSceneTypes.GO)]
		Grounder_3B_Left = 57,
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B3", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_3B_Right = 58,
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH", Fielder = "B1", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_1B_Front = 73,
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B1", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_1B_Left = 74,
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		[CutSceneAttribute(ResultCode = "GO,SH,IFH,FC,SHFC", Fielder = "B1", Type = CutSceneTypes.GO)]
		Grounder_1B_Right = 75,
		/// <summary>
		/// The pitcher and catcher each have a single grounder whose ResultCode joins both infield
		/// lists, from GDP through SHFC.
		/// </summary>
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC", Fielder = "P", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_P = 76,
		[CutSceneAttribute(ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC", Fielder = "C", Type = CutSceneTypes.GO)]
		[LocalizationAttribute("result_normal_groundBall", new object[0], Image = "result_groundBall")]
		Grounder_C = 77,
		/// <summary>
		/// Both grounder errors share type GE and the miss key and image, and, unlike the fielder
		/// grounders, carry no Fielder or ResultCode.
		/// </summary>
		[LocalizationAttribute("cutscene_all_miss", new object[0], Image = "result_miss")]
		[CutSceneAttribute(Type = CutSceneTypes.GE)]
		Grounder_Error1 = 30,
		[LocalizationAttribute("cutscene_all_miss", new object[0], Image = "result_miss")]
		[CutSceneAttribute(Type = CutSceneTypes.GE)]
		Grounder_Error2 = 35,
		/// <summary>
		/// Liner_1 and Liner_2 have identical attributes (LO, same key and image) and differ only
		/// in value, 22 and 23.
		/// </summary>
		[CutSceneAttribute(Type = CutSceneTypes.LO)]
		[LocalizationAttribute("cutscene_inside_lineDrive", new object[0], Image = "result_lineDrive")]
		Liner_1 = 22,
		[CutSceneAttribute(Type = CutSceneTypes.LO)]
		[LocalizationAttribute("cutscene_inside_lineDrive", new object[0], Image = "result_lineDrive")]
		Liner_2 = 23,
		[CutSceneAttribute(Type = CutSceneTypes.LE)]
		[LocalizationAttribute("cutscene_all_miss", new object[0], Image = "result_miss")]
		Liner_Error = 34,
		/// <summary>
		/// Fielder may hold several names separated by commas: PopFly_Left lists B3 and SS, and
		/// PopFly_Right lists B1 and B2.
		/// </summary>
		[LocalizationAttribute("cutscene_inside_fly", new object[0], Image = "result_insideFly")]
		[CutSceneAttribute(Fielder = "B3,SS", Type = CutSceneTypes.PFO)]
		PopFly_Left = 78,
		[LocalizationAttribute("cutscene_inside_fly", new object[0], Image = "result_insideFly")]
		[CutSceneAttribute(Fielder = "B1,B2", Type = CutSceneTypes.PFO)]
		PopFly_Right = 79,
		/// <summary>
		/// The two PFE scenes divide on the catcher: this one names C as Fielder, and PopFly_Error
		/// names C as ExceptFielder.
		/// </summary>
		[CutSceneAttribute(Fielder = "C", Type = CutSceneTypes.PFE)]
		[LocalizationAttribute("cutscene_all_miss", new object[0], Image = "result_miss")]
		PopFly_C_Error = 36,
		[LocalizationAttribute("cutscene_all_miss", new object[0], Image = "result_miss")]
		[CutSceneAttribute(ExceptFielder = "C", Type = CutSceneTypes.PFE)]
		PopFly_Error = 31,
		/// <summary>
		/// Infield foul flies exist only for C, B1 and B3, all of type IFFO.
		/// </summary>
		[CutSceneAttribute(Fielder = "C", Type = CutSceneTypes.IFFO)]
		[LocalizationAttribute("cutscene_all_foulFly", new object[0], Image = "result_insideFoulFly")]
		FoulFly_C = 29,
		[LocalizationAttribute("cutscene_all_foulFly", new object[0], Image = "result_insideFly")]
		[CutSceneAttribute(Fielder = "B1", Type = CutSceneTypes.IFFO)]
		FoulFly_1B = 28,
		[LocalizationAttribute("cutscene_all_foulFly", new object[0], Image = "result_insideFoulFly")]
		[CutSceneAttribute(Fielder = "B3", Type = CutSceneTypes.IFFO)]
		FoulFly_3B = 27,
		/// <summary>
		/// Bunt scenes set Bunt = true and reuse the PFO, IFFO and GO types of the non-bunt scenes,
		/// so only the flag separates them. Their LocalizationAttribute has no Image, and only the
		/// catcher has a bunt foul fly.
		/// </summary>
		[CutSceneAttribute(Type = CutSceneTypes.PFO, Fielder = "C", Bunt = true)]
		[LocalizationAttribute("cutscene_inside_fly", new object[0])]
		Bunt_PopFly_C = 97,
		[LocalizationAttribute("cutscene_all_foulFly", new object[0])]
		[CutSceneAttribute(Type = CutSceneTypes.IFFO, Fielder = "C", Bunt = true)]
		Bunt_FoulFly_C = 98,
		/// <summary>
		/// Bunt grounders take the full GDP-through-SHFC list, like Grounder_P and Grounder_C,
		/// whatever the fielder.
		/// </summary>
		[LocalizationAttribute("result_normal_groundBall", new object[0])]
		[CutSceneAttribute(Type = CutSceneTypes.GO, Fielder = "C", Bunt = true, ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC")]
		Bunt_Grounder_C = 99,
		[CutSceneAttribute(Type = CutSceneTypes.PFO, Fielder = "P", Bunt = true)]
		[LocalizationAttribute("cutscene_inside_fly", new object[0])]
		Bunt_PopFly_P = 100,
		[LocalizationAttribute("result_normal_groundBall", new object[0])]
		[CutSceneAttribute(Type = CutSceneTypes.GO, Fielder = "P", Bunt = true, ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC")]
		Bunt_Grounder_P = 101,
		[CutSceneAttribute(Type = CutSceneTypes.PFO, Fielder = "B1", Bunt = true)]
		[LocalizationAttribute("cutscene_inside_fly", new object[0])]
		Bunt_PopFly_1B = 102,
		[CutSceneAttribute(Type = CutSceneTypes.GO, Fielder = "B1", Bunt = true, ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC")]
		[LocalizationAttribute("result_normal_groundBall", new object[0])]
		Bunt_Grounder_1B = 103,
		[LocalizationAttribute("cutscene_inside_fly", new object[0])]
		[CutSceneAttribute(Type = CutSceneTypes.PFO, Fielder = "B3", Bunt = true)]
		Bunt_PopFly_3B = 104,
		[LocalizationAttribute("result_normal_groundBall", new object[0])]
		[CutSceneAttribute(Type = CutSceneTypes.GO, Fielder = "B3", Bunt = true, ResultCode = "GDP,GTP,GO,SH,IFH,FC,SHFC")]
		Bunt_Grounder_3B = 105,
		/// <summary>
		/// Each outfielder (CF, LF, RF) has XBH, Fly, H1 and error scenes. XBH Left and Right use
		/// 107–112 and Fly Deep, Left and Right use 113–121, while the XBH Deep scenes sit at 24,
		/// 84 and 65.
		/// </summary>
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_CF_Deep = 24,
		/// <summary>
		/// TagUp holds a Runners value: Deep flies use B_123, Shallow uses NONE and High uses B_23.
		/// Left and Right differ by fielder: Fly_LF_Right is B_23, but Fly_CF_Right and
		/// Fly_RF_Right are B_123.
		/// </summary>
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AO, TagUp = Runners.B_123)]
		Fly_CF_Deep = 113,
		/// <summary>
		/// Each outfielder has two HE scenes, split by ResultCode: the XBH_*_Error scene lists
		/// "H2,H3,IPHR" and the H1_*_Error scene lists "H1".
		/// </summary>
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.HE, ResultCode = "H2,H3,IPHR")]
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		XBH_CF_Error = 125,
		/// <summary>
		/// H1 scenes carry no ResultCode. The grounder and plain H1 scenes of a fielder have
		/// identical attributes and differ only in value, for example H1_CF_Grounder at 66 and
		/// H1_CF at 122.
		/// </summary>
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.H1)]
		H1_CF_Grounder = 66,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.H1)]
		H1_CF = 122,
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.HE, ResultCode = "H1")]
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		H1_CF_Error = 88,
		/// <summary>
		/// Each outfielder has one AE scene, which carries only a Fielder and a type.
		/// </summary>
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AE)]
		Fly_CF_Error = 32,
		/// <summary>
		/// ExcludePerfectHit is set only on the Shallow and High fly scenes of the three
		/// outfielders, six members in all.
		/// </summary>
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AO, TagUp = Runners.NONE, ExcludePerfectHit = true)]
		Fly_CF_Shallow = 67,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AO, TagUp = Runners.B_23, ExcludePerfectHit = true)]
		Fly_CF_High = 26,
		/// <summary>
		/// XBH ResultCode varies by fielder and direction: CF Left, LF Deep and LF Left list only
		/// H2, and every other XBH scene lists H2, H3 and IPHR.
		/// </summary>
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.XBH, ResultCode = "H2")]
		XBH_CF_Left = 109,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AO, TagUp = Runners.B_23)]
		Fly_CF_Left = 114,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_CF_Right = 110,
		[CutSceneAttribute(Fielder = "CF", Type = CutSceneTypes.AO, TagUp = Runners.B_123)]
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		Fly_CF_Right = 115,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.XBH, ResultCode = "H2")]
		XBH_LF_Deep = 84,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AO, TagUp = Runners.B_123)]
		Fly_LF_Deep = 116,
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.HE, ResultCode = "H2,H3,IPHR")]
		XBH_LF_Error = 126,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.H1)]
		H1_LF_Grounder = 123,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.H1)]
		H1_LF = 85,
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.HE, ResultCode = "H1")]
		H1_LF_Error = 89,
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AE)]
		Fly_LF_Error = 82,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AO, TagUp = Runners.NONE, ExcludePerfectHit = true)]
		Fly_LF_Shallow = 68,
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AO, TagUp = Runners.B_23, ExcludePerfectHit = true)]
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		Fly_LF_High = 25,
		/// <summary>
		/// Outfield foul flies exist only for LF and RF, as type OFFO; CF has none.
		/// </summary>
		[LocalizationAttribute("cutscene_all_foulFly", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.OFFO)]
		FoulFly_LF = 80,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.XBH, ResultCode = "H2")]
		XBH_LF_Left = 107,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AO, TagUp = Runners.B_23)]
		Fly_LF_Left = 117,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_LF_Right = 108,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "LF", Type = CutSceneTypes.AO, TagUp = Runners.B_23)]
		Fly_LF_Right = 118,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_RF_Deep = 65,
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AO, TagUp = Runners.B_123)]
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		Fly_RF_Deep = 119,
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.HE, ResultCode = "H2,H3,IPHR")]
		XBH_RF_Error = 127,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.H1)]
		H1_RF_Grounder = 124,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.H1)]
		H1_RF = 86,
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.HE, ResultCode = "H1")]
		H1_RF_Error = 90,
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AE)]
		[LocalizationAttribute("cutscene_all_miss", new object[0])]
		Fly_RF_Error = 83,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AO, TagUp = Runners.NONE, ExcludePerfectHit = true)]
		Fly_RF_Shallow = 87,
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AO, TagUp = Runners.B_23, ExcludePerfectHit = true)]
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		Fly_RF_High = 69,
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.OFFO)]
		[LocalizationAttribute("cutscene_all_foulFly", new object[0])]
		FoulFly_RF = 81,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_RF_Left = 111,
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AO, TagUp = Runners.B_23)]
		Fly_RF_Left = 120,
		[LocalizationAttribute("cutscene_outside_hit", new object[0])]
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.XBH, ResultCode = "H2,H3,IPHR")]
		XBH_RF_Right = 112,
		[CutSceneAttribute(Fielder = "RF", Type = CutSceneTypes.AO, TagUp = Runners.B_123)]
		[LocalizationAttribute("cutscene_outside_fly", new object[0])]
		Fly_RF_Right = 121,
		/// <summary>
		/// Six HR scenes cover L and R with Center, Up and Bottom. All share one key and image,
		/// carry no Fielder, and run consecutively from 91 to 96.
		/// </summary>
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_L_Center = 91,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_L_Up = 92,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_L_Bottom = 93,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_R_Center = 94,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_R_Up = 95,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HR)]
		HR_R_Bottom = 96,
		/// <summary>
		/// HR_After_0 is 106 but HR_After_1 to HR_After_3 are 128–130, so an HRAfter scene cannot
		/// be reached by adding its index to HR_After_0. For example, 106 + 1 = 107 is XBH_LF_Left.
		/// </summary>
		[CutSceneAttribute(Type = CutSceneTypes.HRAfter)]
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		HR_After_0 = 106,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HRAfter)]
		HR_After_1 = 128,
		[CutSceneAttribute(Type = CutSceneTypes.HRAfter)]
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		HR_After_2 = 129,
		[LocalizationAttribute("result_normal_homerun", new object[0], Image = "result_homerun")]
		[CutSceneAttribute(Type = CutSceneTypes.HRAfter)]
		HR_After_3 = 130,
		/// <summary>
		/// Base-running scenes that IngameCutScenesUtils chooses by base, tag-up, throw and out; like
		/// the ones above B1_ForceSafe they carry no attributes.
		/// </summary>
		B1_IFHit = 131,
		/// <summary>
		/// From B1_IFHit on, values run from 131 to 160 without gaps, in alphabetical order of
		/// name.
		/// </summary>
		B1_InPlay = 132,
		B1_Out = 133,
		B1_TagUp = 134,
		B1_TagUpOut = 135,
		B1_Touch = 136,
		B2_ForceOutS = 137,
		B2_InPlay = 138,
		B2_InPlayOut = 139,
		B2_Out = 140,
		B2_OutS = 141,
		B2_TagUp = 142,
		B2_TagUpOut = 143,
		B2_Throw = 144,
		B2_ThrowOut = 145,
		B3_InPlay = 146,
		B3_InPlayOut = 147,
		B3_Out = 148,
		B3_TagUp = 149,
		B3_TagUpOut = 150,
		B3_Throw = 151,
		B3_ThrowOut = 152,
		C_InPlay = 153,
		C_InPlayOut = 154,
		C_Out = 155,
		HOME_TagUp = 156,
		HOME_TagUpOut = 157,
		HOME_Touch = 158,
		SS_InPlay = 159,
		/// <summary>
		/// At 160, SS_InPlayOut is the highest value in the enum.
		/// </summary>
		SS_InPlayOut = 160
	}
}
