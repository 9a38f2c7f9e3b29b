/*
 * Carries a sub-skill book data item together with an inventory tab choice.
 */
using Valvador;
using Valvador.Http;
using HRBall.DataModel;
using HRBall.Components;

namespace HRBall.View
{
    public class InventoryViewParam
    {
        public SubSkillBookData data;
        public InventoryView.InventoryTabs Tabs;
    }
}
