// What ServerFinder answers: a server to connect to, or why none was found
public class FindServerResult
{
	public string Error { get; set; }
	public MultiplayerServerConnectionInfo ConnectionInfo { get; set; }
}
