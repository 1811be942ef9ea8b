// Stand-in for Unity's UnityEngine.Networking.Match: MatchInfo describes a game found through Unity's
// matchmaking service. There is no such service here, so none is ever made (the game passes null).
namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        internal MatchInfo() { }
    }
}
