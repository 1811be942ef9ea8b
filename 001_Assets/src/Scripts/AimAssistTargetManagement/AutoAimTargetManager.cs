using UnityEngine;
using BradaNo.Tools;


/// <summary>
/// This class does a lot of the work that's basically a mumbo-jumbo mess of spaghetti code, of figuring out currentAimAssist Targets.
/// </summary>
public class AutoAimTargetManager : MonoBehaviour {

	[System.NonSerialized]
	public PlayerCameraPivot cameraPivot;

	[System.NonSerialized]
	public DontHurtYourselfScript dontHurtYourself;
	
	// Use this for initialization
	void Start () {
		// cameraPivot is non-serialized, so other code must assign it before Start. If it is
		// missing, the collider is turned off and the whole object destroyed.
		if(cameraPivot == null){
			Debug.Log("Setup-No Camera pivot object found for our camera! Camera is not meant to be free-standing in a level. Disabling this script.", this.gameObject);
			this.GetComponent<Collider>().enabled = false;
			Destroy(this.gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		TAGAimAssistTarget potentialTarget = other.GetComponent<TAGAimAssistTarget>();
		if(potentialTarget != null) {
			
			//If the collider was not in the list of our self colliders... then
			if (!dontHurtYourself.selfColliders.Contains(other)) {
				// Linked helpers have no collider of their own to raise triggers, so they join the
				// candidate list together with this collider's transform.
				cameraPivot.NewPotentialAutoAimTarget(other.transform);
				
				AutoAimHelperScript helper = other.GetComponent<AutoAimHelperScript>();
				if (helper != null) {
					for (int i = 0; i < helper.linkedColliderLessHelpers.Length; i++) {
						cameraPivot.NewPotentialAutoAimTarget(helper.linkedColliderLessHelpers[i].transform);
					}
				}
			}
		}
	}
	/// <summary>
	/// Mirrors OnTriggerEnter so linked helpers leave the candidate list together with their
	/// collider.
	/// </summary>
	void OnTriggerExit(Collider other) {
		TAGAimAssistTarget potentialTarget = other.GetComponent<TAGAimAssistTarget>();
		if(potentialTarget != null) {
			
			cameraPivot.RemovePotentialAutoAimTarget(other.transform);

			AutoAimHelperScript helper = other.GetComponent<AutoAimHelperScript>();
			if (helper != null) {
				for (int i = 0; i < helper.linkedColliderLessHelpers.Length; i++) {
					cameraPivot.RemovePotentialAutoAimTarget(helper.linkedColliderLessHelpers[i].transform);
				}
			}
		}
	}
}
