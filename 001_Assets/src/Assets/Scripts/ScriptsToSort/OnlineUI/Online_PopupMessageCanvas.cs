using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup text shown either as a screen overlay or as world-space text glued to an actor's camera
/// pivot. It is destroyed after FadeOutDuration unless lastForever is set, and always on scene
/// teardown.
/// </summary>
public class Online_PopupMessageCanvas : MonoBehaviour {

    //how far away the camera needs to be for the indicator to begin scaling
    const float MinDistanceFromCameraToScale = 30f;
    const float IndicatorScaleMultiplier = 0.04f;

    [SerializeField]
    [Tooltip("Our uGUI text object that displays the actual text of our popup")] Text UI_textWorldSpace;
    [SerializeField]
    Text UI_textScreenOverlay;
    [SerializeField]
    Text UI_textGUIMessage;
    Text textForThisPopup;

    bool lastForever = false;
    bool followGameObject = false;
    Vector3 initialScale;

    public Text worldText;
    //lastForever can override this variable
    public float FadeOutDuration;
    float momentFadeOutStarted;

    void Awake() {
        // Subscribed in Awake and removed in OnDestroy so the static teardown event never keeps a
        // destroyed popup.
        RROverseer.TearingDownScene += SceneTeardownHandler;
    }

	// Use this for initialization
	void Start () {
        initialScale = this.transform.localScale;
	}

    void Update () {
        // Time is measured from momentFadeOutStarted, which is set at creation. Following popups
        // only rescale until that point.
        if (gameObject != null && !lastForever &&
           Time.time > momentFadeOutStarted + FadeOutDuration) {
            Destroy(gameObject);
        }

        else if (followGameObject) {
            UpdateScale();
        }
    }

    void OnDestroy() {
        RROverseer.TearingDownScene -= SceneTeardownHandler;
    }

    //arguably might be better to use a pool for these, but these aren't really many preexisting at any given time
    //and don't represent a significant performance issue
    public static Online_PopupMessageCanvas CreateNewPopup(Vector3 popupCreationPoint, RRActor actorToFollow, string textToDisplay, Color textColor, float textDuration,
        bool shouldLastForever = false, bool shouldFollowGameobject = false, bool isGUIText = false) {
        Online_PopupMessageCanvas popupTextObject = Instantiate(OnlineMultiplayerController.Instance.PopupMessagePrefab, popupCreationPoint, Quaternion.identity) as Online_PopupMessageCanvas;
        popupTextObject.lastForever = shouldLastForever;
        popupTextObject.followGameObject = shouldFollowGameobject;
        popupTextObject.FadeOutDuration = textDuration;

        //if this is a screen space canvas
        if (popupTextObject.followGameObject == false) {
            Canvas canvas = popupTextObject.gameObject.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;

            if (isGUIText) {
                popupTextObject.textForThisPopup = popupTextObject.UI_textGUIMessage;
                popupTextObject.textForThisPopup.gameObject.SetActive(true);
            }
            else {
                popupTextObject.textForThisPopup = popupTextObject.UI_textScreenOverlay;
                popupTextObject.textForThisPopup.gameObject.SetActive(true);
            }

            popupTextObject.SetText(textToDisplay, popupCreationPoint);
            popupTextObject.SetStartingColorAndInitiateFadeout(textColor);
        }
        else {
            Canvas canvas = popupTextObject.gameObject.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            popupTextObject.textForThisPopup = popupTextObject.UI_textWorldSpace;
            popupTextObject.textForThisPopup.gameObject.SetActive(true);

            // World-space popups get their colour set directly and never start CrossFadeAlpha.
            // They stay opaque until Update destroys them.
            popupTextObject.textForThisPopup.text = textToDisplay;
            popupTextObject.textForThisPopup.color = textColor;
        }

        popupTextObject.momentFadeOutStarted = Time.time;

        //add a shadow to whatever text was used
        Outline shadow = popupTextObject.textForThisPopup.GetOrAddComponent<Outline>();
        // Exact colour match only: near-black text still gets a black outline.
        if (textColor == Color.black) {
            shadow.effectColor = Color.white;
        }
        else {
            shadow.effectColor = Color.black;
        }
        shadow.effectDistance = new Vector2(2, 2);

        if (popupTextObject.followGameObject == true) {
            popupTextObject.GluePopupToPlayerCamera(actorToFollow);
        }

        return popupTextObject;
    }

    //since scaling is hard coded in the update method, we can change the starting scale of some of these
    public void SetInitialScale(Vector3 scale) {
        initialScale = scale;
    }

    public void SetText(string textToDisplay, Vector3 position) {
        textForThisPopup.text = textToDisplay;
        textForThisPopup.fontSize = 50;
        // Screen position is the world point times 100 in canvas units, e.g. (2.5, -1) becomes
        // local (250, -100).
        textForThisPopup.rectTransform.SetLocalX(100 * position.x);
        textForThisPopup.rectTransform.SetLocalY(100 * position.y);
    }

    public void SetStartingColorAndInitiateFadeout(Color textStartingColor) {
        textForThisPopup.color = textStartingColor;
        //being a fade, we don't need to worry about this activating when the text object is disabled
        if (lastForever == false) {
            // The fade runs on unscaled time, but Update's destroy check uses scaled Time.time.
            // With a changed time scale the two finish at different moments.
            textForThisPopup.CrossFadeAlpha(0, FadeOutDuration, ignoreTimeScale: true);
        }
    }

    public void GluePopupToPlayerCamera(RRActor actor) {
        PlayerCameraPivot cameraPivot = actor.UnchangingElements.myCameraPivot;
        if (cameraPivot != null) {
            var cameraPivotTransform = cameraPivot.transform;
            // Faces the pivot's direction before parenting so the popup keeps that orientation
            // relative to the camera pivot afterwards.
            this.transform.forward = cameraPivotTransform.forward;
            this.transform.SetParent(cameraPivotTransform);
        }
        else {
            PDLogger.LogWarning(this, "Attempting to glue a 3d popup to an actor that doesn't have a camera pivot!");
        }
    }

    public void SetPosition(Vector3 newPosition) {
        textForThisPopup.transform.position = newPosition;
    }

    void SceneTeardownHandler() {
        // Unity's null check: the handler can still fire on a component already destroyed.
        if (this != null) {
            Destroy(gameObject);
        }
    }
    void UpdateScale () {
        // localActorOnThisComputer is not usable until the local player exists.
        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp) {
            return;
        }

        var localCameraTransform = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform;
        this.transform.forward = localCameraTransform.forward;

        //how far away the camera is
        float distance = Vector3.Distance(this.transform.position, 
            localCameraTransform.position);

        float scaleMultiplier = distance * IndicatorScaleMultiplier;
        // Example: at distance 50, scaleMultiplier is 2, so the scale is three times initialScale
        // and the popup sits 3 units below its parent.
        this.transform.localScale = initialScale * (1 + scaleMultiplier);
        // this value has to be negative because it is negative in the real canvases, but can't be negative without creating a constant
        //distance if  added into the calculated expression for the final position
        transform.localPosition = -1.5f * scaleMultiplier * Vector3.up;
    }
}
