using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script displays text to the user when they place down a c4 or grenadelauncher
/// explosive device. Its to warn the user of incoming explosions.
/// </summary>

public class ExplosiveCountdownText : MonoBehaviour {

	/// <summary>
	/// Must be assigned in the inspector; nothing in this class sets it.
	/// </summary>
	[Tooltip("Our uGUI text object that displays the actual text of our countdown")]
	public Text textElement;
}
