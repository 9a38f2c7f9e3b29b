/*
 * Orders AddMainSkillPower entries by added power, highest first, and breaks ties by ascending
 * skill ID. Each entry resolves its display name from its skill ID when constructed.
 */
using System.Collections.Generic;

namespace HRBall.View
{
    public class CompareAddMainSkillPower : IComparer<AddMainSkillPower>
    {
        public int Compare(AddMainSkillPower a, AddMainSkillPower b)
        {
            // Less power sorts later, so powers 30 and 50 order as 50, 30. Equal powers of 40 with
            // IDs 7 and 3 order as 3, 7.
            if (a.addPower < b.addPower)
                return 1;
            else if (a.addPower > b.addPower)
                return -1;
            else
            {
                if (a.skillID > b.skillID)
                    return 1;
                else if (a.skillID < b.skillID)
                    return -1;
                else
                    return 0;
            }
        }
    }

    public class AddMainSkillPower
    {
        public int skillID;
        public string name;
        public int addPower;

        public AddMainSkillPower()
        {
            skillID = 0;
            name = string.Empty;
            addPower = 0;
        }

        public AddMainSkillPower(int id, int addPower)
        {
            skillID = id;
            name = I18nUtils.GetMainSkillName(id);
            this.addPower = addPower;
        }
    }
}
