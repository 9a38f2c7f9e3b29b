/*
 * Sound hooks for the big card; only PlayBurstSound plays a key.
 */
using UnityEngine;

public class GachaBigCardAnimation : MonoBehaviour
{
    #region Sound
    private void PlaySound01()
    {
    }

    private void PlaySound02()
    {
    }

    private void PlayBurstSound()
    {
        SoundManager.Instance.PlaySoundByKey("GACHA_SEVERAL_SHOWRANK");
    }
    #endregion
}
