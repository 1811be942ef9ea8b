/*
 * Debug camera that reparents itself under the chosen transform at start and keeps its viewport
 * rect equal to RectangleOnScreen.
 */
using UnityEngine;

public class DEBUGChaseCamera : MonoBehaviour {

	[Tooltip("We'll make this object our chase camera's parent, when we start the game.")]
	public Transform ParentToClaimOnStart;
	[Tooltip("Where this camera will appear onscreen.")]
	public Rect RectangleOnScreen;

	void Start ()
	{
		transform.parent =  ParentToClaimOnStart;
	}

	void Update ()
	{
		// The rect is reapplied only when it has changed.
		if (GetComponent<Camera>().rect != RectangleOnScreen) GetComponent<Camera>().rect = RectangleOnScreen;
	}

}
