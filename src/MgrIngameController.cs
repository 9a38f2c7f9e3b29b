/*
 * Holds one manager per game mode and switches between them. CreateCharacters activates only the
 * manager whose mode matches the requested type and then waits for that manager's character setup.
 * SetActive shows or hides the in-game root and the 3D background together. Start adds an FPS
 * display in DEV or ALPHA builds when none exists.
 */
using System;
using System.Collections;
using UnityEngine;

public class MgrInGameController : MonoBehaviour
{
    [SerializeField] private HRBall.Game.MgrInGame mgrIngame;
    [SerializeField] private HRBall.Game.MgrInGame_Scenario mgrIngameScenario;
    [SerializeField] private HRBall.Game.MgrInGame_Tutorial mgrIngameTutorial;
    [SerializeField] private HRBall.Game.MgrMiniInGame mgrMiniInGame;
    [SerializeField] private GameObject ingameObject;
    [SerializeField] private GameObject background3D;
    [SerializeField] private GameObject prefab_HudFPS;
    

    private void Start()
    {
        // The FPS display is added only when the build phase text contains DEV or ALPHA.
        if (BuildPhaseSetting.Instance.displayText.Contains("DEV") ||
            BuildPhaseSetting.Instance.displayText.Contains("ALPHA"))
        {
            // The existing-instance check keeps the FPS display from being duplicated.
            if (FindObjectOfType(typeof(HUDFPS)) as HUDFPS == null)
            {
                Instantiate(prefab_HudFPS);
            }
        }
    }

    public void SetActive(bool bActive)
    {
        ingameObject.SetActive(bActive);
        background3D.SetActive(bActive);
    }

    public IEnumerator CreateCharacters(IngameType type)
    {
        // Each assigned manager's object is active only when its mode matches, so at most one
        // manager stays active.
        if (mgrIngame != null)
            mgrIngame.gameObject.SetActive(type == IngameType.League);
        if (mgrIngameScenario != null)
            mgrIngameScenario.gameObject.SetActive(type == IngameType.Scenario);
        if (mgrIngameTutorial != null)
            mgrIngameTutorial.gameObject.SetActive(type == IngameType.Tutorial);
        if (mgrMiniInGame != null)
            mgrMiniInGame.gameObject.SetActive(type == IngameType.Minigame);

        // Only the selected manager builds characters; a type outside the four cases builds none.
        switch (type)
        {
            case IngameType.League:
                yield return StartCoroutine(mgrIngame.InitCharacterObject());
                break;
            case IngameType.Scenario:
                yield return StartCoroutine(mgrIngameScenario.InitCharacterObject());
                break;
            case IngameType.Tutorial:
                yield return StartCoroutine(mgrIngameTutorial.InitCharacterObject());
                break;
            case IngameType.Minigame:
                yield return StartCoroutine(mgrMiniInGame.InitCharacterObject());
                break;
        }
    }
}
