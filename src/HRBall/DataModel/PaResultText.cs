
/*
 * Maps each PA result code to a Localization key that names its display text. Members take
 * implicit values from 0 (GO_P) upward in declaration order. Inserting or reordering a member
 * therefore changes the integer of every member after it. Keys are not unique, so distinct results
 * can show identical text, and changing a shared key on one member leaves the others that use it
 * untouched.
 */
namespace HRBall.DataModel
{
    public enum PaResultText
    {
        /// <summary>
        /// GO_P through GO_SS use out01 to out06 in declaration order.
        /// </summary>
        [Localization("common_batter_record_out01")]
        GO_P,

        [Localization("common_batter_record_out02")]
        GO_C,

        [Localization("common_batter_record_out03")]
        GO_B1,

        [Localization("common_batter_record_out04")]
        GO_B2,

        [Localization("common_batter_record_out05")]
        GO_B3,

        [Localization("common_batter_record_out06")]
        GO_SS,

        /// <summary>
        /// LO_P through LO_SS take out07 to out11, and the LDP and LTP groups below reuse these
        /// five keys.
        /// </summary>
        [Localization("common_batter_record_out07")]
        LO_P,

        [Localization("common_batter_record_out08")]
        LO_B1,

        [Localization("common_batter_record_out09")]
        LO_B2,

        [Localization("common_batter_record_out10")]
        LO_B3,

        [Localization("common_batter_record_out11")]
        LO_SS,
        
        /// <summary>
        /// LDP_P reuses LO_P's key out07. LDP_C borrows out13, the key PFO_C also uses, because the
        /// LO group has no C member.
        /// </summary>
        [Localization("common_batter_record_out07")]
        LDP_P,

        [Localization("common_batter_record_out13")]
        LDP_C,

        [Localization("common_batter_record_out08")]
        LDP_B1,

        [Localization("common_batter_record_out09")]
        LDP_B2,

        [Localization("common_batter_record_out10")]
        LDP_B3,

        [Localization("common_batter_record_out11")]
        LDP_SS,

        /// <summary>
        /// LTP members repeat the LO keys out07 to out11 one for one.
        /// </summary>
        [Localization("common_batter_record_out07")]
        LTP_P,

        [Localization("common_batter_record_out08")]
        LTP_B1,

        [Localization("common_batter_record_out09")]
        LTP_B2,

        [Localization("common_batter_record_out10")]
        LTP_B3,

        [Localization("common_batter_record_out11")]
        LTP_SS,

        /// <summary>
        /// PFO_P through PFO_SS have keys out12 to out17, but out13 is shared with LDP_C.
        /// </summary>
        [Localization("common_batter_record_out12")]
        PFO_P,

        [Localization("common_batter_record_out13")]
        PFO_C,

        [Localization("common_batter_record_out14")]
        PFO_B1,

        [Localization("common_batter_record_out15")]
        PFO_B2,

        [Localization("common_batter_record_out16")]
        PFO_B3,

        [Localization("common_batter_record_out17")]
        PFO_SS,

        /// <summary>
        /// AO has three members, LF, CF and RF, with keys out18 to out20.
        /// </summary>
        [Localization("common_batter_record_out18")]
        AO_LF,

        [Localization("common_batter_record_out19")]
        AO_CF,

        [Localization("common_batter_record_out20")]
        AO_RF,

        /// <summary>
        /// IFFO lists C before P, and its keys out21 and out22 follow that member order instead of
        /// the P-first order used elsewhere.
        /// </summary>
        [Localization("common_batter_record_out21")]
        IFFO_C,

        [Localization("common_batter_record_out22")]
        IFFO_P,

        [Localization("common_batter_record_out23")]
        IFFO_B1,

        [Localization("common_batter_record_out24")]
        IFFO_B2,

        [Localization("common_batter_record_out25")]
        IFFO_B3,

        [Localization("common_batter_record_out26")]
        IFFO_SS,

        /// <summary>
        /// OFFO has only LF and RF members and no CF entry.
        /// </summary>
        [Localization("common_batter_record_out27")]
        OFFO_LF,

        [Localization("common_batter_record_out28")]
        OFFO_RF,

        [Localization("common_batter_record_out29")]
        SO_SWING,

        [Localization("common_batter_record_out30")]
        SO_LOOKING,

        /// <summary>
        /// U3K reuses SO_SWING's key out29, so both show the same text.
        /// </summary>
        [Localization("common_batter_record_out29")]
        U3K,

        /// <summary>
        /// The GDP group puts P last, and its keys out31 to out36 follow that order, so GDP_P gets
        /// out36.
        /// </summary>
        [Localization("common_batter_record_out31")]
        GDP_C,

        [Localization("common_batter_record_out32")]
        GDP_B1,

        [Localization("common_batter_record_out33")]
        GDP_B2,

        [Localization("common_batter_record_out34")]
        GDP_B3,

        [Localization("common_batter_record_out35")]
        GDP_SS,

        [Localization("common_batter_record_out36")]
        GDP_P,

        /// <summary>
        /// GTP members repeat the GDP keys one for one, including out36 for GTP_P.
        /// </summary>
        [Localization("common_batter_record_out31")]
        GTP_C,

        [Localization("common_batter_record_out32")]
        GTP_B1,

        [Localization("common_batter_record_out33")]
        GTP_B2,

        [Localization("common_batter_record_out34")]
        GTP_B3,

        [Localization("common_batter_record_out35")]
        GTP_SS,

        [Localization("common_batter_record_out36")]
        GTP_P,

        /// <summary>
        /// Hit keys run from hit01 to hit15 across the IFH, H1, H2 and H3 groups with no reuse.
        /// </summary>
        [Localization("common_batter_record_hit01")]
        IFH_P,

