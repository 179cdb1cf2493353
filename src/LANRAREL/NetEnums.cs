/*
 * Event codes, protocol type identifiers and message constants for the network layer.
 */
namespace LANRAREL
{
	public enum EVENT
	{
		EVENT_ADDSESSION = 1,
		EVENT_DELSESSION = 2,
		EVENT_ABORTSESSION = 3,
		EVENT_PINGRETURN = 4,
		EVENT_DISCONNECT = 5,
		EVENT_DECODEERR = 6,
		EVENT_MARSHALDATA = 7,
		EVENT_LINKBROKEN = 8,
		EVENT_DISCONNECT_ACTIVE = 100
	}

	public enum NetProtocolType
	{
		PROTOCOL_GAMEDATASEND = 34,
		PROTOCOL_MARSHALDATA = 56,
		PROTOCOL_KEEPALIVE = 90,
		PROTOCOL_CHALLENGE = 1,
		PROTOCOL_KEYEXCHANGE = 2
	}

	public enum WM
	{
		/// <summary>
		/// Matches the Win32 WM_USER base; the other two values sit 100 and 101 above it.
		/// </summary>
		WM_USER = 1024,
		WM_IOEVENT = 1124,
		WM_IOPROTOCOL = 1125
	}
}
