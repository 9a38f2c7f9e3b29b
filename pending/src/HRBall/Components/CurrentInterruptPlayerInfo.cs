using UnityEngine;

namespace HRBall.Components
{
	public class CurrentInterruptPlayerInfo : MonoBehaviour
	{
	}
}
