// Stand-in for Unity's UnityEngine.Networking.NetworkIdentity: the component that gives an object its network id
// once the server spawns it, and tells whose player it is.
namespace UnityEngine.Networking
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal NetworkInstanceId id;
        internal NetworkConnection owner;
        internal bool localPlayer;

        public NetworkInstanceId netId { get { return id; } }

        internal bool isServer { get { return NetworkServer.active && !id.IsEmpty(); } }

        internal override void DestroyNow()
        {
            if (!isDestroyed)
            {
                NetworkServer.Forget(this);
            }
            base.DestroyNow();
        }
    }
}
