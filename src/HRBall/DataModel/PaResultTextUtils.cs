/*
 * Turns a plate appearance result into a PaResultText value by matching enum names, logging a
 * warning and returning UNKNOWN when no name fits.
 */
using System;
using UnityEngine;

namespace HRBall.DataModel
{
    public static class PaResultTextUtils
    {
        public static PaResultText? FromPaResult(PaResult result)
        {
            if (result.code == PaResultCode.NONE)
            {
                // 도루 성공 or 실패
                if (result.nonPa == NonPaResultCode.SB)
                {
                    // A steal with any put-out is caught stealing, otherwise a stolen base; other
                    // non-appearance results have no text.
                    return Fielding.CountPO(result.fieldings) > 0 ? PaResultText.CS : PaResultText.SB;
                }
                return null;
            }

            // S/O are suppored only for SO, otherwise XX# including XXH
            IngamePosition? fielder = (result.batting != null) ? result.batting.fielder : (IngamePosition?)null;
            if (result.code == PaResultCode.SO)
            {
                // A strikeout is told apart only by whether the batter swung.
                return (result.batting.swing != Swing.NONE) ? PaResultText.SO_SWING : PaResultText.SO_LOOKING;
            }

            // First tries the code and the fielder joined by an underscore, such as the code name
            // followed by _SS for fielder SS; a failed parse falls through to the code name alone.
            if (fielder != null)
            {
                try
                {
                    return (PaResultText)Enum.Parse(typeof(PaResultText), string.Format
                    (
                        "{0}_{1}",
                        result.code,
                        fielder.Value
                    ));
                }
                catch
                {

                }
            }

            try
            {
                return (PaResultText)Enum.Parse(typeof(PaResultText), result.code.ToString());
            }
            catch
            {
                Debug.LogWarningFormat("Unknown result : {0}", result.code);
                return PaResultText.UNKNOWN;
            }
        }
    }
}
