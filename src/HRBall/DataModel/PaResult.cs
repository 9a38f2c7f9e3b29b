/*
 * Holds one plate appearance outcome read from short JSON keys, with its pitching, batting,
 * fielding, running, substitution and run records, and derives from them the batter and pitcher
 * ids, RBI, runs and a localized result label.
 */
using Valvador.LitJson;
using System.Collections.Generic;

namespace HRBall.DataModel {
    public class PaResult {
        [JsonProperty("c")] public PaResultCode code;  // 結果コード
        [JsonProperty("n")] public NonPaResultCode nonPa;  // PA終了以外の場合に設定
        [JsonProperty("p")] public Pitching pitching;  // 投球情報
        [JsonProperty("b")] public Batting batting;  // 打席情報
        [JsonProperty("f")] public List<Fielding> fieldings;  // 捕球情報
        [JsonProperty("r")] public List<Running> runnings;  // 走者情報
        [JsonProperty("s")] public List<Substitution> substitutions;  // 代打・代走・投手交代
        [JsonProperty("a")] public List<AllowedRun> allowedRuns;  // 失点情報
        public int er;
        [JsonProperty("wpa")] public double winProbabilityAdded;  // 勝利期待値の変動値
        [JsonProperty("sdc")] public ScenarioDecision? scenarioDecision;
        /// <summary>
        /// Both id properties return 0 instead of throwing when their record is absent.
        /// </summary>
        public long BatterId {
            get {
                return batting != null ? batting.playerId : 0;
            }
        }
        public long PitcherId {
            get {
                return pitching != null ? pitching.playerId : 0;
            }
        }
        public PaResultText Text {
            get {
                return PaResultTextUtils.FromPaResult(this).Value;
            }
        }
        public int RBI {
            get {
                return Running.CountRbi(runnings);
            }
        }
        public int R {
            get {
                return Running.CountR(runnings);
            }
        }
        public string ResultText {
            get {
                return GetResultText();
            }
        }
        public string GetResultText(bool batter = true) {
            if (code == PaResultCode.NONE) {
                // Only a steal gets a label here, and any put-out in the fielding list marks it as
                // caught, so a single put-out turns the success text into the failure text. Every
                // other non-plate-appearance event gives an empty string.
                if (nonPa == NonPaResultCode.SB) {
                    return Localization.Get(Fielding.CountPO(fieldings) != 0 ? "result_normal_steelFail" : "result_normal_steel");
                }

                return string.Empty;
            }

            if (code == PaResultCode.SO) {
                // Needs batting to be set; any swing other than NONE marks a swinging strikeout.
                return LocalizationAttribute.GetLocalizedString<PaResultText>(batting.swing != Swing.NONE ? PaResultText.SO_SWING : PaResultText.SO_LOOKING);
            }

            if (code == PaResultCode.HR) {
                var localize = string.Empty;
                // The label follows runs batted in, from 1 for a solo shot to 4 for a grand slam;
                // any other count, including 0, leaves the empty string. IPHR does not enter this
                // branch and uses its own enum label.
                switch (RBI) {
                    case 1:
                        localize = Localization.Get("result_normal_solo");
                        break;
                    case 2:
                        localize = Localization.Get("result_normal_tworun");
                        break;
                    case 3:
                        localize = Localization.Get("result_normal_threerun");
                        break;
                    case 4:
                        localize = Localization.Get("result_normal_fullBase");
                        break;
                    default:
                        break;
                }
                return localize;
            }

            return LocalizationAttribute.GetLocalizedString<PaResultCode>(code);
        }
        /// <summary>
        /// For a non-plate-appearance event, only an uncaught steal counts as positive, matching
        /// the steal label above.
        /// </summary>
        public bool IsPositiveToOffense {
            get {
                if (code == PaResultCode.NONE) {
                    return nonPa == NonPaResultCode.SB && Fielding.CountPO(fieldings) == 0;
                }

                return code.IsPositiveToOffense();
            }
        }
    }
    
}
