using UnityEngine;

public class DEBUGtrailerWaypointPath : MonoBehaviour {

	// A path for our trailer vehicles to drive along: the transforms, in order. If it's left empty, we'll use our children, in order.

	[Tooltip("The waypoints of this path, in the order they'll be driven to. Leave it empty to use this object's children.")]
	public Transform[] waypointPath;

	private void Awake(){
		if (waypointPath == null || waypointPath.Length == 0){
			waypointPath = new Transform[transform.childCount];
			for (int i=0; i<transform.childCount; i++){
				waypointPath[i] = transform.GetChild(i);
			}
		}
	}

	private void OnDrawGizmos(){
		if (waypointPath == null){
			return;
		}
		for (int i=0; i<waypointPath.Length - 1; i++){
			if (waypointPath[i] != null && waypointPath[i+1] != null){
				Gizmos.DrawLine(waypointPath[i].position, waypointPath[i+1].position);
			}
		}
	}
}
