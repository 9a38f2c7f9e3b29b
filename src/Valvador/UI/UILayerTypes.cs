/*
 * Names six UI layers, from Default and Background through Popup.
 */
namespace Valvador.UI
{
	public enum UILayerTypes
	{
		Default,
		Background,
		View,
		Header,
		Footer,
		Popup
	}
}
