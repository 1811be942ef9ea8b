/*
 * Debug toggle that keeps exactly one object in a list active. It advances on F1, or on PS4 on
 * joystick button 8, and labels the active object on screen.
 */
using UnityEngine;
using BradaNo.Tools;

public class DEBUGCycleObjects : MonoBehaviour
{
	[SerializeField]
	private GameObject[] cyclingDebugObjects;
	private int cycledObjectIndex;
	private int CycledObjectIndex
	{
		get { return cycledObjectIndex; }
		// The modulo wraps past the end: with three objects, index 2 plus one becomes 3 % 3 = 0.
		set
		{
			// With no objects, the index stays 0 and nothing is toggled.
			if (cyclingDebugObjects == null || cyclingDebugObjects.Length == 0)
			{
				this.cycledObjectIndex = 0;
				return;
			}
			// index out of range? start at zero.
			this.cycledObjectIndex = value % cyclingDebugObjects.Length;
			// turn on/off the correct items
			for (int i = 0; i < cyclingDebugObjects.Length; i++)
			{
				cyclingDebugObjects[i].SetActive(i == this.cycledObjectIndex);
			}
		}
	}

	void Awake()
	{
		// start at zero.
		CycledObjectIndex = 0;
	}

	void Update()
	{
		if (Application.platform == RuntimePlatform.PS4)
		{
			if (Input.GetKeyDown(KeyCode.JoystickButton8))
			{
				CycledObjectIndex++;
			}
		}
		else if (Input.GetKeyDown(KeyCode.F1))
		{
			CycledObjectIndex++;
		}
	}

	void OnGUI()
	{
		if (cyclingDebugObjects != null && cyclingDebugObjects.Length > 0)
		{
			var destination = cyclingDebugObjects[CycledObjectIndex];
			GUILayout.Label("Enabled debug object: " + destination.NullSafeName());
		}
	}
}
