namespace HRBall.DataModel
{
	/// <summary>
	/// Facility part types, each with display text PartsA to PartsE.
	/// </summary>
	public enum TeamFacilityPartsType
	{
		[Text("PartsA")]
		A,
		[Text("PartsB")]
		B,
		[Text("PartsC")]
		C,
		[Text("PartsD")]
		D,
		[Text("PartsE")]
		E
	}
}
