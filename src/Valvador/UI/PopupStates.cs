/*
 * Three popup lifecycle states: not yet opened, open, then closed.
 */
namespace Valvador.UI
{
	public enum PopupStates
	{
		NotOpen,
		Open,
		Closed
	}
}
