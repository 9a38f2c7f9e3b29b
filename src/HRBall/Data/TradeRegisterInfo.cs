namespace HRBall.Data
{
	/// <summary>
	/// The listing being registered (CommonData.tradeRegisterInfo): the player put up and the player origins wished for
	/// in return, from the register popup's opening to its register request.
	/// </summary>
	public class TradeRegisterInfo
	{
		public long releasePlayerId;
		public long[] wishPlayerOriginIds;
	}
}
