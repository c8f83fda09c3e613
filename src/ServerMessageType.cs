/// <summary>
/// The first byte of every message to the game server.
/// </summary>
public enum ServerMessageType
{
	Event
}
