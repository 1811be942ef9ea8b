/*
 * Debug hook that plays named Animator states for the player's controller. Releasing
 * SecondaryNegative plays the left-stick string, and releasing SecondaryAffirmative plays the
 * right-stick string.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class DEBUGAnimTest : MonoBehaviour
{
	[Tooltip("Just write down the name of your Mecanim parameter here. That parameter with be triggered or set to true (if it's a bool) when the player pushes in on the left stick")]
	public string mecanimStateToTestLeftJoystick;
	[Tooltip("Just write down the name of your Mecanim parameter here. That parameter with be triggered or set to true (if it's a bool) when the player pushes in on the left stick")]
	public string mecanimStateToTestRightJoystick;

	public RRActorController myInputManager;
	/// <summary>
	/// Not serialized, so another script must assign it at runtime; until then each release only
	/// logs.
	/// </summary>
	[System.NonSerialized]
	public Animator animator;


	/// <summary>
	/// Turns the component off unless the controller is set and its actor is the player, so Update
	/// never runs for other actors.
	/// </summary>
	void Start()
	{
		//If the input manager isn't setup, or the associated actor isn't the player
		if (myInputManager == null || myInputManager.AssociatedActor == null || !myInputManager.AssociatedActor.IsPlayer)
		{
			//Disable the component
			enabled = false;
		}
	}

	void Update()
	{
		//If the input manager is setup
		if (myInputManager != null)
		{
			CheckForDebugInputs();
		}
		//Else disable the script
		else
		{
			// Disabling after the warning keeps it from repeating every frame.
			PDLogger.LogWarning(this, "Input manager isn't setup in our DEBUGanimTestScript!");
			enabled = false;
		}
	}

	void CheckForDebugInputs()
	{
		if (GUIInputManager.CurrentInput.actions.SecondaryNegative.Released)
		{
			if (animator)
			{
				// Animator.Play takes a state name, so the string must name a state rather than a
				// parameter.
				animator.Play(mecanimStateToTestLeftJoystick);
				PDLogger.Log(animator, "Attempting to test mecanim state " + mecanimStateToTestLeftJoystick);
			}
			else
			{
				PDLogger.Log(this, "The animator isn't setup on this object");
			}
		}

		if (GUIInputManager.CurrentInput.actions.SecondaryAffirmative.Released)
		{
			if (animator)
			{
				animator.Play(mecanimStateToTestRightJoystick);
				PDLogger.Log(animator, "Attempting to test mecanim state " + mecanimStateToTestRightJoystick);
			}
			else
			{
				PDLogger.Log(this, "The animator isn't setup on this object");
			}
		}
	}

}
