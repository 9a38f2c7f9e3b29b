/*
 * Fills the lineup panel for one side of an in-game match and drives its slide and pop-up
 * animations. Init picks that side's lineup out of the shared IngameState, then fills the nine
 * batter rows and the pitcher card. homeAway is the side this panel shows, and myTeam is the
 * player's side. Both are compared with ingameState.Offense to decide which current-player panel
 * (batter or pitcher) is refreshed, animated or hidden. The two swap coroutines slide one lineup
 * out before the other slides in, and the tween-end handlers react only to forward completions.
 */
using UnityEngine;
using System.Collections;
using HRBall.DataModel;

namespace HRBall.Components
{
    public class LineupController : MonoBehaviour
    {
        [SerializeField]
        private PitcherLineup pitcher;
        [SerializeField]
        private BatterLineup[] batters;
        [SerializeField]
        private Color blackColor;
        [SerializeField]
        private Color whiteColor;
        [SerializeField]
        private GameObject[] selectObjs;
        [SerializeField]
        private CurrentPlayerInfo batterInfo;
        [SerializeField]
        private CurrentPlayerInfo pitcherInfo;

        public TweenPosition tweenBatterLineup;
        public TweenPosition tweenPitcherLineup;

        private IngameState ingameState;
        /// <summary>
        /// Side whose lineup this controller shows; set once in Init and also compared against
        /// myTeam and Offense.
        /// </summary>
        private HomeAway homeAway;
        private HomeAway myTeam;
        /// <summary>
        /// Marker object of the batter row now highlighted, kept so the next SetSelected can turn
        /// it off.
        /// </summary>
        private GameObject curSelect;
        private IngameLineup lineup;

        /// <summary>
        /// Must run before any other method, because every other method reads ingameState or lineup
        /// set here.
        /// </summary>
        public void Init(IngameState ingameState, HomeAway homeAway, HomeAway myTeam)
        {
            this.ingameState = ingameState;
            this.homeAway = homeAway;
            this.myTeam = myTeam;

            if (homeAway == HomeAway.AWAY)
            {
                lineup = ingameState.AwayLineup;
            }
            else
            {
                lineup = ingameState.HomeLineup;
            }

            SetOffenseInfo();
            SetDefenseInfo();
        }

        public void SetOffenseInfo()
        {
            SetCurrentPlayerInfo();

            // The nine rows map to batting order 1 to 9 through GetBatter(i + 1), so batters needs
            // at least nine entries, each with three result backgrounds and texts.
            for (int i = 0; i < 9; i++)
            {
                IngamePlayer player = lineup.GetBatter(i + 1);

                if (player != null)
                {
                    TextureStyles.SmallPlayerCard(batters[i].card, player);
                    batters[i].num.text = player.BattingOrder.ToString();
                    batters[i].name.text = player.DisplayName;
                    batters[i].position.text = I18nUtils.ToLocalizedString(player.Position, true);

                    Color32 color = new Color32();
                    // Shows up to three recent results; slots past LastThreeResult.Count are
                    // hidden. For example, Count 2 fills slots 0 and 1 and hides slot 2.
                    for (int j = 0; j < 3; j++)
                    {
                        if (j < player.BatterStat.LastThreeResult.Count)
                        {
                            batters[i].resultBGs[j].gameObject.SetActive(true);
                            // Home runs are tested before RBI, so a home run that also drove in
                            // runs still gets the pink background with black text.
                            if (PaResultCodeUtils.IsHR(player.BatterStat.LastThreeResult[j].code))
                            {
                                color = blackColor;
                                batters[i].resultBGs[j].spriteName = "result_bg_pink";
                            }
                            else if (player.BatterStat.LastThreeResult[j].RBI > 0)
                            {
                                color = blackColor;
                                batters[i].resultBGs[j].spriteName = "result_bg_yellow";
                            }
                            else
                            {
                                color = whiteColor;
                                batters[i].resultBGs[j].spriteName = "result_bg_black";
                            }

                            batters[i].resultTexts[j].color = color;
                            batters[i].resultTexts[j].text = I18nUtils.ToLocalizedString(player.BatterStat.LastThreeResult[j].Text);
                        }
                        else
                        {
                            batters[i].resultBGs[j].gameObject.SetActive(false);
                            batters[i].resultTexts[j].text = string.Empty;
                        }

                    }
                }
                else
                {
					// An empty batting slot is cleared completely, so no text or card from a
					// former player is left behind.
					batters[i].card.mainTexture = null;
                    batters[i].num.text = string.Empty;
                    batters[i].name.text = string.Empty;
                    batters[i].position.text = string.Empty;
                    for (int j = 0; j < 3; j++)
                    {
                        batters[i].resultBGs[j].gameObject.SetActive(false);
                        batters[i].resultTexts[j].text = string.Empty;
                    }
                }
            }
        }

