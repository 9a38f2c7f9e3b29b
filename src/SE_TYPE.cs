/// <summary>
/// Sound effects played by type (SoundManager.PlaySe): each is the sound key of its name.
/// </summary>
public enum SE_TYPE
{
    MENU_INFO_007,
}
