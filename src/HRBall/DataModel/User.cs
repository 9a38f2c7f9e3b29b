using System;
using System.Collections.Generic;
using Valvador.Data;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel
{
    /// <summary>
    /// Account data, currencies and tutorial state as sent by the server.
    /// </summary>
    public partial class User
    {
        [JsonProperty("uid")]
        public long id;

        [JsonProperty("mcd")]
        public string memberCode;

        [JsonProperty("ntc")]
        public int normalTradeCount;

        [JsonProperty("gld")]
        public int gold;

        [JsonProperty("dmd")]
        public int diamond;

        /// <summary>
        /// Free and paid diamonds are kept apart from diamond, and nothing here sums them.
        /// </summary>
        [JsonProperty("fdm")]
        public int freeDiamond;

        [JsonProperty("pdm")]
        public int paidDiamond;

        [JsonProperty("bal")]
        public int ball;

        /// <summary>
        /// Stored as an absolute time so the value keeps counting down between server updates. JSON
        /// "brs" goes through this setter.
        /// </summary>
        [JsonProperty("brs")]
        public int ballGenerateRemainSeconds
        {
            get
            {
                // Returns -1 when there is no pending generation or balls are already at
                // maxBallCount.
                if (ballGenerateTime.HasValue && ball < maxBallCount)
                {
                    // Rounds up and stops at 0. For example, 12.3 s left shows 13, and a past time
                    // shows 0.
                    return Mathf.Max(Mathf.CeilToInt((float)(ballGenerateTime.Value - DateTime.Now).TotalSeconds), 0);
                }
                return -1;
            }
            set
            {
                // A negative value means no generation is pending and clears the stored time.
                if (value >= 0)
                {
                    ballGenerateTime = DateTime.Now.AddSeconds(value);
                }
                else
                {
                    ballGenerateTime = null;
                }
            }
        }

        [JsonProperty("mbc")]
        public int maxBallCount;


        [JsonProperty("bct")]
        public int ballChargeTicket;

        [JsonProperty("frs")]
        public int ballFullGenerateRemainSeconds;

        [JsonProperty("rco")]
        public int rankingCoin;

        [JsonProperty("mpl")]
        public int maxPlayerLocker;

        [JsonProperty("lpl")]
        public int maxLimitPlayerLocker;

        /// <summary>
        /// Nullable, so an absent "pcr" stays null.
        /// </summary>
        [JsonProperty("pcr")]
        public PurchaseRated? purchaseRated;

        [JsonProperty("ttr")]
        public TutorialStep tutorialStep;

        [JsonProperty("ttg")]
        public List<TutorialTrigger> tutorialTriggers;

        [JsonProperty("flc")]
        public bool firstLoginAfterCbt;


        /// <summary>
        /// Client-only value that is never serialized.
        /// </summary>
        [JsonIgnore]
        public int loginType;

        /// <summary>
        /// How many times the locker may still be changed; the locker replies carry it.
        /// </summary>
        [JsonProperty("mcl")]
        public int maxChangeLocker;

        [JsonIgnore]
        public long userId
        {
            get { return id; }
        }

        [JsonIgnore]
        /// <summary>
        /// The server time (seconds since 1970) of the user's last ranking record; a device clock
        /// behind it is refused at sign-in.
        /// </summary>
        public long rankTime;

        /// <summary>
        /// True once the tutorial is past the given step.
        /// </summary>
        public bool IsCompleteTutorialStep(int step)
        {
            return IsCompleteTutorial || (int)tutorialStep >= step;
        }

        public bool IsCompleteTutorial
        {
            get { return tutorialStep == TutorialStep.FINISH; }
        }

        /// <summary>
        /// Takes the balls a game used off the count the client shows until the next sync.
        /// </summary>
        public void SubBall(int count)
        {
            ball -= count;
        }

        public void SubBallChargeTicket(int count)
        {
            ballChargeTicket -= count;
        }

        /// <summary>
        /// Stores this user as the data source's "/user", so the views bound to it redraw after the
        /// field was replaced directly.
        /// </summary>
        public void UpdateUser()
        {
            DataSource.Instance.SetDataValue("/user", this);
        }

        private DateTime? ballGenerateTime;

    }

    /// <summary>
    /// User paired with their team summary.
    /// </summary>
    public class UserData
    {
        public User user;
        public Team team;
    }
}