        public void SetDefenseInfo()
        {
            SetCurrentPlayerInfo();

            // lineup.Pitcher is read without a null check, so the lineup must hold a pitcher when
            // this runs.
            TextureStyles.SmallPlayerCard(pitcher.card, lineup.Pitcher);
            // The pitcher card has no batting order, so the number label is blanked.
            pitcher.num.text = string.Empty;
            pitcher.name.text = lineup.Pitcher.DisplayName;
            pitcher.position.text = I18nUtils.ToLocalizedString(lineup.Pitcher.lineupPosition, true);
            pitcher.ip.text = lineup.Pitcher.PitcherStat.IP.ToString();
            pitcher.pit.text = lineup.Pitcher.PitcherStat.PIT.ToString();
            pitcher.so.text = lineup.Pitcher.PitcherStat.SO.ToString();
            pitcher.b.text = lineup.Pitcher.PitcherStat.B.ToString();
            pitcher.hr.text = lineup.Pitcher.PitcherStat.HR.ToString();
            pitcher.ra.text = lineup.Pitcher.PitcherStat.RA.ToString();
        }
        
        /// <summary>
        /// Lights only the current batter's row: the old marker is switched off first, then
        /// batters[order - 1] is used because BattingOrder is 1-based (order 4 selects batters[3]).
        /// </summary>
        public void SetSelected()
        {
            if (curSelect != null)
            {
                curSelect.SetActive(false);
            }
            int order = ingameState.Batter.BattingOrder;
            curSelect = batters[order - 1].select;
            if (curSelect != null)
            {
                curSelect.SetActive(true);
                // The turn sound plays only when the row actually has a marker to show.
                SoundManager.Instance.PlaySoundByKey("INGAME_TURN");
            }
        }

        /// <summary>
        /// Refreshes one panel per call: the batter panel while the player's team bats, otherwise
        /// the pitcher panel.
        /// </summary>
        public void SetCurrentPlayerInfo()
        {
            if (ingameState.Offense == myTeam)
            {
                batterInfo.SetPlayerInfo(ingameState.Batter);
            }
            else
            {
                pitcherInfo.SetPlayerInfo(ingameState.Pitcher);
            }
        }

        /// <summary>
        /// When this panel shows the player's own side, both info panels are shrunk to zero scale
        /// and the one matching the current role plays its out animation. For the other side, both
        /// panels are simply deactivated.
        /// </summary>
        public void ResetTweenCurrentPlayerInfo()
        {
            if (homeAway == myTeam)
            {
                pitcherInfo.transform.localScale = Vector2.zero;
                batterInfo.transform.localScale = Vector2.zero;

                if (ingameState.Offense == myTeam)
                {
                    batterInfo.PlayAni_Out();
                }
                else
                {
                    pitcherInfo.PlayAni_Out();
                }
            }
            else
            {
                pitcherInfo.gameObject.SetActive(false);
                batterInfo.gameObject.SetActive(false);
            }
            
        }

        /// <summary>
        /// Plays the pitcher lineup in reverse and waits its full duration plus one frame, so the
        /// slide-out ends before the object is deactivated. Only then is the batter lineup shown
        /// and played forward.
        /// </summary>
        public IEnumerator SetTweenOffenseLineup()
        {
            tweenPitcherLineup.Play(false);
            yield return new WaitForSeconds(tweenPitcherLineup.duration);
            yield return new WaitForEndOfFrame();
            tweenPitcherLineup.gameObject.SetActive(false);
            tweenBatterLineup.gameObject.SetActive(true);
            tweenBatterLineup.Play(true);
        }

        /// <summary>
        /// Mirror of SetTweenOffenseLineup, swapping the batter lineup out for the pitcher lineup.
        /// </summary>
        public IEnumerator SetTweenDefenseLineup()
        {
            tweenBatterLineup.Play(false);
            yield return new WaitForSeconds(tweenBatterLineup.duration);
            yield return new WaitForEndOfFrame();
            tweenBatterLineup.gameObject.SetActive(false);
            tweenPitcherLineup.gameObject.SetActive(true);
            tweenPitcherLineup.Play(true);
        }

        public void TweenEnd_BatterLineup(UITweener tweener)
        {
            // The reverse plays started by the swap coroutines also end here, so only forward
            // completions do anything.
            if (tweener.direction == AnimationOrTween.Direction.Forward)
            {
                // The batter panel pops in only when this panel's side is batting and that side is
                // the player's team. In every other case it is hidden.
                if (ingameState.Offense == homeAway && ingameState.Offense == myTeam)
                {
                    SetCurrentPlayerInfo(); 
                    batterInfo.PlayAni_IN();
                }
                else
                {
                    batterInfo.gameObject.SetActive(false);

                }
            }
        }

        public void TweenEnd_PitcherLineup(UITweener tweener)
        {
            if (tweener.direction == AnimationOrTween.Direction.Forward)
            {
                // The pitcher panel pops in only when neither this panel's side nor the player's
                // team is on offense. Otherwise it is hidden.
                if (ingameState.Offense != homeAway && ingameState.Offense != myTeam)
                {
                    SetCurrentPlayerInfo();
                    pitcherInfo.PlayAni_IN();
                }
                else
                {
                    pitcherInfo.gameObject.SetActive(false);

                }
            }
        }
    }
}
