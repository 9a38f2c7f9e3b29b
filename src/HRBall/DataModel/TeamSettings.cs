/*
 * Declares the training facility kinds and the numbered facility slots. Each facility kind other
 * than NONE is tied through attributes to a same-named PlayerAbilityType, a text key and a code
 * key. Slot values group batter, pitcher and veteran slots by their thousands digit.
 */
namespace HRBall.DataModel
{
    /// <summary>
    /// 育成施設の種類
    /// </summary>
    public enum TeamFacilityType
    {
        /// <summary>
        /// NONE is the only member without a PlayerAbilityType attribute, and both its text and
        /// code keys are "none".
        /// </summary>
        [Text("none")]
        [Code("none")]
        NONE = 0,
        /// <summary>
        /// Members 1 to 5 carry batter code keys and members 6 to 10 carry pitcher code keys. The
        /// order of the three attributes varies from member to member.
        /// </summary>
        [PlayerAbilityType(PlayerAbilityType.CONTACT)]
        [Text("facilities_icon_accuracy")]
        [Code("teamFacility_batter_hit")]
        CONTACT = 1,
        [Code("teamFacility_batter_battingEye")]
        [PlayerAbilityType(PlayerAbilityType.EYE)]
        [Text("facilities_icon_eye")]
        EYE = 2,
        [PlayerAbilityType(PlayerAbilityType.POWER)]
        [Text("facilities_icon_power")]
        [Code("teamFacility_batter_power")]
        POWER = 3,
        [PlayerAbilityType(PlayerAbilityType.RUNNING)]
        [Code("teamFacility_batter_running")]
        [Text("facilities_icon_running")]
        RUNNING = 4,
        [PlayerAbilityType(PlayerAbilityType.FIELDING)]
        [Code("teamFacility_batter_fielding")]
        [Text("facilities_icon_defence")]
        FIELDING = 5,
        [Text("facilities_icon_velocity")]
        [PlayerAbilityType(PlayerAbilityType.MOVEMENT)]
        [Code("teamFacility_pitcher_movement")]
        MOVEMENT = 6,
        [PlayerAbilityType(PlayerAbilityType.OFFSPEED)]
        [Code("teamFacility_pitcher_offSpeed")]
        [Text("facilities_icon_change")]
        OFFSPEED = 7,
        [PlayerAbilityType(PlayerAbilityType.CONTROL)]
        [Text("facilities_icon_ballcontrol")]
        [Code("teamFacility_pitcher_command")]
        CONTROL = 8,
        [Text("facilities_icon_stamina")]
        [PlayerAbilityType(PlayerAbilityType.STAMINA)]
        [Code("teamFacility_pitcher_stamina")]
        STAMINA = 9,
        [PlayerAbilityType(PlayerAbilityType.MENTAL)]
        [Code("teamFacility_pitcher_mental")]
        [Text("facilities_icon_mental")]
        MENTAL = 10,
    }


    /// <summary>
    /// Each slot value is group times 1000 plus a 1-based index: batters start at 1001, pitchers at
    /// 2001 and veterans at 5001. For example, PITCHER3 = 2003 gives group 2 and index 3.
    /// </summary>
    public enum TeamFacilitySlot
    {
        /// <summary>
        /// コンタクト(打者)
        /// </summary>
        BATTER1 = 1001,
        /// <summary>
        /// 選球眼(打者)
        /// </summary>
        BATTER2 = 1002,
        /// <summary>
        /// パワー(打者)
        /// </summary>
        BATTER3 = 1003,
        /// <summary>
        /// 走力(打者)
        /// </summary>
        BATTER4 = 1004,
        /// <summary>
        /// 守備(打者)
        /// </summary>
        BATTER5 = 1005,
        /// <summary>
        /// BATTER6 to BATTER10 have no summary and continue the batter run up to 1010.
        /// </summary>
        BATTER6 = 1006,
        BATTER7 = 1007,
        BATTER8 = 1008,
        BATTER9 = 1009,
        BATTER10 = 1010,

        /// <summary>
        /// 球速(投手)
        /// </summary>
        PITCHER1 = 2001,
        /// <summary>
        /// 変化球(投手)
        /// </summary>
        PITCHER2 = 2002,
        /// <summary>
        /// 制球(投手)
        /// </summary>
        PITCHER3 = 2003,
        /// <summary>
        /// スタミナ(投手)
        /// </summary>
        PITCHER4 = 2004,
        /// <summary>
        /// メンタル(投手)
        /// </summary>
        PITCHER5 = 2005,
        /// <summary>
        /// PITCHER6 to PITCHER10 have no summary and continue the pitcher run up to 2010.
        /// </summary>
        PITCHER6 = 2006,
        PITCHER7 = 2007,
        PITCHER8 = 2008,
        PITCHER9 = 2009,
        PITCHER10 = 2010,

        /// <summary>
        /// ベテラン枠1
        /// </summary>
        VETERAN1 = 5001,

        /// <summary>
        /// ベテラン枠2
        /// </summary>
        VETERAN2 = 5002,

        /// <summary>
        /// ベテラン枠3
        /// </summary>
        VETERAN3 = 5003,

        /// <summary>
        /// ベテラン枠4
        /// </summary>
        VETERAN4 = 5004,

        /// <summary>
        /// ベテラン枠5
        /// </summary>
        VETERAN5 = 5005,
    }
}
