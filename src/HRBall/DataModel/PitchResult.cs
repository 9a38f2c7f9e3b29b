/*
 * Enumerates per-pitch outcomes, from balls and strikes to fouls, balls in play, home runs and
 * bunts. Each member's PitchResult attribute records whether the batter swung, whether the pitch
 * was a foul, home run or bunt, the batted ball type and the fielder, and PitchResultUtils reads
 * these flags. Generic members such as INPLAY and G_FOUL are refined into the fielder-specific
 * ones by ToPitchResult.
 */
namespace HRBall.DataModel
{
    public enum PitchResult
    {
        /// <summary>
        /// These three override the attribute's swinging default; all members from SWINGING_S to
        /// R_HR keep it.
        /// </summary>
        [PitchResult(Swing = false)]
        B,//볼

        [PitchResult(Swing = false)]
        HBP,//몸맞는볼

        [PitchResult(Swing = false)]
        LOOKING_S,//스트라이크(보낸)

        /// <summary>
        /// An empty attribute leaves BattedBall and Fielder at their defaults, so only the swing
        /// flag distinguishes this result.
        /// </summary>
        [PitchResult()]
        SWINGING_S,//스트라이크(친)

        [PitchResult(Bunt = true)]
        BUNT_MISS,//헛번트

        /// <summary>
        /// The generic fouls all name B3 as fielder; ToPitchResult replaces them with side-specific
        /// members chosen by the real fielder.
        /// </summary>
        [PitchResult(Foul = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B3)]
        G_FOUL,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Fly, Fielder = IngamePosition.B3)]
        F_FOUL,

        [PitchResult(Foul = true, Bunt = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B3)]
        BUNT_FOUL,

        /// <summary>
        /// INPLAY and BUNT_INPLAY carry no batted ball data; ToPitchResult maps them to the
        /// specific members below by result code and fielder.
        /// </summary>
        [PitchResult()]
        INPLAY,

        [PitchResult(Bunt = true)]
        BUNT_INPLAY,


        [PitchResult(Foul = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B3)]
        L_G_FOUL,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Fly, Fielder = IngamePosition.LF)]
        L_F_FOUL,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B1)]
        R_G_FOUL,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Fly, Fielder = IngamePosition.RF)]
        R_F_FOUL,

        /// <summary>
        /// Foul fly outs: the catcher and the first and third basemen take pop flies, and the
        /// corner outfielders take flies.
        /// </summary>
        [PitchResult(Foul = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.C)]
        C_FFO,

        [PitchResult(Foul = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B3)]
        B3_FFO,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Fly, Fielder = IngamePosition.LF)]
        LF_FFO,

        [PitchResult(Foul = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B1)]
        B1_FFO,

        [PitchResult(Foul = true, BattedBall = BattedBallType.Fly, Fielder = IngamePosition.RF)]
        RF_FFO,

        [PitchResult(BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B3)]
        B3_G,

        [PitchResult(BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.SS)]
        SS_G,

        [PitchResult(BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B2)]
        B2_G,

        [PitchResult(BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B1)]
        B1_G,

        [PitchResult(BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.P)]
        P_G,

        [PitchResult(BattedBall = BattedBallType.Liner, Fielder = IngamePosition.B3)]
        B3_L,

        [PitchResult(BattedBall = BattedBallType.Liner, Fielder = IngamePosition.SS)]
        SS_L,

        [PitchResult(BattedBall = BattedBallType.Liner, Fielder = IngamePosition.B2)]
        B2_L,

        [PitchResult(BattedBall = BattedBallType.Liner, Fielder = IngamePosition.B1)]
        B1_L,

        /// <summary>
        /// L_, C_ and R_ name the side of the field; the pop flies go to B3, B2 and B1 and the
        /// flies to LF, CF and RF.
        /// </summary>
        [PitchResult(BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B3)]
        L_PF,

        [PitchResult(BattedBall = BattedBallType.Fly, Fielder = IngamePosition.LF)]
        L_F,

        [PitchResult(BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B2)]
        C_PF,

        [PitchResult(BattedBall = BattedBallType.Fly, Fielder = IngamePosition.CF)]
        C_F,

        [PitchResult(BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B1)]
        R_PF,

        [PitchResult(BattedBall = BattedBallType.Fly, Fielder = IngamePosition.RF)]
        R_F,



        /// <summary>
        /// Only these three set HR, with OutfieldHit as the batted ball type.
        /// </summary>
        [PitchResult(HR = true, BattedBall = BattedBallType.OutfieldHit, Fielder = IngamePosition.LF)]
        L_HR,

        [PitchResult(HR = true, BattedBall = BattedBallType.OutfieldHit, Fielder = IngamePosition.CF)]
        C_HR,

        [PitchResult(HR = true, BattedBall = BattedBallType.OutfieldHit, Fielder = IngamePosition.RF)]
        R_HR,



        /// <summary>
        /// The bunt variants clear Swing, unlike BUNT_MISS, BUNT_FOUL and BUNT_INPLAY, which keep
        /// the default, so IsSwing differs between a generic bunt result and its refined form.
        /// </summary>
        [PitchResult(Swing = false, Foul = true, Bunt = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B3)]
        B3_BUNT_FOUL,

        [PitchResult(Swing = false, Foul = true, Bunt = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.B1)]
        B1_BUNT_FOUL,

        [PitchResult(Swing = false, Foul = true, Bunt = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.C)]
        C_BUNT_FFO,

        /// <summary>
        /// Bunt pop-ups set no Foul flag, so IsBuntFoul is false for them.
        /// </summary>
        [PitchResult(Swing = false,Bunt = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B3)]
        B3_BUNT_PFO,

        [PitchResult(Swing = false,Bunt = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.P)]
        P_BUNT_PFO,

        [PitchResult(Swing = false,Bunt = true, BattedBall = BattedBallType.PopFly, Fielder = IngamePosition.B1)]
        B1_BUNT_PFO,

        [PitchResult(Swing = false,Bunt = true, BattedBall = BattedBallType.Grounder, Fielder = IngamePosition.P)]
        BUNT_G
    }
}
