/*
 * Frame opcodes stored as bytes; values from 0x8 up are control frames, and lower values carry
 * data.
 */
namespace Valvador.WebSocket
{
	public enum WebSocketOpcodes : byte
	{
		Continuation	= 0x0,
		Text			= 0x1,
		Binary			= 0x2,
		ConnectionClose	= 0x8,
		Ping			= 0x9,
		Pong			= 0xA
	}
}
