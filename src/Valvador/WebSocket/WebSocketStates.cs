namespace Valvador.WebSocket
{
	/// <summary>
	/// Moves forward through these states in declared order; Closing waits for the peer's Close
	/// frame.
	/// </summary>
	public enum WebSocketStates : ushort
	{
		Connecting,		// Getting Handshake Parameters
		Handshaking,	// Sent GET and waiting for Handshake
		Open,			// Open connection
		Closing,		// Sent Close (0x8) and waiting receipt to confirm
		Closed			// CLOSED reason.
	}
}
