/*
 * Describes one player's fixed profile, read from JSON through LitJson's short keys and kept by
 * Unity through serialized fields. Sub position, pitch form and hit form can be absent, so each is
 * exposed as a nullable property over a plain enum backing field that uses a NULL member for "no
 * value". The birth time is likewise exposed as a DateTime over a stored millisecond count.
 * Read-only properties marked JsonIgnore work out the display name and the top pitch velocity, and
 * GetPositionGrade picks the grade for a lineup slot from the main position or the sub position.
 */
using System;
using System.Collections.Generic;
using Valvador.LitJson;
using UnityEngine;

namespace HRBall.DataModel
{
    [Serializable]
    public class PlayerOrigin
    {
        [JsonProperty("poi")] public long playerOriginId;
        [JsonProperty("psc")] public int personCode;
        [JsonProperty("dbt")] public int debut;
        [JsonProperty("ssn")] public Season season;
        [JsonProperty("ogn")] public TeamOrigin teamOrigin;
        [JsonProperty("odb")] public bool oldBoy;
        [JsonProperty("frn")] public bool foreigner;
        [JsonProperty("pgr")] public PositionGroup positionGroup;
        [JsonProperty("bnm")] public string backNumber;
        [JsonProperty("grd")] public PlayerGrade grade;
        [JsonProperty("nme")] public string name;
        [JsonProperty("als")] public string alias;
        [JsonProperty("mps")] public Position mainPosition;
        [JsonProperty("mpg")] public PositionGrade mainPositionGrade;
        /// <summary>
        /// The backing field Unity serializes for the sub position, holding Position.NULL when the
        /// player has none.
        /// </summary>
        [SerializeField] private Position _subPosition;
        // ReSharper disable once InconsistentNaming
        [JsonProperty("spg")] public PositionGrade subPositionGrade;

        /// <summary>
        /// The nullable view over _subPosition: NULL reads as null, and assigning null stores NULL,
        /// so the two forms always convert back and forth.
        /// </summary>
        [JsonProperty("sps")]
        public Position? subPosition
        {
            get { return _subPosition == Position.NULL ? null : (Position?) _subPosition; }
            set { _subPosition = value == null ? Position.NULL : value.Value; }
        }

        [JsonProperty("pch")]
        public PitchHand pitchHand;

        /// <summary>
        /// The backing field for the pitch form, using PitchForm.NULL for "none" in the same way as
        /// _subPosition.
        /// </summary>
        [SerializeField] private PitchForm _pitchForm;

        [JsonProperty("pcf")]
        public PitchForm? pitchForm
        {
            get { return _pitchForm == PitchForm.NULL ? null : (PitchForm?) _pitchForm; }
            set { _pitchForm = value == null ? PitchForm.NULL : value.Value; }
        }

        [JsonProperty("hth")]
        public HitHand hitHand;

        /// <summary>
        /// The backing field for the hit form, using HitForm.NULL for "none".
        /// </summary>
        [SerializeField] private HitForm _hitForm;

        [JsonProperty("htf")]
        public HitForm? hitForm
        {
            get { return _hitForm == HitForm.NULL ? null : (HitForm?) _hitForm; }
            set { _hitForm = value == null ? HitForm.NULL : value.Value; }
        }

        [JsonProperty("dab")]
        public PlayerAbility defaultAbility;

        [JsonProperty("pab")]
        public List<PitchingAbility> pitchingAbilities;

        [JsonProperty("age")] public int age;
        [JsonProperty("skc")] public SkinColor skinColor;
        [JsonProperty("bdt")] public BodyType bodyType;
        [JsonProperty("hgt")] public int height;
        [JsonProperty("wgt")] public int weight;
        [JsonProperty("mvp")] public bool mvp;

        [JsonProperty("roy")]
        public bool rookieOfTheYear;

        [JsonProperty("hsc")] public int highSchoolCode;
        [JsonProperty("cgc")] public int collegeCode;
        [JsonProperty("lgu")] public League league;
        [JsonProperty("csk")] public List<int> comboSkills;

        [JsonProperty("gct")]
        public PlayerGrowthType[] playerGrowthCandidateTypes;

        /// <summary>
        /// The birth time is stored as milliseconds since the Unix epoch so that Unity can
        /// serialize it as a long.
        /// </summary>
        [SerializeField] private long _birthDtm;

        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The getter adds the stored milliseconds to the UTC epoch and converts the result to
        /// local time; for example, 86,400,000 gives one day after the epoch, shown in local time.
        /// The setter subtracts the epoch converted to local time, mirroring the getter.
        /// </summary>
        [JsonProperty("btd")]
        public DateTime birthDtm
        {
            get { return epoch.AddMilliseconds(_birthDtm).ToLocalTime(); }
            set { _birthDtm = (long) (value - epoch.ToLocalTime()).TotalMilliseconds; }
        }

        [JsonIgnore]
        public bool IsAnonymous
        {
            // A non-empty alias marks the player as anonymous; both null and "" count as no alias.
            get { return !string.IsNullOrEmpty(alias); }
        }

        [JsonIgnore]
        public string DisplayName
        {
            // Shows the alias when there is one and falls back to the real name otherwise.
            get { return IsAnonymous ? alias : name; }
        }

        [JsonIgnore]
        public int MaxPitchVelocity
        {
            // Returns the highest velocity found in pitchingAbilities, for example 152 for
            // velocities 140, 152 and 135. A null or empty list gives 0, and so does a list whose
            // velocities are all 0 or less, because the running maximum starts at 0.
            get
            {
                int maxVelocity = 0;
                if (pitchingAbilities != null)
                {
                    foreach (PitchingAbility ability in pitchingAbilities)
                    {
                        if (maxVelocity < ability.velocity)
                        {
                            maxVelocity = ability.velocity;
                        }
                    }
                }
                return maxVelocity;
            }
        }

        /// <summary>
        /// Checks the main position first, so when both positions fit the slot, the main grade
        /// wins. The sub position is tried only when it is set, and NONE is returned when neither
        /// position fits.
        /// </summary>
        public PositionGrade GetPositionGrade(LineupPosition lineupPosition)
        {
            if (lineupPosition.IsFit(mainPosition))
            {
                return mainPositionGrade;
            }
            if (subPosition != null && lineupPosition.IsFit(subPosition.Value))
            {
                return subPositionGrade;
            }
            return PositionGrade.NONE;
        }
    }
}
