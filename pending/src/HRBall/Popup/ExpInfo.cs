namespace HRBall.Popup
{
	public class ExpInfo
	{
	}
}
