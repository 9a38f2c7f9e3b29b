using HRBall.DataModel;
using Valvador.NGUI;
using Valvador.UI;

namespace HRBall.Popup
{
    /// <summary>
    /// Equips a sub-skill into one slot of a player; opened for an empty slot or to overwrite one.
    /// </summary>
    public class SubSkillEquipPopup : NGUIPopup
    {
        private Player player;
        private int slot;

        public static PopupState Open(Player player, int slot)
        {
            SubSkillEquipPopup popup = UIManager.Instance.Popup<SubSkillEquipPopup>();
            popup.player = player;
            popup.slot = slot;
            return popup.ShowPopup();
        }
    }
}
