/*
 * Popup results where each member is a distinct bit, so they combine, e.g. OK | Cancel = 3.
 */
using System;

namespace Valvador.UI
{
	[Flags]
	public enum PopupResults
	{
		None    = 0,
		OK      = 1,
		Cancel  = 2,
		Yes     = 4,
		No      = 8,
		Close   = 16,
	}
}
