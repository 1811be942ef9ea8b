using UnityEngine;
using UnityEngine.Networking;

public partial class Player_SyncRotation : NetworkBehaviour
{
	#region SyncVars
	public float NetworksyncPlayerRotationZ
	{
		get { return syncPlayerRotationZ; }
		set { SetSyncVar(value, ref syncPlayerRotationZ, 2u); }
	}
	#endregion
}
