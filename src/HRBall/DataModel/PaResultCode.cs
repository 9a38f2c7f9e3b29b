
/*
 * Enumerates the plate appearance outcomes. Each one is tagged with a PaResultCode attribute that
 * PaResultCodeUtils reads to classify it (at-bat, hit bases, outs, walk, strikeout, error, foul,
 * batted ball type), and most also carry a Localization key and result image for display.
 * Classification lives only in these attributes, so a new member's flags decide how every stat
 * helper counts it.
 */
namespace HRBall.DataModel
{
    public enum PaResultCode
    {
        /// <summary>
        /// NONE marks a record with no plate appearance result, such as a steal; PaResult then
        /// reads its separate non-PA code.
        /// </summary>
        [PaResultCode(AB = false)]
        NONE,

        /// <summary>
        /// Out = 1 makes strikeouts count as outs; U3K shares these flags but has no Localization
        /// attribute.
        /// </summary>
        [PaResultCode(SO = true, Out = 1)]
        [Localization("result_normal_strikeout", Image = "result_strikeout")]
        SO,

        /// <summary>
        /// Walks, intentional walks and hit-by-pitch set Walk and clear AB, so they count neither
        /// as at-bats nor as outs.
        /// </summary>
        [PaResultCode(Walk = true, AB = false)]
        [Localization("result_normal_fourBall", Image = "result_fourBall")]
        BB,

        [PaResultCode(Walk = true, AB = false)]
        [Localization("common_batter_record_walks02")]
        IBB,

        [PaResultCode(Walk = true, AB = false)]
        [Localization("result_normal_pitchHit", Image = "result_pitchHit")]
        HBP,

        /// <summary>
        /// Hit gives the bases reached, from 1 for IFH and H1 up to 4 for HR and IPHR, so the hit
        /// helpers treat both home-run codes alike.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Grounder, Hit = 1)]
        [Localization("result_normal_insideHit", Image = "result_insideHit")]
        IFH,

        [PaResultCode(BattedBall = BattedBallType.OutfieldHit, Hit = 1)]
        [Localization("result_normal_ousideHit", Image = "result_ousideHit")]
        H1,

        [PaResultCode(BattedBall = BattedBallType.OutfieldHit, Hit = 2)]
        [Localization("result_normal_twoBaseHit", Image = "result_twoBaseHit")]
        H2,

        [PaResultCode(BattedBall = BattedBallType.OutfieldHit, Hit = 3)]
        [Localization("result_normal_threeBaseHit", Image = "result_threeBaseHit")]
        H3,
        
        [PaResultCode(BattedBall = BattedBallType.OutfieldHit, Hit = 4)]
        [Localization("result_normal_homerun", Image = "result_homerun")]
        HR,

        [PaResultCode(BattedBall = BattedBallType.OutfieldHit, Hit = 4)]
        [Localization("result_normal_insideParkhr", Image = "result_insideParkhr")]
        IPHR,

        /// <summary>
        /// Single outs on batted balls; the batted ball type decides whether IsAO counts them as
        /// air outs.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Fly, Out = 1)]
        [Localization("result_normal_outsideFly", Image = "result_outsideFly")]
        AO,

        [PaResultCode(BattedBall = BattedBallType.PopFly, Out = 1)]
        [Localization("result_normal_insideFly", Image = "result_insideFly")]
        PFO,

        [PaResultCode(BattedBall = BattedBallType.Liner, Out = 1)]
        [Localization("result_normal_lineDrive", Image = "result_lineDrive")]
        LO,

        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 1)]
        [Localization("result_normal_groundBall", Image = "result_groundBall")]
        GO,

        [PaResultCode(BattedBall = BattedBallType.PopFly, Out = 1, Foul = true)]
        [Localization("result_normal_insideFoulFly", Image = "result_insideFoulFly")]
        IFFO,

        [PaResultCode(BattedBall = BattedBallType.Fly, Out = 1, Foul = true)]
        [Localization("result_normal_outsideFoulFly", Image = "result_outsideFoulFly")]
        OFFO,

        /// <summary>
        /// Error codes set no Out, so they count as positive to the offense; SHE also clears AB, as
        /// a sacrifice does.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Fly, Error = true)]
        [Localization("result_miss_miss", Image = "result_miss")]
        AE,

        [PaResultCode(BattedBall = BattedBallType.PopFly, Error = true)]
        [Localization("result_miss_miss", Image = "result_miss")]
        PFE,

        [PaResultCode(BattedBall = BattedBallType.Liner, Error = true)]
        [Localization("result_miss_miss", Image = "result_miss")]
        LE,
        
        [PaResultCode(BattedBall = BattedBallType.Grounder, Error = true)]
        [Localization("result_miss_miss", Image = "result_miss")]
        GE,

        [PaResultCode(BattedBall = BattedBallType.Grounder, Error = true, AB = false)]
        [Localization("result_miss_miss", Image = "result_miss")]
        SHE,

        /// <summary>
        /// Out values of 2 and 3 make IsDP true for both double and triple plays.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 2)]
        [Localization("result_normal_doublePlay", Image = "result_doublePlay")]
        GDP,

        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 3)]
        [Localization("result_normal_triplePlay", Image = "result_triplePlay")]
        GTP,

        [PaResultCode(BattedBall = BattedBallType.Liner, Out = 2)]
        [Localization("result_normal_lineDrive", Image = "result_lineDrive")]
        LDP,

        [PaResultCode(BattedBall = BattedBallType.Liner, Out = 3)]
        [Localization("result_normal_lineDrive", Image = "result_lineDrive")]
        LTP,

        /// <summary>
        /// Sacrifices clear AB but keep Out = 1; IsPositiveToOffense names SH and SF explicitly so
        /// they still count as positive.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 1, AB = false)]
        [Localization("result_normal_sacrificeBunt", Image = "result_sacrificeBunt")]
        SH,
        
        [PaResultCode(BattedBall = BattedBallType.Fly, Out = 1, AB = false)]
        [Localization("result_normal_sacrificeFly", Image = "result_sacrificeFly")]
        SF,

        [PaResultCode(SO = true, Out = 1)]
        U3K,

        /// <summary>
        /// Out = 0 makes fielder's choices count as positive to the offense and not as outs; SHFC
        /// also clears AB.
        /// </summary>
        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 0)]
        [Localization("result_normal_fieldersChoice", Image = "result_fieldersChoice")]
        FC,

        [PaResultCode(BattedBall = BattedBallType.Grounder, Out = 0, AB = false)]
        [Localization("result_normal_fieldersChoice", Image = "result_fieldersChoice")]
        SHFC,

        /// <summary>
        /// A result the game itself records (not a play): no at-bat and no counting stats.
        /// </summary>
        [PaResultCode(AB = false)]
        SYSTEM
    }
}
