namespace HRBall.DataModel
{
	/// <summary>
	/// Tag labels, with NONE as value 0.
	/// </summary>
	public enum TagType
	{
		NONE, FEVER, EVENT, SALE, HOT, NEW, RARE
	}
}
