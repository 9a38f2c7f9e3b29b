/*
 * Builds a table of plate-appearance result codes with weights, and derives batting rates from it
 * by summing entry values through each code's hit base. Create reshapes this table into a new one
 * that aims at a target average and isolated power. It rebuilds the single-hit, extra-base-hit and
 * out parts separately, scales them to an in-play share and gives the remainder to NONE. Dump logs
 * the derived rates after the base dump.
 */
using HRBall.DataModel;
using UnityEngine;

namespace HRBall.Simulation
{
    public class PaResultSimulationTable : SimulationTable<PaResultCode>
    {
        public readonly static PaResultCode[] codes = {
            PaResultCode.NONE,
            PaResultCode.IFFO, PaResultCode.OFFO, PaResultCode.PFO,
            PaResultCode.GO, PaResultCode.LO, PaResultCode.AO,
            PaResultCode.IFH, PaResultCode.H1, PaResultCode.H2, PaResultCode.H3, PaResultCode.HR
        };

        /// <summary>
        /// Each entry is weighted by its hit base minus one, floored at zero. A value of 0.02 at
        /// hit base 4 adds 0.06, while bases 0 and 1 add nothing.
        /// </summary>
        public float Iso{
            get
            {
                return Sum((i) => i.value * Mathf.Max(0, PaResultCodeUtils.GetHitBase(i.code) - 1));
            }
        }
        public float Sbh
        {
            get
            {
                return Sum((i) => PaResultCodeUtils.GetHitBase(i.code) == 1 ? i.value : 0);
            }
        }
        public float Xbh
        {
            get
            {
                return Sum((i) => PaResultCodeUtils.GetHitBase(i.code) > 1 ? i.value : 0);
            }
        }
        /// <summary>
        /// Avg counts entries with a positive hit base, Sbh those with exactly 1 and Xbh those
        /// above 1.
        /// </summary>
        public float Avg
        {
            get
            {
                return Sum((i) => PaResultCodeUtils.GetHitBase(i.code) > 0 ? i.value : 0);
            }
        }
        public float Inplay
        {
            get
            {
                return Sum((i) => (i.code != PaResultCode.NONE) ? i.value : 0);
            }
        }
        /// <summary>
        /// Both in-play ratios return 0 when nothing lies outside NONE, so an empty or all-NONE
        /// table never divides by zero.
        /// </summary>
        public float InplayAvg
        {
            get
            {
                return Inplay != 0 ? Avg / Inplay : 0;
            }
        }
        public float InplayIso
        {
            get
            {
                return Inplay != 0 ? Iso / Inplay : 0;
            }
        }

        public SimulationTable<PaResultCode> NoneTable
        {
            get
            {
                return Subtable(PaResultCode.NONE);
            }
        }
        public SimulationTable<PaResultCode> OutTable
        {
            get
            {
                return Subtable(PaResultCode.IFFO, PaResultCode.OFFO, PaResultCode.PFO, PaResultCode.GO, PaResultCode.LO, PaResultCode.AO);
            }
        }
        public SimulationTable<PaResultCode> FairOutTable
        {
            get
            {
                return Subtable(PaResultCode.PFO, PaResultCode.GO, PaResultCode.LO, PaResultCode.AO);
            }
        }
        public SimulationTable<PaResultCode> SbhTable
        {
            get
            {
                return Subtable(PaResultCode.IFH, PaResultCode.H1);
            }
        }
        public SimulationTable<PaResultCode> XbhTable
        {
            get
            {
                return Subtable(PaResultCode.H2, PaResultCode.H3, PaResultCode.HR);
            }
        }

        /// <summary>
        /// Targets are clamped first: avg to 0..1, iso to 0..3. The new table's out, single and
        /// extra-base parts come from this table's subtables, and only their totals are reset.
        /// </summary>
        public PaResultSimulationTable Create(float avg, float iso, bool strike2, PitchLocation location)
        {
            avg = Mathf.Clamp01(avg);
            iso = Mathf.Clamp(iso, 0, 3);
            float currentInplay = Inplay;
            // With two strikes the in-play share moves toward 1. For example, Inplay 0.6 on a
            // strike location becomes 0.6 + 0.4 * 0.85 = 0.94, or 0.84 off the zone.
            if (strike2)
            {
                currentInplay += (1 - currentInplay) * (PitchLocationUtils.IsStrike(location) ? 0.85f : 0.6f);
            }
            float ba = Avg / currentInplay;
            // The extra-base share is this table's Xbh scaled by target iso over current Iso,
            // capped at avg. For example, iso 0.3, Xbh 0.1 and Iso 0.15 give 0.2, and avg 0.15
            // then caps it to 0.15.
            float xbh = Mathf.Min(iso * Xbh / Iso, avg);
            float sbh = avg - xbh;
            // Since xbh + sbh equals avg, this is (avg - ba) * currentInplay, the gap between the
            // target and current average spread over the in-play share.
            float newIso = (xbh + sbh - ba) * currentInplay;
            var sbhTable = SbhTable; var xbhTable = XbhTable; var outTable = OutTable;
            sbhTable.ResizeTo(sbh);
            xbhTable.ResizeTo(xbh);
            // sbh, xbh and 1 - sbh - xbh are each nonnegative after the clamps and cap above, and
            // their targets sum to 1.
            outTable.ResizeTo(1 - sbh - xbh);
            PaResultSimulationTable table = new PaResultSimulationTable();
            table.Add(sbhTable); table.Add(xbhTable); table.Add(outTable);
            table.ResizeTo(currentInplay);
            table.Resize(Mathf.Clamp(newIso, 0, 0.9f - currentInplay));  // None > 0.1
            // NONE takes whatever weight is left below 1, so the table's total ends at 1.
            table.Add(PaResultCode.NONE, 1 - table.Total);
            return table;
        }

        /// <summary>
        /// Logs the six derived rates to three decimals after the base class output.
        /// </summary>
        public override void Dump()
        {
            base.Dump();
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.AppendFormat("[Avg] {0:0.000}\n", Avg);
            text.AppendFormat("[Xbh] {0:0.000}\n", Xbh);
            text.AppendFormat("[Iso] {0:0.000}\n", Iso);
            text.AppendFormat("[Inplay] {0:0.000}\n", Inplay);
            text.AppendFormat("[InplayAvg] {0:0.000}\n", InplayAvg);
            text.AppendFormat("[InplayIso] {0:0.000}\n", InplayIso);
            Debug.Log(text.ToString());
        }
    }
}
