using UnityEngine;
using UnityEngine.Networking;

public partial class Player_SyncPosition : RRNetworkBehaviour
{
    #region SyncVars
    public Vector3 NetworksyncPosition
    {
        get { return syncPosition; }
        set { SetSyncVar(value, ref syncPosition, 1u); }
    }
    #endregion
}
