// Stand-in for the per-frame part of Unity's UNET (no such class in Unity): before Update, the client gets the
// RPCs queued last frame and learns a failed connect, a finished scene change is announced, and SyncVars are sent.
using UnityEngine.Networking;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static partial void NetworkStep()
        {
            NetworkClient.Step();
            NetworkManager.Step();
            NetworkServer.Step();
        }
    }
}
