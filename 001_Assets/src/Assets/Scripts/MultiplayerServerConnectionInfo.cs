// Where a found game server listens, and how full it is
public class MultiplayerServerConnectionInfo
{
	public string IpAddress { get; set; }
	public int PortNumber { get; set; }
	public int NumberOfPlayers { get; set; }
	public int MaxNumberOfPlayers { get; set; }
}
