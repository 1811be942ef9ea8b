using BradaNo.Tools;
using BradaNo.Tools.Logging;
using Steamworks;
using UnityEngine;

/// <summary>
/// Well, not a test really, but we needed a method for this bad boy to get tested whenever we changed how our Online code worked.
/// </summary>
class SteamManagerForRROnlineTest : MonoBehaviour
{
    private static SteamManagerForRROnlineTest m_instance;      // Our instance to allow this to persist over scene loads
    private bool m_bInitialized = false;                        // Did we get far enough in Awake for OnDestroy to get called safetly

	/// <summary>
	/// The first instance becomes the persistent singleton and starts Steam; later copies remove
	/// only this component.
	/// </summary>
	void Awake()
	{
		// Check to see if the instance exists
		if (m_instance == null)
		{
			PDLogger.Log ("Steam Manager Instance exists");
			
			// Create our instance
			m_instance = this;

			// Specify that this game object should not be destroyed when loading scenes
			DontDestroyOnLoad(gameObject);

	        // Checked before Init, which needs a running Steam client.
	        AttemptToStartSteamClientIfNotAlreadyRunning();

	        InitializeTheSteamAPI();

	        // Making sure that our user is logged on, so we can use Steam
	        if (!SteamUser.BLoggedOn())
	        {
	            PDLogger.Log(this, "[Steamworks.NET] Steam user is not logged on. (SteamUser()->BLoggedOn() returned false).");
	        }
		}
		else
		{
			Destroy(this);
			return;
		}
	}

    void OnEnable()
    {
        // Claims the instance if Awake has not, so Initialized has an instance to read.
        if (m_instance == null)
        {
            m_instance = this;
        }

        // Hook setup needs a successful Init; without it no Steam call is made here.
        if (!m_bInitialized)
        {
            return;
        }

        // The delegate is held in a field so it stays alive while the native side holds it, and it
        // is registered only once.
        if (m_SteamAPIWarningMessageHook == null)
        {
            // Set up our callback to recieve warning messages from Steam.
            // You must launch with "-debug_steamapi" in the launch args to recieve warnings.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }
    }

	void OnApplicationQuit()
	{
        // Shutdown is skipped when Init failed, since the API was never started.
        if (!m_bInitialized)
        {
            return;
        }

        PDLogger.Log ("Shutting down the steam API on application quit.");
        SteamAPI.Shutdown();
	}
	
	// Update is called once per frame
	void Update()
	{
        // Steam callbacks are dispatched only while this runs each frame after a successful Init.
        if (!m_bInitialized)
        {
            return;
        }

		// Run Steam client callbacks
        SteamAPI.RunCallbacks();
	}

    private static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
    {
        PDLogger.LogWarning(pchDebugText);
    }

    void AttemptToStartSteamClientIfNotAlreadyRunning()
    {
        // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the
        // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.
        
        // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
        // remove steam_appid.txt from the game depot.
        try
        {
            // True means Steam will relaunch the game itself, so this copy quits.
            if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
            {
                Application.Quit();
                return;
            }
        }
        catch (System.DllNotFoundException e)
        { // We catch this exception here, as it will be the first occurence of it.
            // A missing native library first shows up here, so the game quits instead of failing
            // on a later Steam call.
            PDLogger.Log(this, "[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e);
            Application.Quit();
        }
    }

    void InitializeTheSteamAPI()
    {
        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        // Valve's documentation for this is located here:
        // https://partner.steamgames.com/documentation/bootstrap_error
        m_bInitialized = SteamAPI.Init();
		PDLogger.Log("Steam API Initialized--"+m_bInitialized);
        // On failure m_bInitialized stays false, so Update, OnEnable and OnApplicationQuit all
        // skip Steam calls.
        if (!m_bInitialized)
        {
            // Editor and debug builds log plainly; release builds log an error.
            if (Application.isEditor || Debug.isDebugBuild)
            {
                PDLogger.Log(this, "[Steamworks.NET] is not intialized.");
            }
            else
            {
                PDLogger.LogError(this, "[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.");
            }
            PDLogger.LogError("Note: The Steam API might not have initialized because the steam_appid.txt file is missing from the folder with the game's executable! Also, the Steam client might not be running at all!");
            RRUtility.ErrorPause();
            return;
        }
    }
    public static bool Initialized
    {
        get
        {
            // Read only after an instance exists; m_instance is dereferenced directly.
            return m_instance.m_bInitialized;
        }
    }

    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
}
