/*
 * Flips a card object from its back to its slot face, and reports the finished animation, with its
 * own GameObject, to the popup that Init stored.
 */
using UnityEngine;

public class AttendanceSpecialCardAnimation : MonoBehaviour
{
	private HRBall.Popup.AttendanceSpecialPopup attendanceSpecialPopup;

	public AttendanceSpecialCardAnimation() : base()
	{
	}
		
	public void Init(HRBall.Popup.AttendanceSpecialPopup popup)
	{
		attendanceSpecialPopup = popup;
	}

	public void CardChange()
	{
		this.transform.Find("Slot").gameObject.SetActive(true);
		this.transform.Find("Back").gameObject.SetActive(false);
	}
	
	public void FinishAnimation()
	{
		attendanceSpecialPopup.EndCardOpenAnimation(gameObject);
	}
}
