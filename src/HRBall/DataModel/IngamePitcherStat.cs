/*
 * Accumulates one pitcher's counting stats per plate appearance and derives an innings string and
 * ERA from them.
 */
using System;

namespace HRBall.DataModel
{
	public class IngamePitcherStat
	{
        /// <summary>
        /// Outs recorded, in thirds of an inning; 7 means 2 1/3 innings.
        /// </summary>
        public int IP3;
        public int SO;
        public int H;
        public int PIT;

        public int RA;
        public int ER;

        public int B;
        public int HR;

        public string IP
        {
            get
            {
                // For example, IP3 = 7 gives inning 2 and rest 1, so "2 1/3"; IP3 = 6 gives "2".
                int inning = IP3 / 3;
                int rest = IP3 % 3;
                if (rest == 0) {
                    return inning.ToString();
                } else {
                    return String.Format ("{0} {1}/3", inning, rest);
                }
            }
        }

        public float ERA {
            get {
                // With no outs recorded, any earned run shows as 99.9 instead of dividing by zero.
                if (IP3 == 0) {
                    if (ER == 0) {
                        return 0f;
                    } else {
                        return 99.9f;
                    }
                } else {
                    // 27 outs make nine innings; for example, ER = 2 and IP3 = 18 give 3.0.
                    return 27f * ER / IP3;
                }
            }
        }

        public PitcherDecision? Decision {
            get; set;
        }

        public void UpdatePitchingStat(PaResult result)
        {
            var code = result.code;
            // SYSTEM results skip the event counters, but their pitches and outs are still added
            // below.
            if (code != PaResultCode.SYSTEM) {
                // HR is checked outside the if/else chain, so one code can add to HR and also to
                // one of H, SO or B.
                if (PaResultCodeUtils.IsHR(code)) {
                    HR++;
                }
                if (PaResultCodeUtils.IsH(code)) {
                    H++;
                } else if (PaResultCodeUtils.IsSO(code)) {
                    SO++;
                } else if (PaResultCodeUtils.IsB(code)) {
                    B++;
                }
            }
            // result.pitching must be non-null; UpdateDefenseStat checks it before calling.
            PIT += result.pitching.pitches;
            IP3 += Fielding.CountPO(result.fieldings);
        }

        public void UpdateAllowedRunStat(AllowedRun allowedRun)
        {
            RA += allowedRun.ra;
            ER += allowedRun.er;
        }
	}
}
