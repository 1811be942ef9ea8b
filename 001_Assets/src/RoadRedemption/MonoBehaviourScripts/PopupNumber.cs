using UnityEngine;
using RUL;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

// script used to create little "+5 Health!" or "200$!" popups that appear when you eat chubs or kill a person
public class PopupNumber : MonoBehaviour {
 
	//---STATIC VARIABLES---//
	private const float FadeOutDuration = 2f;                                                                // how long our popup icon lives before it self-destructs

    public static UnityEngine.Color32 nitroPopupColor = new UnityEngine.Color32(32, 211, 236, 255);

	//---our GUI Elements---//
	[SerializeField]
	[Tooltip("Our uGUI text object that displays the actual text of our popup")]
	private UILabel UI_text;
	
	//---FLOATING UP VARIABLES---//
	
	private float momentFadeOutStarted;
	
	[Tooltip("The speed that the icon will slowly float up toward the sky.")]
	[SerializeField]
	private float FloatUpwardSpeed = 0.1f;

    void Awake()
    {
        RROverseer.TearingDownScene += this.SceneTeardownHandler;
    }

	// Update is called once per frame
	void Update () 
	{
		if(gameObject != null)
		{
			// pull our fade out start moment back a little every frame
			momentFadeOutStarted -= Time.fixedDeltaTime;
		
			if(Time.time > momentFadeOutStarted + FadeOutDuration) // time to self-destruct
			{
				Destroy(gameObject);
			}
			else
			{
				// The speed is applied per frame, not per second.
				transform.localPosition += FloatUpwardSpeed*Vector3.up;
			}
		}
		
	}

    void OnDestroy()
    {
        RROverseer.TearingDownScene -= this.SceneTeardownHandler;
    }

	/* 
	 * Create a new popup to inform the player who just collected an item / defeated an enemy what he just get (how much Cash/Health/Pistol/Round/whatever)
	 * 
	 * Parameters:
	 * 
	 * 		popupCreationPoint = where the popup should appear
	 *  	textToDisplay = what text would you like to display?
	 *  	textColor = the color of the displayed text
	 *  	letTextMeshPersistLonger = whether the popup should float up more slowly
	 */
	public static void CreateNewPopup(Vector3 popupCreationPoint, string textToDisplay, Color textColor, bool letTextMeshPersistLonger = false)
	{
		// create our new numerical text popup
		// create floating text object
        GameObject newPopupObj = MonoBehaviour.Instantiate(GUIManager.StoreMenu.floatingNumberPrefab, popupCreationPoint, Quaternion.identity) as GameObject;
		newPopupObj.SetActive(true);
		
		//---INITIALIZE FLOATING TEXT---//

		PopupNumber createdPopup = newPopupObj.GetComponent<PopupNumber>();

        createdPopup.UI_text.text = textToDisplay;
        createdPopup.UI_text.color = textColor;
        
		createdPopup.momentFadeOutStarted = Time.time;
		
		// Passing true keeps the world position when parenting; scale and rotation are then reset
		// in the camera's local space.
		newPopupObj.transform.SetParent(GUIManager.GUICamera.transform, true);
		newPopupObj.transform.localScale = Vector3.one;
		newPopupObj.transform.localRotation = Quaternion.identity;
		
		if(letTextMeshPersistLonger)
		{
			// Halves the per-frame rise.
			createdPopup.FloatUpwardSpeed = 0.05f;
		}
	}

	/// <summary>
	/// Facing is copied before parenting so the popup starts aligned with the pivot.
	/// </summary>
	public void GluePopupToPlayerCamera(RRActor actor)
	{
		PlayerCameraPivot cameraPivotScript = actor.UnchangingElements.myCameraPivot;
		if(cameraPivotScript != null)
		{
			Transform cameraPivotT = cameraPivotScript.transform;
			
			// always face forward (prevents turning upside down if the camera rotatee rot.x -> 90)
			this.transform.forward = cameraPivotT.forward;
			
			this.transform.SetParent(cameraPivotT);
		}
		else
		{
			PDLogger.LogWarning(this, "Attempting to glue a 3d popup to an actor that doesn't have a camera pivot!");
		}
	}

	public void Initialize(string text)
	{
		momentFadeOutStarted = Time.time;
		UI_text.text = text;
	}

    private void SceneTeardownHandler()
    {
        // Unity's null check is false once the object is destroyed, covering a teardown that fires
        // before OnDestroy unsubscribes.
        if (this != null)
        {
            Destroy(this.gameObject);
        }
    }
}
