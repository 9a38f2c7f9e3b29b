using UnityEngine;

namespace HRBall.Components
{
	public class CurrentInterruptSubSkillControl : MonoBehaviour
	{
	}
}
