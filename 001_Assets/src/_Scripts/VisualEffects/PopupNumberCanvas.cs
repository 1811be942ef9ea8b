using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using UnityEngine.UI;

public class PopupNumberCanvas : MonoBehaviour, IResetable
{
    /// Constants
    private const float DefaultPopupLocalScale = 3.33f;
    private const float FadeOutDuration = 2f;

    [Tooltip("Our uGUI text object that displays the actual text of our popup")]
    [SerializeField]
    private Text UI_text = null;
    [SerializeField]
    [Tooltip("The speed that the icon will slowly float up toward the sky.")]
    private float FloatUpwardSpeed = 0.1f;
    public static Color32 nitroPopupColor = new Color32(32, 211, 236, 255); // special light blue

    private static GameObjectPool<PopupNumberCanvas> objectPool = null;

    private float momentFadeOutStarted = 0;

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy so the static event never keeps a destroyed
        // popup.
        RROverseer.TearingDownScene += SceneTeardownHandler;
    }

    private void Update()
    {
        if(Time.time > momentFadeOutStarted + FadeOutDuration)
        {
            Recycle(this);
            return;
        }

        // Let's float this thing up to show it drifting upwards
        transform.localPosition += FloatUpwardSpeed * Vector3.up;
    }

    private static void Recycle(PopupNumberCanvas popupNumberCanvas)
    {
        objectPool.Recycle(ref popupNumberCanvas);
    }

    private void OnDestroy()
    {
        RROverseer.TearingDownScene -= SceneTeardownHandler;
    }

    /// <summary>
    /// Creates an animated text number that fades out over time after spawning. E.g. "+50" when someone kills someone.
    /// </summary>
    public static void CreateNewPopup(Vector3 popupCreationPoint, RRActor actorToFollow, string textToDisplay, Color textColor, bool letTextMeshPersistLonger = false, float size = 0)
    {
        if(!OnlineMultiplayerController.onlineModeOn && RRDebug.DisableHUDElements)
        {
            return;
        }
        // The server computer never shows popups in online mode.
        if(OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer)
        {
            return;
        }

        PopupNumberCanvas popup = objectPool.GetFree();
        // With no free instance in the pool, the popup is silently dropped.
        if(popup == null)
        {
            return;
        }

        // Right the Popup
        popup.enabled = true;
        popup.transform.position = popupCreationPoint;
        popup.transform.rotation = Quaternion.identity;
        popup.UI_text.text = textToDisplay;
        popup.UI_text.color = textColor;
        // The fade ignores time scale and runs for the same FadeOutDuration that Update uses to
        // decide when to recycle, so the text reaches zero alpha as the popup is returned.
        popup.UI_text.CrossFadeAlpha(0, FadeOutDuration, true);
        popup.momentFadeOutStarted = Time.time;

        // Let's parent the text to the actor's camera pivot so that it looks like it's floating to say "From this player.
        popup.GluePopupToPlayerCamera(actorToFollow);

        // Set Text Mesh Scale
        if(size != 0)
        {
            popup.transform.localScale = new Vector3(size, size, size);
        }
        else
        {
            popup.transform.localScale = new Vector3(DefaultPopupLocalScale, DefaultPopupLocalScale, DefaultPopupLocalScale);
        }

        // Do we want to linger longer?
        if(letTextMeshPersistLonger)
        {
            // This only halves the drift speed from the default 0.1; the lifetime stays
            // FadeOutDuration.
            popup.FloatUpwardSpeed = 0.05f;
        }
    }

    /// <summary>
    /// Keeps the popup attached to the player's view so it appears "follow" the player.
    /// </summary>
    public void GluePopupToPlayerCamera(RRActor actor)
    {
        PlayerCameraPivot pivot = actor.UnchangingElements.myCameraPivot;
        if(pivot != null)
        {
            Transform fromTransform = pivot.transform;
            // Orientation is copied before parenting; SetParent keeps the world position and
            // rotation, so the popup starts where it was spawned but then moves with the pivot.
            transform.forward = fromTransform.forward;
            transform.SetParent(fromTransform);
        }
        else
        {
            PDLogger.LogWarning(this, "Attempting to glue a 3d popup to an actor that doesn't have a camera pivot!");
        }
    }
    /// <summary>
    /// Restores this object back to its initial state.
    /// </summary>
    public void Reset()
    {
        // A duration of 0 restores full alpha at once, undoing the fade left by the previous use.
        UI_text.CrossFadeAlpha(1, 0, true);
        transform.localScale = Vector3.one;
        transform.position = Vector3.zero;
        enabled = false;
    }
    /// <summary>
    /// Initializes the pool of objects that will be reused for adding new icons to actors.
    /// Call this once in the base gameplay scene.
    /// </summary>
    public static void Initialize()
    {
        GameObject parentContainer = (Manager<RRSceneManager>.Instance != null) ? Manager<RRSceneManager>.Instance.DynamicObjectContainer.AddNewChild("PopupNumberCanvasPool") : new GameObject("PopupNumberCanvasPool");
        PopupNumberCanvas blueprint = Instantiate(Manager<RROverseer>.Instance.GeneralData.PopupNumberPrefab);
        blueprint.transform.SetParent(parentContainer.transform);
        objectPool = new GameObjectPool<PopupNumberCanvas>(blueprint, 1);
    }

    /// <summary>
    /// Destroys this popup when the scene is torn down.
    /// </summary>
    private void SceneTeardownHandler()
    {
        // Unity's null check skips objects that are already destroyed.
        if(this != null)
        {
            Destroy(gameObject);
        }
    }
}