        [Localization("common_batter_record_hit02")]
        IFH_C,

        [Localization("common_batter_record_hit03")]
        IFH_B1,

        [Localization("common_batter_record_hit04")]
        IFH_B2,

        [Localization("common_batter_record_hit05")]
        IFH_B3,

        [Localization("common_batter_record_hit06")]
        IFH_SS,

        [Localization("common_batter_record_hit07")]
        H1_LF,

        [Localization("common_batter_record_hit08")]
        H1_CF,

        [Localization("common_batter_record_hit09")]
        H1_RF,

        [Localization("common_batter_record_hit10")]
        H2_LF,

        [Localization("common_batter_record_hit11")]
        H2_CF,

        [Localization("common_batter_record_hit12")]
        H2_RF,

        [Localization("common_batter_record_hit13")]
        H3_LF,

        [Localization("common_batter_record_hit14")]
        H3_CF,

        [Localization("common_batter_record_hit15")]
        H3_RF,

        /// <summary>
        /// HR members use homerun01 to homerun03, and the IPHR group repeats these keys for the
        /// same suffixes.
        /// </summary>
        [Localization("common_batter_record_homerun01")]
        HR_LF,

        [Localization("common_batter_record_homerun02")]
        HR_CF,

        [Localization("common_batter_record_homerun03")]
        HR_RF,

        /// <summary>
        /// IPHR_LF, IPHR_CF and IPHR_RF share their keys with HR_LF, HR_CF and HR_RF.
        /// </summary>
        [Localization("common_batter_record_homerun01")]
        IPHR_LF,

        [Localization("common_batter_record_homerun02")]
        IPHR_CF,

        [Localization("common_batter_record_homerun03")]
        IPHR_RF,

        /// <summary>
        /// GE uses error01 to error06, and the LE and PFE groups below reuse these six keys for the
        /// same suffixes.
        /// </summary>
        [Localization("common_batter_record_error01")]
        GE_P,

        [Localization("common_batter_record_error02")]
        GE_C,

        [Localization("common_batter_record_error03")]
        GE_B1,

        [Localization("common_batter_record_error04")]
        GE_B2,

        [Localization("common_batter_record_error05")]
        GE_B3,

        [Localization("common_batter_record_error06")]
        GE_SS,

        [Localization("common_batter_record_error01")]
        LE_P,

        [Localization("common_batter_record_error02")]
        LE_C,

        [Localization("common_batter_record_error03")]
        LE_B1,

        [Localization("common_batter_record_error04")]
        LE_B2,

        [Localization("common_batter_record_error05")]
        LE_B3,

        [Localization("common_batter_record_error06")]
        LE_SS,

        [Localization("common_batter_record_error01")]
        PFE_P,

        [Localization("common_batter_record_error02")]
        PFE_C,

        [Localization("common_batter_record_error03")]
        PFE_B1,

        [Localization("common_batter_record_error04")]
        PFE_B2,

        [Localization("common_batter_record_error05")]
        PFE_B3,

        [Localization("common_batter_record_error06")]
        PFE_SS,

        /// <summary>
        /// AE continues with error07 to error09 for LF, CF and RF.
        /// </summary>
        [Localization("common_batter_record_error07")]
        AE_LF,

        [Localization("common_batter_record_error08")]
        AE_CF,

        [Localization("common_batter_record_error09")]
        AE_RF,

        /// <summary>
        /// SHE uses keys error10 to error14 and has no SS member.
        /// </summary>
        [Localization("common_batter_record_error10")]
        SHE_P,

        [Localization("common_batter_record_error11")]
        SHE_C,

        [Localization("common_batter_record_error12")]
        SHE_B1,

        [Localization("common_batter_record_error13")]
        SHE_B2,

        [Localization("common_batter_record_error14")]
        SHE_B3,

        /// <summary>
        /// SH covers P through B3 with sacrifice01 to sacrifice05, and SF continues with
        /// sacrifice06 to sacrifice08.
        /// </summary>
        [Localization("common_batter_record_sacrifice01")]
        SH_P,

        [Localization("common_batter_record_sacrifice02")]
        SH_C,

        [Localization("common_batter_record_sacrifice03")]
        SH_B1,

        [Localization("common_batter_record_sacrifice04")]
        SH_B2,

        [Localization("common_batter_record_sacrifice05")]
        SH_B3,

        [Localization("common_batter_record_sacrifice06")]
        SF_LF,

        [Localization("common_batter_record_sacrifice07")]
        SF_CF,

        [Localization("common_batter_record_sacrifice08")]
        SF_RF,

        /// <summary>
        /// BB, IBB and HBP each have their own walks key.
        /// </summary>
        [Localization("common_batter_record_walks01")]
        BB,

        [Localization("common_batter_record_walks02")]
        IBB,

        [Localization("common_batter_record_walks03")]
        HBP,

        [Localization("common_batter_record_etc01")]
        FC,

        /// <summary>
        /// SHFC shares etc01 with FC, so both show the same text.
        /// </summary>
        [Localization("common_batter_record_etc01")]
        SHFC,

        /// <summary>
        /// SB and CS take keys from the result_normal family instead of common_batter_record.
        /// </summary>
        [Localization("result_normal_steel")]
        SB,

        [Localization("result_normal_steelFail")]
        CS,

        /// <summary>
        /// UNKNOWN is the last member and has the highest implicit value. Its key is the bare
        /// string UNKNOWN, not a prefixed one.
        /// </summary>
        [Localization("UNKNOWN")]
        UNKNOWN
    }
}
