/*
 * Accumulates one batter's in-game plate appearance results and derives average, slugging and
 * on-base rates from them. UpdateBattingStat stores each result whose code is not NONE and bumps
 * counters through the PaResultCodeUtils classifiers. UpdateRunningStat and UpdateFieldingStat add
 * steal and error counts separately. The rate properties are recomputed on every read from the
 * counters and the stored list, and return 0 rather than dividing by zero.
 */
using System.Collections.Generic;

namespace HRBall.DataModel
{
    public class IngameBatterStat
    {
        public IngameBatterStat() { }

        public int AB { get; private set; }
        public int H { get; private set; }
        public int HR { get; private set; }
        public int B { get; private set; }
        public int RBI { get; private set; }
        public int SB { get; private set; }
        public int CS { get; private set; }
        public int SO { get; private set; }
        public int E { get; private set; }
        public int DP { get; private set; }

        public float BA
        {
            get { return AB != 0 ? (float)H / (float)AB : 0; }
        }

        public float SLG
        {
            get
            {
                int base_ = 0;

                foreach (PaResult result in results)
                    base_ += PaResultCodeUtils.GetHitBase(result.code);

                return AB != 0 ? (float)base_ / (float)AB : 0;
            }
        }

        public float OBP
        {
            get
            {
                // The denominator is AB + B + sacrifice flies counted from the stored results;
                // with AB 4, H 1, B 1 and one SF this gives 2 / 6, about 0.333.
                int sf = results.FindAll(e => e.code == PaResultCode.SF).Count;

                int AB_H_B_SF = AB + B + sf;

                return AB_H_B_SF != 0 ? (float)(H + B) / (float)AB_H_B_SF : 0;
            }
        }

        private List<PaResult> results = new List<PaResult>();
        public List<PaResult> Results
        {
            get { return results; }
        }

        /// <summary>
        /// Returns a new three-item copy when there are more than three results, but the live
        /// internal list itself otherwise, so callers should not modify it.
        /// </summary>
        public List<PaResult> LastThreeResult
        {
            get 
            {
                int count = results.Count;
                if (count > 3)
                    return results.GetRange(count - 3, 3);
                else
                    return results;
            }
        }

        public void UpdateBattingStat(PaResult result)
        {
            PaResultCode code = result.code;

            if (code == PaResultCode.NONE)
                return;

            results.Add(result);

            // AB and HR are checked on their own, while the H, B, SO and DP branches form one
            // chain, so a single code adds to at most one of those four.
            if (PaResultCodeUtils.IsAB(code))
                ++AB;
            if (PaResultCodeUtils.IsHR(code))
                ++HR;
            if (PaResultCodeUtils.IsH(code))
                ++H;
            else if (PaResultCodeUtils.IsB(code))
                ++B;
            else if (PaResultCodeUtils.IsSO(code))
                ++SO;
            else if (PaResultCodeUtils.IsDP(code))
                ++DP;

            RBI += Running.CountRbi(result.runnings);
        }

        public void UpdateRunningStat(Running running)
        {
            if (running.IsSB)
                ++SB;
            else if (running.IsCS)
                ++CS;
        }

        public void UpdateFieldingStat(Fielding fielding)
        {
            E += fielding.e;
        }
    }
}
