/*
 * Turns game events into spoken play-by-play. A table loaded at startup maps each voice key to one
 * or more audio file names, and the event handlers (OnBeginGame, OnBeginPA, OnPitch, OnCutscene
 * and the rest) read the shared IngameState to build lists of keys. They push those lists onto a
 * queue that the Caster coroutine drains one entry at a time, so lines never overlap. Init must be
 * called before any handler, because every handler reads ingameState and playerTurn. Each public
 * handler catches and logs its own exceptions, so a bad key or missing state never breaks the
 * caller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HRBall.DataModel;
using Valvador;
using Valvador.Resource;

public class IngameCaster : SingletonMonoBehaviour<IngameCaster> {
    private const string assetBundle = "sound";
    private const string resourcePath = "Sound/voice/";
    private IngameState ingameState;
    private HomeAway playerTurn;
    /// <summary>
    /// Maps a voice key to its candidate file names, read from the ingameCaster table. A key that
    /// appears twice in the table keeps only the last row's list.
    /// </summary>
    private Dictionary<string, List<string>> voiceFiles = new Dictionary<string, List<string>>();
    /// <summary>
    /// Pending commentary. The front entry stays in the queue while it is being spoken and is
    /// removed only after its last clip ends, so IsPlaying is true for the whole time a line is
    /// heard.
    /// </summary>
    private Queue<Voices> playing = new Queue<Voices>();
    /// <summary>
    /// When true, the score-situation comments (chasing, end of chance, first, go-ahead, tying and
    /// walk-off runs) are suppressed and only neutral play descriptions are chosen.
    /// </summary>
    public bool EventMode;
    
    public bool IsPlaying { get { return this.playing.Count > 0; } }

    protected override void OnInitialize() {
        // Each row holds a key followed by a comma-separated list of file names.
        TableReader.ReadAll("TextAsset/ingameCaster", (TableReader reader) => {
            this.voiceFiles[reader.NextString()] = reader.NextStringList(',');
        });
    }

    private void OnEnable() {
        StartCoroutine("Caster");
    }

    /// <summary>
    /// Resolves a key to a clip. With one file it loads that file. With several it picks one at
    /// random: Random.Range(int, int) excludes the upper bound, so for 3 files the index is 0, 1 or
    /// 2. It returns null for a null or empty key, an unknown key, a null list or an empty file
    /// name. Caster treats null as "skip this key", which is what lets callers queue keys that may
    /// not exist.
    /// </summary>
    private AudioClip GetVoiceClip(string name) {
        if (!string.IsNullOrEmpty(name)) {
            List<string> keys;
            if (this.voiceFiles.TryGetValue(name, out keys)) {
                string file = null;
                if (keys != null) {
                    if (keys.Count == 1) {
                        file = keys[0];
                    } else if (keys.Count > 1) {
                        file = keys[UnityEngine.Random.Range(0, keys.Count)];
                    }
                }
                Debug.LogFormat("-- CASTER : {0} -> {1}", name, file);
                if (!string.IsNullOrEmpty(file))
                    return ResourceLoader.Instance.LoadFrom<AudioClip>(assetBundle, resourcePath + file);
            } else {
                Debug.LogFormat("-- CASTER : {0} (Not Found)", name);
            }
        }
        return null;
    }

    /// <summary>
    /// Runs for the component's lifetime and plays queued entries in order. For each entry it waits
    /// the entry's delay once, then speaks every key in turn. It waits frame by frame until the
    /// clip finishes and, when a clip played, waits the interval before the next key. Keys with no
    /// clip are skipped with no interval.
    /// </summary>
    private IEnumerator Caster() {
        AudioSource audioSource = GetComponent<AudioSource>();
        // A new AudioSource is configured here. An existing one is used with its own settings,
        // including its volume.
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.priority = 50;
            audioSource.pitch = 1f;
            audioSource.loop = false;
            audioSource.playOnAwake = false;
            audioSource.volume = SoundManager.Instance.sfxVolume;
        }

        // The SFX switch is read once when the coroutine starts. Changing the setting later has no
        // effect until the coroutine is started again.
        var sfxEnabled = SoundManager.Instance.soundSFXState;
        while (true) {
            if (this.playing.Count > 0) {
                // With SFX off, entries are still dequeued, so the queue does not grow and
                // IsPlaying stays accurate.
                if (sfxEnabled) {
                    Voices voices = this.playing.Peek();
                    if (voices.delay > 0) {
                        Debug.LogFormat("-- CASTER : {0:0.0} sec delay", voices.delay);
                        yield return new WaitForSeconds(voices.delay);
                    }
                    foreach (string key in voices.keys) {
                        AudioClip clip = GetVoiceClip(key);
                        if (clip != null) {
                            audioSource.PlayOneShot(clip);
                            while (audioSource.isPlaying)
                                yield return null;
                            if (voices.interval > 0)
                                yield return new WaitForSeconds(voices.interval);
                        }
                    }
                }
                // The dequeue happens only after the whole entry has been spoken.
                this.playing.Dequeue();
            } else {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Wraps a single key in a list with no interval between keys. A null or empty key queues
    /// nothing.
    /// </summary>
    private void Play(string key, bool skipIfPlaying = false, float delay = 0) {
        if (!string.IsNullOrEmpty(key)) {
            var l = new List<string>();
            l.Add(key);
            Play(l, skipIfPlaying, 0, delay);
        }
    }

    /// <summary>
    /// With skipIfPlaying, the entry is dropped entirely (not deferred) when anything is queued or
    /// playing. Otherwise it waits behind the current queue.
    /// </summary>
    private void Play(List<string> keys, bool skipIfPlaying = false, float interval = 0, float delay = 0) {
        if (skipIfPlaying == false || this.IsPlaying == false)
            this.playing.Enqueue(new Voices() { delay = delay, keys = keys, interval = interval });
    }

    public void Init(IngameState ingameState, HomeAway playerTurn) {
        this.ingameState = ingameState;
        this.playerTurn = playerTurn;
    }

    /// <summary>
    /// The intro is skipped if other commentary is already queued.
    /// </summary>
    public void OnBeginGame() {
        try {
            Play("GAME_INTRO", true);
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Chooses a closing line from the player's side (playerTurn). fs is that side's total runs.
    /// For example, a loss with 2 runs gives LOSS_LE_3 and a loss with 4 runs gives LOSS. A tie
    /// with 0 runs gives DRAW_0. Any other decision leaves key null, and Play ignores it.
    /// </summary>
    public void OnEndGame() {
        try {
            string key = null;
            var result = playerTurn == HomeAway.HOME ? ingameState.HomeLineup.Decision : ingameState.AwayLineup.Decision;
            var fs = playerTurn == HomeAway.HOME ? ingameState.HomeLineScore.r : ingameState.AwayLineScore.r;
            switch (result.Value) {
                case GameDecision.WIN:
                    key = ingameState.IsWalkOffHit ? "WALKOFF_WIN" : "WIN";
                    break;
                case GameDecision.TIE:
                    key = fs == 0 ? "DRAW_0" : "DRAW";
                    break;
                case GameDecision.LOSS:
                    key = fs > 3 ? "LOSS" : "LOSS_LE_3";
                    break;
            }
            this.Play(key, true);
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Builds the opening call for a plate appearance as one queued entry spoken in order: inning
    /// and side, outs, runners, a score remark, and the batting order on the first batter of a half
    /// inning. Enum values are formatted by name, so the runner key looks like RUNNER_B_12.
    /// </summary>
    public void OnBeginPA() {
        try {
            List<string> contents = new List<string>();
            var state = ingameState.CurrentPA.state;
            var aScore = ingameState.AwayLineScore.r;
            var hScore = ingameState.HomeLineScore.r;
            var offense = ingameState.Offense;
            var paNum = state.inningPaNum;
            var inning = ingameState.Inning;
            var outs = ingameState.Outs;
            var runners = ingameState.Runners;
            var battingOrder = ingameState.Batter.BattingOrder;
            // diffScore is the margin from the batting side's view: positive means the offense
            // leads. With away 2, home 5 and home batting, 2 - 5 = -3 is flipped to 3.
            var diffScore = aScore - hScore;
            if (offense == HomeAway.HOME) {
                diffScore *= -1;
            }
            // The first batter of an away half inning (the top of the inning) gets a dedicated
            // inning-opening line, but only if the table defines one for this inning number.
            if (paNum == 1 && offense == HomeAway.AWAY) {
                string key = string.Format("BEGIN_INNING_{0}", inning);
                if (voiceFiles.ContainsKey(key)) {
                    contents.Add(key);
                }
            }
            // When no opening line was added, the generic inning and batting-side keys are used
            // instead.
            if (contents.Count == 0) {
                contents.Add(string.Format("INNING_{0}", inning));
                contents.Add(string.Format("TURN_{0}", offense));
            }
            contents.Add(string.Format("OUT_{0}", outs));
            contents.Add(string.Format("RUNNER_{0}", runners));
            // The runner remark is chosen by whether the player's side is batting or fielding.
            contents.Add(string.Format("RUNNER_COMMENT_{0}_{1}", offense == playerTurn ? "OFFENSE" : "DEFENSE", runners));
            // A zero margin with the home score at zero means both scores are zero, which gets its
            // own key.
            if (diffScore == 0) {
                if (hScore == 0)
                    contents.Add("TIE_0");
                else
                    contents.Add("TIE");
            } else if (offense == playerTurn) {
                // With the player batting, a remark is added only when leading by 3 or more or
                // trailing by 5 or more. Smaller margins add nothing.
                if (diffScore >= 3)
                    contents.Add("OFFENSE_AHEAD_GE_3");
                else if (diffScore < 0 && diffScore <= -5)
                    contents.Add("OFFENSE_BEHIND_GE_5");
            } else {
                // With the player fielding, this matches an offense trailing by 1 or 2, meaning
                // the player's side leads narrowly.
                if (diffScore < 0 && diffScore >= -2)
                    contents.Add("DEFENSE_AHEAD_LE_2");
            }
            if (state.inningPaNum == 1) {
                contents.Add(string.Format("BATTING_ORDER_{0}", battingOrder));
            }
            Play(contents);
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Announces a steal attempt when the offense called a hit-and-run or a stolen base. OnPitch
    /// returns early for the same tactics, so this is the only line queued for such a pitch unless
    /// it ends the plate appearance.
    /// </summary>
    public void OnBeginPitch(TacticResult tacticResult) {
        try {
            if (tacticResult is OffensiveTacticResult) {
                var tacticResult2 = (OffensiveTacticResult)tacticResult;
                if (tacticResult2.tactic == OffensiveTactics.HNR || tacticResult2.tactic == OffensiveTactics.SB) {
                    Play("ATTEMPT_SB");
                }
            }
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }
    
    /// <summary>
    /// Comments on one pitch. If the plate appearance continues, it describes the location or pitch
    /// type and then the count after the pitch. A strikeout or hit-by-pitch gets its own line.
    /// Other results that end the plate appearance queue nothing here.
    /// </summary>
    public void OnPitch(TacticResult tacticResult) {
        try {
            var interval = 0f;
            var contents = new List<string>();
            var pitch = ingameState.Pitch;
            // Only the three listed types count as fastballs. Every other pitch type is described
            // as off-speed.
            var isFastball = false;
            switch (pitch.pitchType) {
                case PitchType.FASTBALL:
                case PitchType.TWO_SEAMER:
                case PitchType.V_TWO_SEAMER:
                    isFastball = true;
                    break;
            }
            if (tacticResult.resultCode == PaResultCode.NONE) {
                if (tacticResult is OffensiveTacticResult) {
                    var tacticResult2 = (OffensiveTacticResult)tacticResult;
                    if (tacticResult2.tactic == OffensiveTactics.HNR || tacticResult2.tactic == OffensiveTactics.SB) {
                        return;
                    }
                }
                // B and S are taken as the count before this pitch. The switch below applies the
                // pitch result to these local copies only.
                var b = ingameState.B;
                var s = ingameState.S;
                if (pitch.location == PitchLocation.S4) {
                    contents.Add("PITCH_LOCATION_S4");
                } else if (pitch.locationPos.HasValue) {
                    var pos = pitch.locationPos.Value;
                    var s0 = PitchLocationUtils.Center(PitchLocation.S0);
                    var s2 = PitchLocationUtils.Center(PitchLocation.S2);
                    var s6 = PitchLocationUtils.Center(PitchLocation.S6);
                    var x = 0;
                    var y = 0;
                    // The horizontal bucket uses the centres of zones S0 and S2. Beyond S0's x it
                    // is -1 (INNER), short of S2's x it is 1 (OUTER), otherwise 0. The vertical
                    // bucket uses S0 and S6 the same way for HIGH and LOW.
                    if (pos.x > s0.x) {
                        x = -1;
                    } else if (pos.x < s2.x){
                        x = 1;
                    }
                    if (pos.y > s0.y) {
                        y = 1;
                    } else if (pos.y < s6.y) {
                        y = -1;
                    }
                    // Mirrors the horizontal side for left-handed hitters, so INNER and OUTER are
                    // relative to the batter.
                    if (ingameState.Batter.GetHitHand(ingameState.Pitcher.pitchHand) == HitHand.LEFT)
                        x = -x;

                    // A pitch in the middle band on both axes is described by type rather than
                    // location.
                    if (x == 0 && y == 0) {
                        contents.Add(isFastball ? "PITCH_TYPE_FASTBALL" : "PITCH_TYPE_OFFSPEED");
                    } else {
                        var xStr = string.Empty;
                        var yStr = string.Empty;
                        if (x == -1) {
                            xStr = "INNER";
                        } else if (x == 1) {
                            xStr = "OUTER";
                        }
                        if (y == -1) {
                            yStr = "LOW";
                        } else if (y == 1) {
                            yStr = "HIGH";
                        }
                        // An empty side drops out of the key. For example, x = 0 and y = 1 gives
                        // PITCH_LOCATION_HIGH, and x = -1 and y = -1 gives
                        // PITCH_LOCATION_INNERLOW.
                        contents.Add(string.Format("PITCH_LOCATION_{0}{1}", xStr, yStr));
                    }
                }
                switch (tacticResult.pitchResult) {
                    case PitchResult.B:
                        b++;
                        // The generic ball remark is used only when the table has no comment for
                        // the new count. The count comment key is still added below, and Caster
                        // skips it if it has no clip.
                        if (!voiceFiles.ContainsKey(string.Format("B{0}S{1}_COMMENT", b, s))) {
                            contents.Add("BALL_COMMENT");
                        }
                        break;
                    case PitchResult.SWINGING_S: {
                            s++;
                            contents.Add("SWINING_STRIKE_COMMENT");
                        } break;
                    case PitchResult.LOOKING_S: {
                            s++;
                        } break;
                    case PitchResult.G_FOUL:
                    case PitchResult.F_FOUL: {
                            contents.Add("FOUL");
                            // A foul never makes the third strike. At 1-2, a foul leaves the count
                            // at 1-2 and the key is B1S2_COMMENT.
                            if (s < 2)
                                s++;
                        } break;
                }
                if (b > 0) {
                    contents.Add(string.Format("BALL_{0}", b));
                }
                if (s > 0) {
                    contents.Add(string.Format("STRIKE_{0}", s));
                }
                // The count comment is always last. For example, a ball from 0-0 queues BALL_1
                // then B1S0_COMMENT (plus BALL_COMMENT if B1S0_COMMENT is not in the table).
                contents.Add(string.Format("B{0}S{1}_COMMENT", b, s));
            } else {
                switch (tacticResult.resultCode) {
                    case PaResultCode.SO:
                        if (tacticResult.pitchResult == PitchResult.LOOKING_S) {
                            contents.Add(isFastball ? "SO_LOOKING_FASTBALL" : "SO_LOOKING_OFFSPEED");
                        } else {
                            contents.Add(isFastball ? "SO_SWING_FASTBALL" : "SO_SWING_OFFSPEED");
                        }
                        break;
                    case PaResultCode.HBP: {
                            contents.Add("HBP");
                            // The hit-by-pitch line is held back 0.7 seconds. The value is passed
                            // into Play's delay slot, so it delays the start of the entry.
                            interval = 0.7f;
                        } break;
                }
            }
            if (contents.Count > 0)
                Play(contents, false, 0, interval);
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Collects every remark that fits the finished plate appearance and returns one at random, or
    /// null if none fits. O is the runs scored on the play, PO the putouts, and outs the count
    /// before the play, so outs + PO is the out count after it. lastRunning is the batter-runner's
    /// running, if any.
    /// </summary>
    private string GetPaResultComment(IngameCutSceneWithText cutscene) {
        var contents = new List<string>();
        var pa = this.ingameState.CurrentPA;
        var outs = pa.state.outs;
        var O = pa.result.R;
        var PO = Fielding.CountPO(pa.result.fieldings);
        var homeLineScore = this.ingameState.HomeLineScore;
        var awayLineScore = this.ingameState.AwayLineScore;
        var offenseLineScore = this.ingameState.Offense != HomeAway.HOME ? awayLineScore : homeLineScore;
        var defenseLineScore = this.ingameState.Offense != HomeAway.HOME ? homeLineScore : awayLineScore;
        Running lastRunning = null;
        if (pa.result.runnings != null)
            lastRunning = pa.result.runnings.Find(running => running.Runner == Runner.BR);
        
        var runners = pa.Runners;
        var nextRunners = pa.NextRunners();
        // The chasing remarks apply only when runs scored, the inning goes on, and the offense is
        // still behind after those runs.
        if (!EventMode && O > 0 && outs + PO < 3 && offenseLineScore.r + O < defenseLineScore.r) {
            if (this.ingameState.Offense == HomeAway.HOME) {
                // Walks back through earlier innings. It stops at the first inning where the
                // offense's GetR is not below the defense's, and adds CHASING1 if an earlier
                // inning with runs is reached first. The home side compares equal innings.
                for (var i = this.ingameState.Inning - 1; i >= 1; i--) {
                    if (offenseLineScore.GetR(i) >= defenseLineScore.GetR(i))
                        break;
                    if (offenseLineScore.GetInningScore(i).Value > 0) {
                        contents.Add("PA_COMMENT_CHASING1");
                        break;
                    }
                }
            } else {
                // The away side compares its inning i with the home side's inning i - 1, and the
                // walk stops at inning 2.
                for (var i = this.ingameState.Inning - 1; i >= 2; i--) {
                    if (offenseLineScore.GetR(i) >= defenseLineScore.GetR(i - 1))
                        break;
                    if (offenseLineScore.GetInningScore(i).Value > 0) {
                        contents.Add("PA_COMMENT_CHASING1");
                        break;
                    }
                }
            }
            // Adds CHASING2 when runs plus the runners left on base would tie or pass the defense.
            // For example, defense 5, offense 2, O = 1 and two runners on gives 5 <= 2 + 1 + 2, so
            // it is added.
            if (defenseLineScore.r <= offenseLineScore.r + O + RunnersUtils.GetRunnerCount(nextRunners)) {
                contents.Add("PA_COMMENT_CHASING2");
            }
        }
        // A scoreless play with fewer than two outs after it that turns runners on first and
        // second into second and third or bases loaded.
        if (outs + PO < 2 && O == 0 && runners == Runners.B_12) {
            if (nextRunners == Runners.B_123 || nextRunners == Runners.B_23) {
                contents.Add("PA_COMMENT_CHANCE");
            }
        }
        // The remarks below apply only when the batter-runner was put out.
        if (lastRunning != null && lastRunning.IsOut) {
            // The inning ended on the batter with a runner in scoring position before the play.
            if (!EventMode && outs + PO == 3 && RunnersUtils.IsRisp(pa.Runners)) {
                contents.Add("PA_COMMENT_END_CHANCE1");
            }
            // The inning ended on the batter, and the batter's destination was not first base.
            if (!EventMode && outs + PO == 3 && lastRunning.Destination != Base.B1) {
                contents.Add("PA_COMMENT_END_CHANCE2");
            }
            if (runners != Runners.NONE && runners == nextRunners && outs + PO < 3) {
                contents.Add("PA_COMMENT_NO_RUNNER_ADVANCE");
            }
            // Lead runners moved up exactly one base while the batter was out, for example first
            // to second.
            switch (runners) {
                case Runners.B_1:
                    if (nextRunners == Runners.B_2)
                        contents.Add("PA_COMMENT_RUNNER_ADVANCE");
                    break;
                case Runners.B_2:
                    if (nextRunners == Runners.B_3)
                        contents.Add("PA_COMMENT_RUNNER_ADVANCE");
                    break;
                case Runners.B_12:
                    if (nextRunners == Runners.B_23)
                        contents.Add("PA_COMMENT_RUNNER_ADVANCE");
                    break;
            }
        }
        // With an error recorded, a hit plus an error gets one remark, and an error with no putout
        // gets another.
        if (Fielding.CountE(pa.result.fieldings) > 0) {
            if (pa.result.code.IsH()) {
                contents.Add("PA_COMMENT_ONE_HIT_ONE_ERROR");
            }
            if (PO == 0) {
                contents.Add("PA_COMMENT_ERROR");
            }
        }
        if (pa.result.code == PaResultCode.GO) {
            if (cutscene.Running != null && cutscene.Running.IsOut) {
                contents.Add("PA_COMMENT_GO");
            }
        }
        // Random.Range(int, int) excludes the upper bound, so every collected remark has an equal
        // chance.
        if (contents.Count > 0) {
            return contents[UnityEngine.Random.Range(0, contents.Count)];
        }
        return null;
    }

    /// <summary>
    /// Classifies a fly-out cutscene. Only the listed shallow and high cutscenes are named. Every
    /// other cutscene, including non-fly ones, reports DEEP.
    /// </summary>
    private static string GetAOType(IngameCutScenes cutscene) {
        switch (cutscene) {
            case IngameCutScenes.Fly_CF_Shallow:
            case IngameCutScenes.Fly_RF_Shallow:
            case IngameCutScenes.Fly_LF_Shallow:
                return "SHALLOW";
            case IngameCutScenes.Fly_CF_High:
            case IngameCutScenes.Fly_RF_High:
            case IngameCutScenes.Fly_LF_High:
                return "HIGH";
            default:
                return "DEEP";
        }
    }

    /// <summary>
    /// Builds commentary for a play shown as a single cutscene, appending keys to comments. delay
    /// is set only for home runs. The caller passes it to Play's delay slot, so the whole entry
    /// starts that much later.
    /// </summary>
    private void OnOneCutscene(IngameCutSceneWithText cutscene, List<string> comments, out float delay) {
        delay = 0;
        CutSceneTypes type = cutscene.CutScene.GetCutSceneType();
        switch (type) {
            case CutSceneTypes.PFO:
                comments.Add("BATTING_COMMENT_PFO");
                // GetPaResultComment may return null. The null is added as is, and GetVoiceClip
                // returns no clip for it, so Caster skips it.
                comments.Add(this.GetPaResultComment(cutscene));
                break;
            case CutSceneTypes.AO: {
                var comment = this.GetPaResultComment(cutscene);
                // A fly out with no fitting situation remark gets a single result line. Otherwise
                // it gets a batting line followed by the situation remark.
                if (string.IsNullOrEmpty(comment))
                    comments.Add(string.Format("RESULT_COMMENT_AO_{0}", GetAOType(cutscene.CutScene)));
                else {
                    comments.Add(string.Format("BATTING_COMMENT_AO_{0}", GetAOType(cutscene.CutScene)));
                    comments.Add(comment);
                }
            } break;
            case CutSceneTypes.HR: {
                // count is the runners on base plus the batter. The walk-off check asks whether
                // the home side, batting in the 9th or later, passes the away score with these
                // runs.
                var count = this.ingameState.Runners.GetRunnerCount() + 1;
                comments.Add("HR");
                if (this.ingameState.Inning >= 9 && this.ingameState.Offense == HomeAway.HOME && this.ingameState.HomeLineScore.r + count > this.ingameState.AwayLineScore.r) {
                    comments.Add("COMMENT_WALKOFF_HR");
                } else {
                    // Otherwise the key names the run total, so a home run with two on gives HR_3.
                    comments.Add(string.Format("HR_{0}", this.ingameState.Runners.GetRunnerCount() + 1));
                }
                delay = 3.0f;
            } break;
            case CutSceneTypes.BB:
                comments.Add(this.ingameState.IsRunnerExists(Runner.B1) ? "BB_RUNNER_AT_1B" : "BB");
                break;
            case CutSceneTypes.BaseFielding:
            // Only stolen bases and caught stealing are voiced here. Other base plays shown alone
            // stay silent.
            case CutSceneTypes.HomeIn: {
                if (cutscene.Running != null) {
                    switch (cutscene.Running.LastAdvanceBase) {
                        case AdvanceBase.SB:
                            comments.Add("SB");
                            break;
                        case AdvanceBase.CS:
                            comments.Add("CS");
                            break;
                    }
                }
            }
                break;
            case CutSceneTypes.H1:
                switch (cutscene.CutScene) {
                    case IngameCutScenes.H1_LF_Grounder:
                    case IngameCutScenes.H1_RF_Grounder:
                    case IngameCutScenes.H1_CF_Grounder:
                        comments.Add("RESULT_COMMENT_H1_GROUNDER");
                        break;
                    default:
                        comments.Add("RESULT_COMMENT_H1");
                        break;
                }
                break;
            default:
                // Any other type falls back to a result key named after the cutscene type. A
                // missing key is skipped silently at playback.
                comments.Add(string.Format("RESULT_COMMENT_{0}", cutscene.CutScene.GetCutSceneType()));
                break;
        }
    }

    /// <summary>
    /// Picks a remark for a runner shown in one cutscene of a multi-cutscene play, or returns null.
    /// Scoring runners are checked first, in priority order. If none of those matches, the check
    /// falls through to the out and safe rules below.
    /// </summary>
    private string GetRunningCutsceneComment(List<IngameCutSceneWithText> cutscenes, IngameCutSceneWithText cutscene) {
        var pa = this.ingameState.CurrentPA;
        var code = pa.result.code;
        var running = cutscene.Running;
        var index = cutscenes.IndexOf(cutscene);
        if (running == null) {
            return null;
        }
        if (running.r) {
            // runs counts scores in this cutscene. Runs from earlier cutscenes in the list are
            // added to offenseScore, so the score reflects the moment this cutscene shows.
            var runs = cutscene.Runnings.FindAll(run => run.r).Count;
            var offenseScore = this.ingameState.Offense != HomeAway.HOME ? this.ingameState.AwayLineScore.r : this.ingameState.HomeLineScore.r;
            var defenseScore = this.ingameState.Offense != HomeAway.HOME ? this.ingameState.HomeLineScore.r : this.ingameState.AwayLineScore.r;
            for (var i = 0; i < index; i++) {
                if (cutscenes[i].Runnings != null)
                    offenseScore += cutscenes[i].Runnings.FindAll(run => run.r).Count;
            }
            // Same walk-off test as for home runs: home side, 9th inning or later, and passing the
            // away score with these runs.
            var isWalkoffHitCondition = this.ingameState.Inning >= 9 && this.ingameState.Offense == HomeAway.HOME && offenseScore + runs > defenseScore;
            if (code == PaResultCode.IPHR && running.Runner == Runner.BR) {
                return "RUNNING_COMMENT_IPHR";
            }
            if (!EventMode) {
                if (isWalkoffHitCondition && code.IsH()) {
                    return "RUNNING_COMMENT_WALKOFF_HIT";
                }
                // Both sides scoreless before these runs marks the game's first run.
                if (offenseScore == 0 && defenseScore == 0) {
                    return "RUNNING_COMMENT_FIRST_RUN";
                }
                // Go-ahead run. For example, offense 3, defense 4 and runs 2: 3 <= 4 and 5 > 4.
                // With runs 1 instead, 3 + 1 == 4 gives the tying remark.
                if (offenseScore <= defenseScore && offenseScore + runs > defenseScore) {
                    return "RUNNING_COMMENT_AHEAD_RUN";
                }
                if (offenseScore + runs == defenseScore) {
                    return "RUNNING_COMMENT_TIE_RUN";
                }
            }
            // Tag-up results are voiced only for the destinations listed. Other destinations fall
            // through.
            switch (running.LastAdvanceBase) {
               case AdvanceBase.SB:
                   return "SB";
               case AdvanceBase.CS:
                   return "CS";
               case AdvanceBase.TU:
                   switch (running.Destination) {
                        case Base.H:
                               return "RUNNING_COMMENT_SF";
                       case Base.B3:
                               return "RUNNING_COMMENT_TAGUP_SAFE_3B";
                   }
                   break;
               case AdvanceBase.TUO:
                   switch (running.Destination) {
                       case Base.H:
                           return "RUNNING_COMMENT_TAGUP_OUT_HOME";
                   }
                   break;
            }
            // A tag play at home is called safe or out.
            if (cutscene.Fielding != null && running.Destination == Base.H) {
                switch (cutscene.Fielding.action) {
                    case FieldingAction.TR:
                    case FieldingAction.SO_TR:
                        return running.IsOut ? "RUNNING_COMMENT_TAG_OUT_HOME" : "RUNNING_COMMENT_TAG_SAFE_HOME";
                }
            }
        }
        if (running.IsOut) {
            // outs counts runners put out in this cutscene and every one before it, so the
            // double-play and triple-play remarks fire on the cutscene that records that out. For
            // example, GDP fires on the second out.
            var outs = 0;
            for (var i = 0; i <= index; i++) {
                var run = cutscenes[i].Running;
                if (run != null && run.IsOut) {
                    outs++;
                }
            }
            switch (code) {
                case PaResultCode.GO:
                    // A ground out where the batter is retired in the second cutscene. The first
                    // cutscene's fielder or grounder decides the remark.
                    if (running.Runner == Runner.BR && index == 1) {
                        if (cutscenes[0].Fielder == IngamePosition.B3)
                            return "RUNNING_COMMENT_GO_3B";
                        switch (cutscenes[0].CutScene) {
                            case IngameCutScenes.Grounder_3B_Left:
                            case IngameCutScenes.Grounder_SS_Left:
                            case IngameCutScenes.Grounder_2B_Right:
                                return "RUNNING_COMMENT_GO_HARD";
                        }
                    }
                    break;
                case PaResultCode.GDP:
                    if (outs == 2)
                        return "RUNNING_COMMENT_GDP";
                    break;
                case PaResultCode.GTP:
                    if (outs == 3)
                        return "RUNNING_COMMENT_GTP";
                    break;
                case PaResultCode.LDP:
                    if (outs == 1)
                        return "RUNNING_COMMENT_LDP";
                    break;
                case PaResultCode.LTP:
                    if (outs == 2)
                        return "RUNNING_COMMENT_LTP";
                    break;
            }
        } else {
            switch (code) {
                case PaResultCode.FC:
                case PaResultCode.SHFC:
                    // A fielder's choice is voiced only on the play's last cutscene.
                    if (index == cutscenes.Count - 1)
                        return "RUNNING_COMMENT_FC";
                    break;
                case PaResultCode.IFH:
                    if (running.Runner == Runner.BR)
                        return "RUNNING_COMMENT_IFH";
                    break;
            }

        }
        return null;
    }


    /// <summary>
    /// Gives the main remark for one cutscene of a multi-cutscene play, based on its type and the
    /// play's result code. Returning null lets OnCutscene try its fallbacks.
    /// </summary>
    private string GetCutsceneComment(List<IngameCutSceneWithText> cutscenes, IngameCutSceneWithText cutscene) {
        var cutsceneType = cutscene.CutScene.GetCutSceneType();
        switch (cutsceneType) {
            case CutSceneTypes.AO:
                return string.Format("BATTING_COMMENT_AO_{0}", GetAOType(cutscene.CutScene));
            case CutSceneTypes.GO:
                switch (this.ingameState.CurrentPA.result.code) {
                    case PaResultCode.GDP:
                    case PaResultCode.GTP:
                        // Double and triple plays are voiced from the player's side. For example,
                        // a GDP while the player is fielding gives BATTING_COMMENT_GDP_DEFENSE.
                        return string.Format("BATTING_COMMENT_{0}_{1}", this.ingameState.CurrentPA.result.code, this.playerTurn != this.ingameState.Offense ? "DEFENSE" : "OFFENSE");
                    default:
                        return string.Format("BATTING_COMMENT_{0}", this.ingameState.CurrentPA.result.code);
                }
            case CutSceneTypes.HR:
                // Home runs in a longer sequence get no main remark here. OnCutscene then tries
                // the fallbacks.
                return null;
            case CutSceneTypes.BB:
                return this.ingameState.IsRunnerExists(Runner.B1) ? "BB_RUNNER_AT_1B" : "BB";
            case CutSceneTypes.BaseFielding:
            case CutSceneTypes.HomeIn:
                return GetRunningCutsceneComment(cutscenes, cutscene);
            case CutSceneTypes.HE:
                if (this.ingameState.CurrentPA.result.code == PaResultCode.H1)
                    return "BATTING_COMMENT_H1";
                return "BATTING_COMMENT_XBH";
            default: {
                var key = string.Format("BATTING_COMMENT_{0}", cutscene.CutScene.GetCutSceneType());
                // The fallback key is returned only if the table defines it.
                if (voiceFiles.ContainsKey(key))
                    return key;
            } break;
        }
        return null;
    }

    /// <summary>
    /// Lowest-priority runner remark. OnCutscene uses it only when nothing is queued or playing. It
    /// covers narrow-margin runs, which runner scored, extra-base outs, and safe or out calls.
    /// </summary>
    private string GetSkippableCutsceneComment(List<IngameCutSceneWithText> cutscenes, IngameCutSceneWithText cutscene) {
        var pa = this.ingameState.CurrentPA;
        var running = cutscene.Running;
        var index = cutscenes.IndexOf(cutscene);
        if (running == null) {
            return null;
        }
        if (running.r) {
            var runs = cutscene.Runnings.FindAll(run => run.r).Count;
            var offenseScore = this.ingameState.Offense != HomeAway.HOME ? this.ingameState.AwayLineScore.r : this.ingameState.HomeLineScore.r;
            var defenseScore = this.ingameState.Offense != HomeAway.HOME ? this.ingameState.HomeLineScore.r : this.ingameState.AwayLineScore.r;
            for (var i = 0; i < index; i++) {
                if (cutscenes[i].Runnings != null)
                    offenseScore += cutscenes[i].Runnings.FindAll(run => run.r).Count;
            }
            // A run that still leaves the offense 1 to 3 behind. For example, offense 2, defense 6
            // and runs 1 gives 3 < 6 with a gap of 3.
            if (offenseScore + runs < defenseScore && defenseScore - offenseScore - runs <= 3) {
                return "RUNNING_COMMENT_CHASE_RUN";
            }
            // The offense already led by 1 to 3 before these runs.
            if (offenseScore > defenseScore && offenseScore - defenseScore <= 3) {
                return "RUNNING_COMMENT_ADD_RUN";
            }
            // Otherwise the scoring remark is chosen by the base the first listed scoring runner
            // started from.
            running = cutscene.Runnings[0];
            switch (running.Runner) {
                case Runner.B1:
                    return "RUNNING_COMMENT_HOME_IN_1B";
                case Runner.B2:
                    return "RUNNING_COMMENT_HOME_IN_2B";
                case Runner.B3:
                    return "RUNNING_COMMENT_HOME_IN_3B";
            }
       }
        if (running.LastAdvanceBase == AdvanceBase.XBO) {
            return "RUNNING_COMMENT_XBO";
        }
        // Safe runners: the batter on a double gets a plain safe call. Anyone else gets the
        // close-play remark.
        if (!running.IsOut) {
            if (pa.result.code == PaResultCode.H2 && running.Runner == Runner.BR) {
                return "RUNNING_COMMENT_SAFE";
            }
            return "RUNNING_COMMENT_TOUGH_SAFE";
        } else {
            if (cutscene.Fielding != null) {
                switch (cutscene.Fielding.action) {
                    case FieldingAction.FP:
                        return "RUNNING_COMMENT_FORCE_OUT";
                    case FieldingAction.TR:
                    case FieldingAction.SO_TR:
                        return "RUNNING_COMMENT_TAG_OUT";
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Entry point for each cutscene as it is shown. A single-cutscene play goes through
    /// OnOneCutscene, which may queue several keys. For longer plays, at most one remark is queued
    /// per cutscene, chosen by falling back from the main remark to the plate-appearance summary
    /// and then to the skippable runner remark.
    /// </summary>
    public void OnCutscene(List<IngameCutSceneWithText> cutscenes, IngameCutSceneWithText cutscene) {
        try {
            var interval = 0f;
            var comments = new List<string>();
            var bunt = false;
            if (ingameState != null && ingameState.CurrentPA != null && ingameState.CurrentPA.result != null && ingameState.CurrentPA.result.batting != null)
                bunt = ingameState.CurrentPA.result.batting.swing == Swing.BUNT;

            if (cutscenes.Count == 1) {
                this.OnOneCutscene(cutscene, comments, out interval);
            } else {

                var comment = this.GetCutsceneComment(cutscenes, cutscene);
                if (string.IsNullOrEmpty(comment))
                {
                    // The plate-appearance summary is tried only on the last cutscene, so it is
                    // spoken once the play is complete.
                    if (cutscenes.IndexOf(cutscene) == cutscenes.Count - 1)
                    {
                        comment = this.GetPaResultComment(cutscene);
                    }
                }
                if (string.IsNullOrEmpty(comment))
                {
                    // The skippable remark is added only when the queue is empty, so it never
                    // delays more important lines.
                    if (!this.IsPlaying)
                        comment = this.GetSkippableCutsceneComment(cutscenes, cutscene);
                }
                if (!string.IsNullOrEmpty(comment))
                    comments.Add(comment);
            }
            if (comments.Count > 0)
                Play(comments, false, 0, interval);
        } catch (Exception e) {
            Debug.LogException(e);
        }
    }

    public void OnScore() {

    }

    /// <summary>
    /// One queued entry. delay is waited once before the first key, and interval after each key
    /// that played a clip.
    /// </summary>
    private class Voices {
        public float delay;
        public List<string> keys;
        public float interval;
    }
}
