/// <summary>
/// Data for one sound table entry: file name, sound type and bundle flag.
/// </summary>
public class SoundTableProperty
{
	public bool bundle;

	public string filename;

	public SoundType type;
}
