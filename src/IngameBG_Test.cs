/*
 * Builds a batter and a pitcher character in the scene from values set in the Inspector. Start
 * copies the test fields into two PlayerOrigin objects and both team fields, then calls
 * CreateCharacter twice. CreateCharacter reads those fields, so they must be filled first. Each
 * call instantiates a prefab, hands the origin to its Customize component and snaps the model onto
 * the matching anchor. Both characters share one body type, skin color and team.
 */
using UnityEngine;
using HRBall.DataModel;
using HRBall.Game;

public class IngameBG_Test : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab_Fat;
    [SerializeField]
    private GameObject prefab_Normal;
    [SerializeField]
    private Transform batterPos;
    [SerializeField]
    private Transform pitcherPos;

    //선수 오리진.
    private PlayerOrigin batterOrigin = new PlayerOrigin();
    private PlayerOrigin pitcherOrigin = new PlayerOrigin();

    //팀.
    [SerializeField]
    protected PitchForm testPitchForm;
    [SerializeField]
    protected PitchHand testPitchHand;
    [SerializeField]
    protected HitForm testHitForm;
    [SerializeField]
    protected HitHand testHitHand;
    [SerializeField]
    protected BodyType testBodyType;
    [SerializeField]
    protected SkinColor testSkinColor;
    [SerializeField]
    protected TeamOrigin testTeam;

    /// <summary>
    /// Start overwrites both defaults with testTeam before any character is created.
    /// </summary>
    private TeamOrigin batterTeam = TeamOrigin.CHIBA_LOTTE_MARINES;
    private TeamOrigin pitcherTeam = TeamOrigin.CHIBA_LOTTE_MARINES;

    //타자, 투수.
    private Batter batter;
    private Pitcher pitcher;

    void Start()
    {
        //타석 선수 정보.
        batterOrigin.hitHand = testHitHand;
        batterOrigin.hitForm = testHitForm;
        batterOrigin.bodyType = testBodyType;
        batterOrigin.skinColor = testSkinColor;
        batterTeam = testTeam;

        //마운드 선수 정보.
        pitcherOrigin.pitchForm = testPitchForm;
        pitcherOrigin.pitchHand = testPitchHand;
        pitcherOrigin.bodyType = testBodyType;
        pitcherOrigin.skinColor = testSkinColor;
        pitcherTeam = testTeam;

        //선수 생성.
        CreateCharacter(batterTeam, HomeAway.AWAY, CustomizeCharacterType.BATTER);
        CreateCharacter(pitcherTeam, HomeAway.HOME, CustomizeCharacterType.PITCHER);
    }

    /// <summary>
    /// The origin and team come from the fields for the chosen role, and homeAway is passed on to
    /// SetCustomize.
    /// </summary>
    protected void CreateCharacter(TeamOrigin preferedTeam, HomeAway homeAway, CustomizeCharacterType customizeType)
    {
        GameObject obj = null;

        Customize cus = null;

        switch (customizeType)
        {
            case CustomizeCharacterType.BATTER:

                // The three fat body types use prefab_Fat and the other three use prefab_Normal,
                // so a TALLFAT batter gets the fat model.
                switch (batterOrigin.bodyType)
                {
                    case BodyType.SMALLFAT:
                    case BodyType.NORMALFAT:
                    case BodyType.TALLFAT:                       
                            obj = Instantiate(prefab_Fat) as GameObject;
                        break;
                    case BodyType.SMALL:
                    case BodyType.NORMAL:
                    case BodyType.TALL:
                        obj = Instantiate(prefab_Normal) as GameObject;
                        break;
                }

                cus = obj.GetComponent<Customize>();

                // The batter's own origin goes in together with the pitcher's throwing hand.
                cus.SetCustomize(batterOrigin, batterTeam, homeAway, CustomizeCharacterType.BATTER, false, pitcherOrigin.pitchHand);

                // Assigning parent keeps the world position, so zeroing local position and
                // rotation afterwards puts the model exactly on the anchor.
                obj.transform.parent = batterPos;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                break;
            case CustomizeCharacterType.PITCHER:
                // The pitcher uses prefab_Normal whatever its body type.
                obj = Instantiate(prefab_Normal) as GameObject;
                cus = obj.GetComponent<Customize>();
                cus.SetCustomize(pitcherOrigin, pitcherTeam, homeAway, customizeType, false, pitcherOrigin.pitchHand);

                obj.transform.parent = pitcherPos;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                break;
        }
    }
}
