using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// The skill album, opened from the lobby and the menu.
    /// </summary>
    public class SkillAlbumPopup : NGUIPopup
    {
        public static PopupState Open()
        {
            return UIManager.Instance.Popup<SkillAlbumPopup>().ShowPopup();
        }
    }
}
