/*
 * Close status codes stored as ushort: protocol codes from 1000 with 1004 absent, and application
 * codes starting at 4000.
 */
namespace Valvador.WebSocket
{		
	public enum WebSocketStatusCodes : ushort
	{
		// 1000-1999 Standard Defined Codes
		Normal				= 1000,
		GoingAway			= 1001,
		ProtocolError		= 1002,
		Unsupported			= 1003,
		NoStatus			= 1005,
		Abnormal			= 1006,
		InconsistentData	= 1007,
		ViolatePolicy		= 1008,
		TooLarge			= 1009,
		
		// 4000-4999 Driver/Custom Defined Codes
		ClientError			= 4000,
		UncleanClose		= 4001
	}
}
