// Stand-in for Unity's UnityEngine.Networking.NetworkCRC: the table of network behaviour scripts and their
// channels that a client and server compare on connecting. Here the one process is both, so it always matches.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkCRC
    {
        internal static readonly Dictionary<string, int> scripts = new Dictionary<string, int>();

        public static void RegisterBehaviour(string name, int channel)
        {
            scripts[name] = channel;
        }
    }
}
