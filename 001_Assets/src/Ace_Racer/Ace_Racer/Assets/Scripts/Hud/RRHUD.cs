#region 

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using BradaNo.Tools.Presentation;
using BradaNo.Tools.Input;

#endregion

/// <summary>
/// RRHUD is our main class for displaying A LOT of HUD elements
/// </summary>
public class RRHUD : MonoBehaviour {

	//*******************************************************
	#region Variables
	//*******************************************************

    private const int MaxWeaponsPerInventorySlot = 5;
    private const float FadeToBlackOnCrashDuration = 1.25f;
    private const int MaxCritTutorialDisplaysPerPlaythrough = 25;
    private const float CritMeterFullBlinkDuration = 0.33f;
    /// <summary>
    /// CheckForHideEnemyHealthMeter uses its own 4.0 literal. Changing this constant only changes
    /// how long the death blink lasts.
    /// </summary>
    private const float EnemyHealthBarPersistDuration = 4f;
    private const float HealthBarCrossoutFillSpeed = 4f;
    private const float TimeBetweenOverflowWeaponBlinks = 0.45f;
    private const float BlinkingPopupBlinkTime = 0.35f;
    private const float PopupFadeInTime = 0.5f;
    private const float PopupFadeOutTime = 0.5f;
    /// <summary>
    /// This is a rate per second, multiplied by deltaTime to form each frame's lerp factor.
    /// </summary>
    private const float MissionProgressBarMovementLerp = 2f;
    private const float TimeBetweenUpdatingPlayerCoordinatesOnHUD = 1f;
    /// <summary>
    /// The debug speed text refreshes about three times a second.
    /// </summary>
    private const float TimeBetweenUpdatingPlayerSpeedOnHUD = 0.33f;

    //our own code's reference to player
    private RRPlayer player;

	//*******************************************************
	//standard HUD elements
	//*******************************************************

    //this will be used by our HUD camera so it only draws our UI elements and nothing else
    [Tooltip("This will be used by our HUD camera so it only draws our UI elements and nothing else")]
    public LayerMask UI_Layers;

    [PDHeader("Standard HUD Elements")]
	public Canvas HudCanvas; //our HUD canvas in which all other HUD elements reside in

	//the canvas group of all of our HUD elements with the exception of the story dialogue popups
	//this way we can make everything fade out except the popups, if we want
	[Tooltip("The canvas group of all of our HUD elements with the exception of the story dialogue popups.  This way we can make everything fade out except the popups, if we want.")]
	public CanvasGroup mainCanvasGroup;

	public CanvasScaler hudScaler;
    
	//health HUD elements
	[Tooltip("The red color that fills up our health bar on the HUD.")]
	public Image UI_healthBarFill; //this refers to the fill image of the health bar on the HUD
	[Tooltip("The text that represents our current HP on the HUD.")]
	public Text UI_currentHPText; //this refers to the text above the health bar

	//nitro HUD elements
	[Tooltip("The blue color that fills up our nitro bar on the HUD.")]
	public Image UI_nitroBarFill; //this refers to the fill image of the nitro bar on the HUD
	[Tooltip("The text that represents our current nitro, on the HUD.")]
	public Text UI_currentNitroText; //this refers to the text above the nitro bar

	//money HUD element
	[Tooltip("The text that represents our current money, on the HUD.")]
	public Text UI_currentMoneyText; //this refers to the money element on the HUD

	//critical attack meter HUD elements
	[Tooltip("The empty container for our critical attack points")]
	public Image UI_criticalAttackMeterEmpty;
	[Tooltip("The fillup of our critical attack points.")]
	public Image UI_criticalAttackMeterFill; //represents current critical percentage
	[Tooltip("Our critical attack meter looks like this when our player is at 100% critical.")]
	public Image UI_criticalAttackMeterFull; //this is the full meter we superimpose over crit fill meter
	[Tooltip("Our little tutorial image that pops up to let the player know how to use critical attacks.")]
	public Image UI_criticalAttackMeterTutorial; //this is the tutorial graphic that appears when the critical meter is full for tutorial purposes

	[Tooltip("Our nitro meter  attack meter looks like this when our player is at 100% critical.")]
	public Text UI_nitroMeterTutorial; //this is the TEXT that appears when the nitro bar is full

	//cross hair hud element
	[Tooltip("The UI element that represents our on-screen crosshair (note: it will change out its sprite based on the particular crosshair sprites setup in the current weapon.)")]
	public Image UI_crosshair; // This is our onscreen crosshair (note: it will change out its sprite based on the particular crosshair ssprites setup in the current weapon).

	//ammo HUD element
	public Image UI_ammo_Icon;
	public Text UI_ammo_Amount;

	//jump jet fuel HUD element
	[Tooltip("The empty jetpack fuel bar. The fuel meter will be superimposed on top.")]
	public Image UI_jumpJetFuelEmpty; //this is the empty jump jet fuel meter
    [Tooltip("This represents how much jetpack fuel we have currently.")]
	public Image UI_jumpJetFuelFill; //represents how much fuel we have currently

	//rearview mirror HUD element
    [Tooltip("The HUD element that represents our rearview mirror's mask transform.  We'll use this to shrink and raise our rearview mirror when in splitscreen mode.")]
	public RectTransform rearviewMirrorMaskTransform;	//our rearview mirror's mask transform (this is used to transform scale and position, which determines how far down our rear view mirror will appear in splitscreen mode)
    [Tooltip("The HUD element that represents our rearview mirror's outline.  We'll use this to shrink and raise our rearview mirror when in splitscreen mode.")]
    public RectTransform rearviewMirrorOutlineTransform; //our rearview mirror's outline bezel (this is used to match the mask scale and position transforms, which determines how far down our rear view mirror will appear in splitscreen mode)
	[Tooltip("The HUD element that represents our rearview mirror that pops up automatically when we use weapons such as pipe bombs.")]
	public RawImage UI_rearviewMirror; //our rearview mirror itself

	//money base sprite element
	public GameObject moneyBase;

	//additional HUD elements
    [Tooltip("Certain scenes will be set to fade the screen to black on a crash.  This is particularly useful on the rooftops where the bottoms of the buildings are visible when you fall off the track.")]
	public RawImage fadeToBlackOnCrash; //some mission-related scenes fade to black on crash, and to black after the post-mission debrief

	public RawImage fadeToBlackOnLastMission;	//for smooth transition between last oneand main menu

    public KickPlayerVotePopup kickPlayerVotePopup;

    //speedrun timer HUD element
    [Tooltip("Text for our speedrun timer that will display near the bottom of the screen.")]
    public Text speedRunTimer;

    //*******************************************************
    //story dialogue HUD elements
    //*******************************************************

    //this is the character portrait we use to display story dialogue
    [PDHeader("Story Dialogue HUD Elements")]
    [Tooltip("Character portait animation.")]
    public Animator UI_storyCharacterPortraitAnimator;
    [Tooltip("Character portait GUI element that will accompany our subtitles.")]
    public Image UI_storyCharacterPortraitImage;
    [Tooltip("This element will hold character name text for any story segment.")]
    public Text UI_storyCharacterName;
    [Tooltip("This element will hold any subtitle text we want to display on the screen, for any story segment.")]
    public Text UI_storySubtitle;

	//*******************************************************
    //health meter HUD elements
	//*******************************************************

	[PDHeader("Health Meter HUD Elements")]
    [Tooltip("The HUD element that represents the background (empty container) of the health bar for the enemy that the player is fighting.")]
    public Image UI_bossHealthBarEmpty; //the background HUD element for the health bar (the container of the health bar)
    [Tooltip("The HUD element that represents the amount of health of the enemy that the player is currently fighting.")]
    public Image UI_bossHealthBarFill; //the main HUD element that represents the amount of health of the enemy 
    [Tooltip("The HUD element that represents the amount of shield power of the enemy that the player is currently fighting.")]
    public Image UI_shieldBarFill; //the main HUD element that represents the amount of shield remaining of the enemy
    [Tooltip("The HUD element that represents the name of the enemy that the player is currently fighting, to be displayed over the enemy's health bar.")]
    public Text UI_bossHealthBarName; //the HUD element that represents the name of the enemy 
	[Tooltip("The HUD element that represents the icon of the non-gang leader actor that the player is currently fighting, to be displayed over the enemy's health bar.")]
    public Image UI_actorHealthBarIcon; //the HUD element that represents the icon of the non-gang leader actor's name

	[Tooltip("The HUD element that appears when we kill an enemy. The little crossout that appears above his name.")]
    public Image UI_healthBarCrossOut; //this is basically a line that appears above the enemy's name that makes it look crossed out

	[Tooltip("Health bar icon for members of the Reaper gang")]
	[SerializeField] Sprite healthIconReaper;
	[SerializeField] [Tooltip("Health bar icon for members of the SIGMA gang")] Sprite healthIconSigma; 
	[SerializeField] [Tooltip("Health bar icon for members of the Phantom gang")] Sprite healthIconPhantom;
	[Tooltip("Health bar icon for members of the Jackal gang")]
	[SerializeField]
	Sprite healthIconJackal;
	[SerializeField] [Tooltip("Health bar icon for all gang leaders and bosses")] Sprite healthIconLeader;
	

	//*******************************************************
	//weapon HUD elements
	//*******************************************************

	[PDHeader("Weapon Selection HUD elements ")]
    [Tooltip("Whenever a new weapon slot UI element is instantiated, we copy this one")]
    public Image UI_weaponSlotToCopy;
    [Tooltip("Whenever a new weapon level (number of stars) UI element is instantiated, we copy this one")]
    public Image UI_weaponLevelImageToCopy; //whenever a new weapon level (number of star) UI element is instantiated, we copy this one

    //level numbers to use in our sprite arrays for our weapon icons.  They'll display on top of the actual weapon's icon.
    [Tooltip("The set of sprites we use to indicate a weapon's level within its weapon group.  Index in the array corresponds to level (minus 1)")]
    public Sprite[] weaponLevelSprites; //the set of sprites we use to indicate a weapon's level within its weapon group.  Index in the array corresponds to level (minus 1)

    [Tooltip("The number that represents the 'level' of the weapon in this slot.  Higher level means more powerful.")]
    public Image UI_weaponLvlOverflow; //The number that represents the 'level' of the weapon in this slot.  Higher level means more powerful.

	//our replacement weapon UI element that appears when we acquire a new weapon but our inventory is full
	[Tooltip("This weapon will appear above our inventory when our player acquires a new weapon, but his weapon inventory is currently full. It gives him the option to replace one of his current weapons.")]
	public Image UI_overflowWeapon;
	[Tooltip("The text that indicates to the player that he has an overflow weapon")]
	public Text UI_overflowWeapontext;

	//our weapon inventory that displays on the screen has coordinates relative to center
	[Tooltip("The image that represents the onscreen places for our weapons if our player is using a gamepad.")]
    public Image UI_weaponInventoryGamepad;
	private Image UI_weaponZeroSlotLvl; //the level of the first weapon in the current weapon slot 0
	private Image UI_weaponOneSlotLvl; //the level of the first weapon in the current weapon slot 1
	private Image UI_weaponTwoSlotLvl; //the level of the first weapon in the current weapon slot 2
	private Image UI_weaponThreeSlotLvl; //the level of the first weapon in the current weapon slot 3
    
	[Tooltip("The image that represents the onscreen places for our weapons if our player is using a keyboard.")]
    public Image UI_weaponInventoryKeyboard;
    [Tooltip("The image that overlays on top of the onscreen places for our weapons to be, that indicates which number buttons to press on the keyboard, when the player DOES have the grappling hook.")]
    public Image UI_weaponInventoryNumbersOverlayKeyboard; //the overlay of numbers, letting the player know which number keyboard button corresponds with each weapon slot
    
	private Image[] UI_weaponSlotZeroWeaponImages; //each element in our UI_weaponSlotX list is an actual GameObject referencing one of our weapon inventory's icon HUD elements
	private Image[] UI_weaponSlotOneWeaponImages; //each element in our UI_weaponSlotX list is an actual GameObject referencing one of our weapon inventory's icon HUD elements
	private Image[] UI_weaponSlotTwoWeaponImages; //each element in our UI_weaponSlotX list is an actual GameObject referencing one of our weapon inventory's icon HUD elements
	private Image[] UI_weaponSlotThreeWeaponImages; //each element in our UI_weaponSlotX list is an actual GameObject referencing one of our weapon inventory's icon HUD elements
    
	//these are for determining whether or not a newly-instantiated weapon slot will be one of the weapon slot elements that get put above our weapon inventory, 
	//or one of the elements that get put below it.  This is necessary because if we place weapon slots above our weapon inventory image, but the player is using
	//a GAMEPAD, then our image hides the weapon slot images...
	private Vector3 initScaleOfWeaponSlotIconImages; //keeps track of the original scale of the images in our weapon inventory, so we can use it while displaying weapons during overflow
	private Transform transformWithHeirarchyPositionBelowWeaponsInventory; //transform that appears below our weapons inventory in the HUD heirarchy
	private Transform transformWithHeirarchyPositionAboveWeaponsIcons; //transform that appears above our weapon icons in the HUD heirarchy

	//these are the positions for our weapons if our player is using a gamepad
	//NEVER EDIT THESE (Required for storing weapon inventory positions into the gamepad)
	private Vector3 WeaponPosition_GamePad_Slot0 = new Vector3(-212.9f, 75.1f, 0f);
	private Vector3 WeaponPosition_GamePad_Slot1 = new Vector3(-156.2f, 119.89f, 0f);
	private Vector3 WeaponPosition_GamePad_Slot2 = new Vector3(-97.299f, 82.39f, 0f);
	private Vector3 WeaponPosition_GamePad_Slot3 = new Vector3(-155.5f, 61.60002f, 0f);
    //these are the positions for our weapons if our player is using a keyboard
	
	//NEVER EDIT THESE (Required for storing weapon inventory positions into the keyboard)
    private Vector3 WeaponPosition_Keyboard_Slot0 = new Vector3(-235.3f, 88.104f, 0f);
    private Vector3 WeaponPosition_Keyboard_Slot1 = new Vector3(-179.9f, 88.105f, 0f);
    private Vector3 WeaponPosition_Keyboard_Slot2 = new Vector3(-123.78f, 87.02f, 0f);
    private Vector3 WeaponPosition_Keyboard_Slot3 = new Vector3(-72.8f, 89.1f, 0f);
    
	//this offset is applied when displaying the weapon slot's level next to it in weapon inventory mode
    private Vector3 weaponLevelImageOffset = new Vector3(29.1f, 11.812f, 0f); //if we change the size of the weapon UI element, we MUST change these offsets.

	//*******************************************************
	//popup message elements
    //*******************************************************
    
    [PDHeader("Popup Message Elements")]
    [Tooltip("The UI element that appears when our player gets a kill.")]
    public Text UI_gotAKillMessage;
    [Tooltip("The extra UI element that appears when our player gets a kill in a special fashion.")]
    public Text UI_gotAKillBonusMessage;
    [Tooltip("The word 'acquired' that appears when we acquire a new weapon.")]
    public Text UI_weaponAcquiredMessage;
    [Tooltip("The image weapon icon that appears next to the word 'acquired' when we acquire a new weapon.")]
    public Image UI_weaponAcquired;
    [Tooltip("The mission objective HUD element that appears after we start a mission.")]
    public Text UI_missionObjective; //this displays at the beginning of missions, and tells the user what their objective is
    [Tooltip("The too far from track HUD element that appears when entering a too far from track zone.")]
    public Text UI_tooFarFromTrack; //this displays when the player wanders too far from the intended track and the only way to put back on track is to die (force him to reset)

	[SerializeField] [Tooltip("The text displayed when a player gets too far from the track.")]
	LocalizedString tooFarFromTrackText;

    [Tooltip("The text displayed when the player should click 'put me back on the track'.")]
    [SerializeField]
	LocalizedString putBackOnTrackText;
    
	[Tooltip("The HUD element for displaying the random blinking HUD elements that we see during missions.")]
	public Text UI_generalMissionBlinkingLabel;
	[Tooltip("The HUD element for displaying our tutorial popups that are sprite-based (instead of text-based)")]
    public Image UI_tutorialBlinkingPopupImage;
	[Tooltip("The HUD element for displaying our tutorial popups that are text-based (instead of sprite-based)")]
	public Text UI_tutorialBlinkingPopupText;
	[Tooltip("The HUD element that pops up and blinks when an enemy reaches the escape zone in a takedown mission.")]
	public Text UI_takedown_escapezoneBlinkingPopupText;
    [Tooltip("The HUD element that pops up and blinks when a takedown target is killed.")]
    public Text UI_takedown_targetKilledBlinkingPopupText;

	//*******************************************************
	//Mission-Specific Hud Elements
    //*******************************************************

	[PDHeader("Mission-Specific HUD Elements")]
    [Tooltip("The image that represents this player's place in a race mission.")]
	public Image UI_racePlace; //the image that represents this player's place in a race mission
    [Tooltip("These sprites will be assigned to UI_racePlace based on this player's place in the race. These are NOT the same images used to display above AI-actors heads.")]
	public Sprite[] racePlaceImages; //these sprites will be assigned to UI_racePlace based on this player's place in the race. These are NOT the same images used to display above AI-actors heads.
    [Tooltip("This will show up on race missions when the player is sufficiently close to the finish line.")]
	public Image UI_FinishLineFlag; //this will show up when our player gets near his destination
    [Tooltip("Meters to finish line.  This will show up on race missions when the player is sufficiently close to the finish line.")]
	public Text UI_Meters_To_Finish; //a numeric display of how far from the finish line our player is
	[Tooltip("The progress bar that gives the user an idea of how far along the current track he is.")]
	public Image UI_MissionProgressBar; //gives the user an idea of how far along a race mission he is
    [Tooltip("The icon that represents this player on the progress bar.")]
	public Image UI_PlayerIconOnMissionProgressBar;
    [Tooltip("The prefab that represents boss enemies on our progress bar. When a new enemy is created, a copy of this will be made and stored a list.")]
	public Image UI_EnemyIconOnMissionProgressBarPrefab; //this is the prefab that represents boss enemies.  When a new enemy is created, a copy of this is made and stored as element in the list
    [Tooltip("The timer used for missions that are timed.")]
    public Text UI_MissionTimer;
	[Tooltip("The timer used for missions that are timed once time is almost up.")]
	public Text UI_MissionTimer_AlmostOut;
	[Tooltip("The 'Kills To Win' word displayed for takedown missions.")]
	public Text UI_Takedown_KillsToWinText;
    [Tooltip("The 'Escaped XX__' text element for takedown missions.")]
	public Text UI_Takedown_EscapedText;
    [Tooltip("The image that signifies how many enemies are left to kill for takedown missions.")]
	public Image UI_KillsToWinNumber;
    [Tooltip("These sprites will be assigned to UI_RemainingNumber based on the number of enemies remaining in our takedown mission.")]
	public Sprite[] enemiesRemainingImages; //these sprites will be assigned to UI_RemainingNumber based on the number of enemies remaining in our takedown mission
    public Image UI_policeStarsContainer;
    public Image UI_policeStarsEarned;

	public Sprite[] progressBarPlayerIcons;

	//*******************************************************
	//game over hud elements
    //*******************************************************

    [Tooltip("The main game over message that will popup when the game is over")]
    [PDHeader("Game Over HUD Elements")]
    public Text UI_GameOverMainText;
    [Tooltip("The secondary game over message that will popup when the game is over.")]
    public Text UI_GameOverSecondaryText;
    [Tooltip("One of the strings in this array will be randomly chosen as the text of the UI_GameOverSecondaryText.")]
    public string[] gameOverSecondaryMessageVariants;

	//*******************************************************
	//Quick race splitscreen hud elements
	//*******************************************************

	[PDHeader("Quick Race Splitscreen HUD elements")]
	//extra HUD elements for splitscreen modes...

	[Tooltip("The finishing place of the player.")]
	public Text UI_QRSplitPlaceText;
	[Tooltip("The message for the player.")]
	public Text UI_QRSplitFinishText;
	[Tooltip("The image that displays behind the place.")]
	public Image UI_QRSplitBannerImage;

	//*******************************************************
	//Online HUD Elements
	//*******************************************************

	[PDHeader("Online HUD Elements")]
	public Text blueTeamPointsText;
	public Text redTeamPointsText;
	public Text blueTeamRoundsWonText;
	public Text redTeamRoundsWonText;
	public Image redTeamPointsBar;
	public Image blueTeamPointsBar;
	public Image redTeamPotentialPointsBar;
	public Image blueTeamPotentialPointsBar;
	public Text[] finishedRacers;
	public Text[] finishedRacersNumbers;
	public Text timeLeftText;
	public Image redTeamAllyPrefab;
	public Image redTeamEnemyPrefab;
	public Image blueTeamAllyPrefab;
	public Image blueTeamEnemyPrefab;
	public Image[] BlueTeamDots;
	public Image[] RedTeamDots;
	public Image[] BlueTeamDotOutlines;
	public Image[] RedTeamDotOutlines;
	public GameObject onlineDots;
	public Text matchPointText;
	public Text raceWonOrLostText;
	public Text victoryOrDefeatText;

	//*******************************************************
	//Debug HUD Elements
	//*******************************************************

	[PDHeader("Debug HUD Elements")]
	//background for debug text
	[Tooltip("The background layer that we put behind our debug text so that the text stands out more.")]
    public Image UI_Debug_Background;
    [Tooltip("The background layer that we put behind our m/s debug text so that the text stands out more.")]
    public Image UI_Debug_Background_speed;
    //text label for debug display that shows the current scene and mission
    [Tooltip("Used to let the developer know what scene and mission are currently in play")]
	public Text UI_Debug_MissionInfo;
    //text label for debug display that shows the coordinates of player 1's bike
    [Tooltip("Used to let the developer know the current coordinates of player 1's bike")]
    public Text UI_Debug_PlayerCoordinates;
    //text label for debug display that shows the current number of advancedcars alive in the scene, and the max # of advancedcars alive at any given moment all mission
    [Tooltip("Used to let the developer know the current number of living advancedcars and the max number of living RRActors in the mission so far")]
    public Text UI_Debug_LivingAdvCars;
    //text label for debug display that shows the current number of actors alive in the scene, and the max # of actors alive at any given moment all mission
    [Tooltip("Used to let the developer know the current number of living RRActors and the max number of living RRActors in the mission so far")]
    public Text UI_Debug_LivingActors;
    //text label for debug display that shows the current speed of player 1's bike
    [Tooltip("Used to let the developer know the current speed of player 1's bike")]
    public Text UI_Debug_PlayerSpeed;

	//*******************************************************
	//Fonts for our HUD
	//*******************************************************

	[PDHeader("Fonts")]
	public FontGroup EnglishFonts;
	public FontGroup SpanishFonts;
	public FontGroup RussianFonts;
	public FontGroup ChineseFonts;

    [System.Serializable]
    public class FontGroup
    {
        public Font Header;
        public Font Paragraph;
        public Font Title;
        public Font Misc1;
        public Font Subtitle;
    }

	//*******************************************************
	#endregion
	//*******************************************************


	//*******************************************************
	#region Methods
	//*******************************************************

	private List<Text> textObjs;

    public void ChangeTextObjectFonts()
    {
        // The text list is collected once, inactive objects included. Text created under the HUD
        // after the first call never gets its font changed.
        if (textObjs == null)
        {
            textObjs = new List<Text>();
            GetComponentsInChildren(true, textObjs);
        }

        // Language codes other than the four listed keep the English fonts.
        FontGroup selectedFonts = EnglishFonts;
        if (I2.Loc.LocalizationManager.CurrentLanguageCode == "en")
        {
            selectedFonts = EnglishFonts;
        }
        else if (I2.Loc.LocalizationManager.CurrentLanguageCode == "es")
        {
            selectedFonts = SpanishFonts;
        }
        else if (I2.Loc.LocalizationManager.CurrentLanguageCode == "ru")
        {
            selectedFonts = RussianFonts;
        }
        else if (I2.Loc.LocalizationManager.CurrentLanguageCode == "zh-CN")
        {
            selectedFonts = ChineseFonts;
        }

        for (int i = 0; i < textObjs.Count; i++)
        {
            // Fonts are matched by substring of the current font name, so the replacement fonts
            // must keep these marker words in their names. Otherwise a later language change no
            // longer finds them. A replacement whose name also contains a marker tested further
            // down this loop is swapped again in the same pass.
            if (textObjs[i].font.name.Contains("Header"))
            {
                textObjs[i].font = selectedFonts.Header;
            
            }

            if (textObjs[i].font.name.Contains("Paragraph"))
            {
                textObjs[i].font = selectedFonts.Paragraph;
   
            }

            if (textObjs[i].font.name.Contains("Title"))
            {
                textObjs[i].font = selectedFonts.Title;
           
            }

            if (textObjs[i].font.name.Contains("DCCAsh"))
            {

                textObjs[i].font = selectedFonts.Misc1;
           
            }

            if (textObjs[i].font.name.Contains("MyriadPro"))
            {
                textObjs[i].font = selectedFonts.Subtitle;

            }
        }
    }


	/// <summary>
	/// Each "ActivateAndDisable" step turns a GameObject on but leaves its Graphic disabled. Later
	/// code then only flips enabled, since a Graphic on an inactive object would not draw.
	/// </summary>
	private void Awake() {
       
        SetupCritAttackMeterDisplay();
		ActivateAndDisableRearviewMirror();
		ActivateAndDisableJetpackFuelDisplay();
		ActivateAndDisableAllPopupMessages();
        ActivateAndDisableDialogueSubtitleAndPortrait();
        // The mission elements are activated and then disabled right after. Both steps are needed,
        // as one switches on the GameObjects and the other the Graphics.
        ActivateAllMissionSpecificHUDelements();
        ActivateAndDisableGameOverMessages();
		DisableAllMissionSpecificHUDelements();
		ConfigureDebugHUDElements();
		// player is still null during Awake, so only the HUD mirror and its outline are switched
		// on here. The mirror camera is handled once a player is set.
		ToggleRearviewMirror(true);
		RegisterEvents();
		
        // Fonts are swapped before the localization components refresh their text.
        ChangeTextObjectFonts();

        I2.Loc.Localize[] localizationComponents = GetComponentsInChildren<I2.Loc.Localize>(true);
        for (int i = 0; i < localizationComponents.Length; i++)
        {
            localizationComponents[i].OnLocalize(true);
        }
        // This check comes last, so the setup above runs even when the whole canvas ends up
        // hidden.
        if (RRDebug.DisableHUDElements)
        {
            HudCanvas.enabled = false;
        }
	}

	private void Update() {
		
		CheckForHideEnemyHealthMeter();
		UpdateBlinkingPopupMessages();
        UpdateFadeInOutPopupMessages();

		// The crit blink only runs while the full-meter state is active.
		if(critAttackMeterCurrentBlinkState != UIElementBlinkStates.NOT_BLINKING )
        {
            UpdateFullCritAttackMeterBlink();
        }

		if(RRDebug.IsEditorOrDebugBuild)
        {
            DEBUG_UpdatePlayerCoordinates();
            DEBUG_UpdatePlayerSpeed();
        }
        
        if(speedrunTimerUpdating)
        {
            UpdateSpeedRunTimer();
        }
	}

	/// <summary>
	/// Disabling a MonoBehaviour stops its coroutines without clearing the stored Coroutine fields.
	/// The immediate path stops them and nulls those fields. Without that, a field would stay
	/// non-null and the display would never tween again after the HUD comes back.
	/// </summary>
	private void OnDisable() {
        
		//make sure we update our HUD, so that when we appear again on the next scene, our HUD is up-to-date
		UpdateCashDisplay(true);
		UpdateNitroDisplay(true);
		UpdateHPDisplay(true);

        // The fade overlay is reset to clear and switched off, so the next scene does not start
        // black.
        if(HudCanvas != null && fadeToBlackOnCrash.canvasRenderer != null)
        {
		    fadeToBlackOnCrash.CrossFadeAlpha(0, 0f, true);
            fadeToBlackOnCrash.enabled = false;
        }
	}

	/// <summary>
	/// The events are static and keep a reference to this HUD. Without unsubscribing, they would
	/// keep calling handlers on a destroyed object.
	/// </summary>
	private void OnDestroy() { //it is IMPORTANT to unregister events in OnDestroy
        UnregisterEvents();
	}

    // Register events with various event signals
    private void RegisterEvents() {
        
        // Each event type is handled by an overload matching its delegate signature. All of them
        // just recount living actors and cars.
        RRActor.Initializing_Event += DEBUG_ActorCountChangedHandler;
        RRActor.TearingDown_Event += DEBUG_ActorCountChangedHandler;
        RRActor.Actuating_Event += DEBUG_ActorCountChangedHandler;
        RRActor.Deactuating_Event += DEBUG_ActorCountChangedHandler;
        ActorHealthTracker.ActorDied_Event += DEBUG_ActorCountChangedHandler;

        RRAdvancedCar.AdvancedCarInitializing_Event += DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarTearingDown_Event += DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarActuating_Event += DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarDeactuating_Event += DEBUG_AdvancedCarCountChangedHandler;

        AdvancedCarHealthTracker.AdvancedCarDied_Event += DEBUG_AdvancedCarCountChangedHandler;

        // The game-over message reacts to the game mode failing, through this static event.
        RRGameMode.GameModeFailedAction += DisplayGameOverMessage; 
    }

    private void UnregisterEvents() {
        RRActor.Initializing_Event -= DEBUG_ActorCountChangedHandler;
        RRActor.TearingDown_Event -= DEBUG_ActorCountChangedHandler;
        RRActor.Actuating_Event -= DEBUG_ActorCountChangedHandler;
        RRActor.Deactuating_Event -= DEBUG_ActorCountChangedHandler;
        ActorHealthTracker.ActorDied_Event -= DEBUG_ActorCountChangedHandler;

        RRAdvancedCar.AdvancedCarInitializing_Event -= DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarTearingDown_Event -= DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarActuating_Event -= DEBUG_AdvancedCarCountChangedHandler;
        RRAdvancedCar.AdvancedCarDeactuating_Event -= DEBUG_AdvancedCarCountChangedHandler;
		
        AdvancedCarHealthTracker.AdvancedCarDied_Event -= DEBUG_AdvancedCarCountChangedHandler;

        RRGameMode.GameModeFailedAction -= DisplayGameOverMessage; 
    }

    private void DisplayGameOverMessage() {

        // A random variant is used as a localization key, not as display text.
        if (gameOverSecondaryMessageVariants != null) {
			string gameOverVariant = gameOverSecondaryMessageVariants.Random();
			UI_GameOverSecondaryText.text = I2.Loc.ScriptLocalization.Get(gameOverVariant);
		}

        UI_GameOverMainText.enabled = true;
        UI_GameOverSecondaryText.enabled = true;

		// The texts fade in from the zero alpha set in ActivateAndDisableGameOverMessages. The
		// secondary line takes 4 s against 1.5 s for the main one.
		UI_GameOverMainText.CrossFadeAlpha(1, 1.5f, true);
        UI_GameOverSecondaryText.CrossFadeAlpha(1, 4f, true); 
    }


	/// <summary>
	/// This is the HUD layout for a full screen. RRInitializeHUDForScene divides it by the viewport
	/// fraction for split views.
	/// </summary>
	public static readonly Vector2 StandardHUDReferenceResolution = new Vector2(1280f, 720f);

    /// <summary>
    /// This flag is static, so it starts or stops the speedrun timer on every HUD at once. Each HUD
    /// still keeps its own time.
    /// </summary>
    public static bool speedrunTimerUpdating = false;

    /// <summary>
    /// Initializes the HUD for all players at game start. This must be called exactly once
    /// per a exterior/showcase heist before the HUD is actually actuated.
    /// </summary>
    public bool IsHUDRRInitialized { get; private set; }
	public bool RRInitializeHUD(RRPlayer player) {

		// Initialization runs once. Later calls return true without rebinding the player.
		if (IsHUDRRInitialized) {
			return true;
		}
        
        // Everything after this point, and every per-scene call, reads this player, so this method
        // must run first.
        this.player = player;

        // Start hidden. We wait for the first scene to actuate to show the HUD.
		FadeInOrOutMainCanvasGroup(false);

        // The saved rear-view setting applies now that a player and mirror camera exist.
        ToggleRearviewMirror(SavedDataManager.Settings.rearView);
		// The scale uses the monitor resolution against a 1920×1080 base. At 1280×720 the texture
		// becomes round(640 × 0.667) = 427 by round(135 × 0.667) = 90.
		float x_ratio = UnityEngine.Screen.currentResolution.width / 1920.0f;
		float y_ratio = UnityEngine.Screen.currentResolution.height / 1080.0f;

		int textureWidth = Mathf.RoundToInt(640.0f * x_ratio);
		int textureHeight = Mathf.RoundToInt(135.0f * y_ratio);
		// With more than two local players (offline only), each mirror texture is halved again.
		// For example, 427×90 becomes 214×45.
		if (!OnlineMultiplayerController.onlineModeOn && RRGameMode.Current.Players.Count > 2) {
			textureWidth = Mathf.RoundToInt(0.5f * textureWidth);
			textureHeight = Mathf.RoundToInt(0.5f * textureHeight);
		}
		// Each initialization creates a new RenderTexture and shares it between the mirror image
		// and the mirror camera, so both must point at this same instance.
		RenderTexture newTexture = new RenderTexture(textureWidth, textureHeight, 1, RenderTextureFormat.ARGB32);
		UI_rearviewMirror.texture = newTexture;
		// The mirror camera renders into the same texture the HUD image displays.
		player.actor.UnchangingElements.rearViewMirrorCamera.targetTexture = newTexture;
        
		//instantiate our weapon UI elements for our inventory
		InstantiateOurWeaponInventoryUIImages();

		//save the initial scale of our weapon images as a variable
		initScaleOfWeaponSlotIconImages = UI_weaponSlotToCopy.rectTransform.localScale;

		//refresh our inventory so it uses the proper onscreen positions for gamepad/keyboard
		RefreshPositionsAndScaleOfOurWeaponInventoryUIImages();

		// Speedrun timer text starts hidden.
		ToggleSpeedRunTimerDisplayActivation(false);
		IsHUDRRInitialized = true;
		return true;
	}

	/// <summary>
	/// Frees up memory associated with the HUD. This should only be called once,
	/// after which the HUD cannot be shown again. This is typically called just before
	/// returning to the main menu.
	/// </summary>
	public bool RRTeardownHUD() {

		// Teardown also returns true when nothing was initialized, so calling it twice is
		// harmless.
		if (!IsHUDRRInitialized) {
			return true;
		}

		//no need to update anything on our HUD, since we won't be returning to this level again
		hudAlpha.IsAnimating = false;
        
		IsHUDRRInitialized = false;
		return true;
	}

    /// <summary>
    /// Initializes the HUD for the current scene. This must be called each time
    /// a mission is loaded/reloaded.
    /// </summary>
    public bool IsHUDRRInitializedForScene { get; private set; }
    public bool RRInitializeHUDForScene() {
        if (IsHUDRRInitializedForScene) {
            return true;
        }

        // The debug maximums are per scene, so they restart here each time a mission loads.
        DebugMaxActorsAliveAtOnceInScene = 0;
        DebugMaxAdvanceCarsAliveAtOnceInScene = 0;

        Camera cam = player.rrCamera.Camera;

        // The reference resolution is divided by the camera's viewport fraction, so a split view
        // lays out the HUD like a full screen. A viewport of half height (rect.height 0.5) gives
        // 1280×1440, and the canvas shrinks to fit its half.
        hudScaler.referenceResolution = new Vector2(StandardHUDReferenceResolution.x / cam.rect.width, StandardHUDReferenceResolution.y / cam.rect.height);

        MakeSplitscreenHUDNonStoryAdjustments();
        // The crash fade is cleared instantly so a reloaded mission does not start black.
        fadeToBlackOnCrash.CrossFadeAlpha(0, 0f, true);
        fadeToBlackOnCrash.enabled = false;

        IsHUDRRInitializedForScene = true;
        return true;
    }

    /// <summary>
    /// Frees HUD memory associated with the current scene. This must be called when
    /// the scene is going to be reloaded or changed.
    /// </summary>
    public bool RRTeardownHUDForScene() {

        if (!IsHUDRRInitializedForScene) {
            return true;
        }

        IsHUDRRInitializedForScene = false;
        return true;
    }

    /// <summary>
    /// Actuates the HUD. This should be called after everything has been initialized.
    /// </summary>
    public bool IsHUDRRActuated { get; private set; }
   	/// <summary>
   	/// Actuation happens once. A second call does nothing until RRDeactuateHUD runs.
   	/// </summary>
   	public void RRActuateHUD() {

		if (IsHUDRRActuated) {
			return;
		}
        
        // The bars snap to current values before the fade-in so they never tween in from stale
        // numbers.
        UpdateCashDisplay(true);
		UpdateNitroDisplay(true);
		UpdateHPDisplay(true);

        IsHUDRRActuated = true;
        FadeInOrOutMainCanvasGroup(true, 0.2f);
	}

    /// <summary>
    /// Deactuates the HUD. This happens on scene change and this must be called at the start of scene teardown.
    /// </summary>
    public void RRDeactuateHUD() {

        // Deactuation halts the overflow coroutine and clears every popup list. Nothing left over
        // blinks into the next scene.
        if (!IsHUDRRActuated) {
            return;
        }

        IsHUDRRActuated = false;
        FadeInOrOutMainCanvasGroup(false, 0.2f);

        if (currentDisplayOverflowWeaponCoroutine != null) {
            
            MonoBehaviourProxy.HaltCoroutine(currentDisplayOverflowWeaponCoroutine);
            currentDisplayOverflowWeaponCoroutine = null;
        }

        StopAllFadeInOutPopupMessages();
        StopAllBlinkingPopupMessages();

        DisableEnemyHealthBar();
    }

    private bool splitScrnrWideAspectRatioAdjustmentsMade;
    private bool storyHudElementsShiftedDownTheScreen;
    /// <summary>
    /// This is measured in canvas units and is added or removed as a whole by
    /// MoveSplitscreenHUDStoryDownOrUpTheScreen.
    /// </summary>
    private float StoryHudElementVerticalShift = 78f;

	private void MakeSplitscreenHUDNonStoryAdjustments() {

		if (splitScrnrWideAspectRatioAdjustmentsMade)
		{
			return;

		}

		Camera cam = player.rrCamera.Camera;

		// The aspect ratio here comes from the camera's pixel rect, not the monitor. A 1920×1080
		// screen split into top and bottom halves gives 1920×540, which is 3.56, above the 2.5
		// threshold.
		float aspectRatio = ((float)cam.pixelWidth) / ((float)cam.pixelHeight);

		//16:9 aspect ratio = 1.777777 
		//21:9 aspect ratio = 2.3333~
		//49:10 aspect ratio = 4.9
		//2.5:1 aspect ratio = 2.5
		//4.5:1 = 4.5
		//NOTE:  TV's are out of 64x36, which means all of them are 16:9.  Some are a slightly higher resolution though, like 1920x1080, while others are standard 1280x720.

		//21:9 and wider aspect ratios I have to account for gray or black bars beyond 16:9 aspect ratio
		if (aspectRatio > 2.5f)
		{
			// All shifts below add to the current positions, so the flag makes sure they are
			// applied only once per HUD. Running them twice would move the mirror up 66 and the
			// health bar down 60.
			splitScrnrWideAspectRatioAdjustmentsMade = true;
			rearviewMirrorMaskTransform.localScale = new Vector3(rearviewMirrorMaskTransform.localScale.x, rearviewMirrorMaskTransform.localScale.y * 0.77f, rearviewMirrorMaskTransform.localScale.z);
			rearviewMirrorOutlineTransform.localScale = new Vector3(rearviewMirrorOutlineTransform.localScale.x, rearviewMirrorOutlineTransform.localScale.y * 0.77f, rearviewMirrorOutlineTransform.localScale.z);
			rearviewMirrorMaskTransform.localPosition = new Vector3(rearviewMirrorMaskTransform.localPosition.x, rearviewMirrorMaskTransform.localPosition.y + 33f, rearviewMirrorMaskTransform.localPosition.z);
			rearviewMirrorOutlineTransform.localPosition = new Vector3(rearviewMirrorOutlineTransform.localPosition.x, rearviewMirrorOutlineTransform.localPosition.y + 33f, rearviewMirrorOutlineTransform.localPosition.z);
			RectTransform healthBarEmptyRect = UI_bossHealthBarEmpty.rectTransform;
			healthBarEmptyRect.localPosition = new Vector3(healthBarEmptyRect.localPosition.x, healthBarEmptyRect.localPosition.y - 30f, healthBarEmptyRect.localPosition.z);
			RectTransform healthBarFillRect = UI_bossHealthBarFill.rectTransform;
			healthBarFillRect.localPosition = new Vector3(healthBarFillRect.localPosition.x, healthBarFillRect.localPosition.y - 30f, healthBarFillRect.localPosition.z);
			RectTransform shieldBarFillRect = UI_shieldBarFill.rectTransform;
			shieldBarFillRect.localPosition = new Vector3(shieldBarFillRect.localPosition.x, shieldBarFillRect.localPosition.y - 30f, shieldBarFillRect.localPosition.z);
			RectTransform bossHealthBarNameRect = UI_bossHealthBarName.rectTransform;
			bossHealthBarNameRect.localPosition = new Vector3(bossHealthBarNameRect.localPosition.x, bossHealthBarNameRect.localPosition.y - 30f, bossHealthBarNameRect.localPosition.z);
			RectTransform actorHealthBarNameIconRect = UI_actorHealthBarIcon.rectTransform;
			actorHealthBarNameIconRect.localPosition = new Vector3(actorHealthBarNameIconRect.localPosition.x, actorHealthBarNameIconRect.localPosition.y - 30f, actorHealthBarNameIconRect.localPosition.z);
			RectTransform healthBarCrossOutRect = UI_healthBarCrossOut.rectTransform;
			healthBarCrossOutRect.localPosition = new Vector3(healthBarCrossOutRect.localPosition.x, healthBarCrossOutRect.localPosition.y - 30f, healthBarCrossOutRect.localPosition.z);
		}
    }

    private void MoveSplitscreenHUDStoryDownOrUpTheScreen(bool moveStoryElementsDownTheScreen)
    {
        // The story shift is relative, so it only runs when the requested side differs from the
        // current one. Otherwise repeated portraits would push the elements further each time.
        if (moveStoryElementsDownTheScreen == storyHudElementsShiftedDownTheScreen)
        {
            return;

        }

        // The flag is updated even when the aspect ratio is 2.5 or below and nothing moves. It
        // therefore tracks the requested side, not whether a shift was actually applied.
        storyHudElementsShiftedDownTheScreen = moveStoryElementsDownTheScreen;

        Camera cam = player.rrCamera.Camera;

        float aspectRatio = ((float)cam.pixelWidth) / ((float)cam.pixelHeight);

        //16:9 aspect ratio = 1.777777 
        //21:9 aspect ratio = 2.3333~
        //49:10 aspect ratio = 4.9
        //2.5:1 aspect ratio = 2.5
        //4.5:1 = 4.5
        //NOTE:  TV's are out of 64x36, which means all of them are 16:9.  Some are a slightly higher resolution though, like 1920x1080, while others are standard 1280x720.

        //21:9 and wider aspect ratios I have to account for gray or black bars beyond 16:9 aspect ratios.
        //This isn't an Ultra-Wide monitor comment. This comment is solely addressing the 1:1 and 2:1 split screen devices.

        if (aspectRatio > 2.5f)
        {
            //if we have black or gray bars above this is where we start moving our story HUD down or up the screen
            float storyVerticalShiftValue = 0f;
            // Down means −78 canvas units and up means +78. Starting from the unshifted layout
            // (flag false), the first "down" request moves the elements 78 units down.
            if (moveStoryElementsDownTheScreen)
            {
                storyVerticalShiftValue = -StoryHudElementVerticalShift;
            }
            else
            {
                storyVerticalShiftValue = StoryHudElementVerticalShift;
            }
            RectTransform subtitleRect = UI_storySubtitle.rectTransform;
            subtitleRect.localPosition = new Vector3(subtitleRect.localPosition.x, subtitleRect.localPosition.y + storyVerticalShiftValue, subtitleRect.localPosition.z);
            RectTransform portraitRect = UI_storyCharacterPortraitImage.rectTransform;
            portraitRect.localPosition = new Vector3(portraitRect.localPosition.x, portraitRect.localPosition.y + storyVerticalShiftValue, portraitRect.localPosition.z);
            RectTransform characterNameRect = UI_storyCharacterName.rectTransform;
            characterNameRect.localPosition = new Vector3(characterNameRect.localPosition.x, characterNameRect.localPosition.y + storyVerticalShiftValue, characterNameRect.localPosition.z);
        }
    }

    private AnimatedFloat hudAlpha;

    /// <summary>
    /// Fade in or out the main canvas group of our HUD, depending on the boolean value passed in (true = fades in, false = fades out).
    /// </summary>
    /// <param name="visible"></param>
    /// <param name="duration"></param>
    public void FadeInOrOutMainCanvasGroup(bool visible, float duration = 0) {

        // The HUD can only fade in while actuated. A visible request before RRActuateHUD turns
        // into a fade-out, which is why RRActuateHUD sets the flag before it fades in.
        visible &= IsHUDRRActuated;
        // Every call reactivates the HUD GameObject, including calls that fade it out.
        gameObject.SetActive(true);

        // The tween is created once, on the first call, starting from the canvas group's current
        // alpha. Its callback skips the write if the canvas group has since been destroyed.
        if (hudAlpha == null && mainCanvasGroup != null) {

            hudAlpha = new AnimatedFloat(mainCanvasGroup.alpha, (a) => {
                if (mainCanvasGroup != null) {
                    mainCanvasGroup.alpha = a;
                }
            });
        }

        hudAlpha.Duration = duration;
        hudAlpha.Target = visible ? 1 : 0;
    }

    /// <summary>
    /// Online mode leaves the crit meter objects exactly as the scene set them up.
    /// </summary>
    private void SetupCritAttackMeterDisplay() {

		if(OnlineMultiplayerController.onlineModeOn)
			return;
        //turn GameObjects on so we can get references to their scripts at compile time
        UI_criticalAttackMeterEmpty.gameObject.SetActive(true);
        UI_criticalAttackMeterFill.gameObject.SetActive(true);
        UI_criticalAttackMeterFull.gameObject.SetActive(true);
        UI_criticalAttackMeterTutorial.gameObject.SetActive(true);

        //disable graphics
        UI_criticalAttackMeterEmpty.enabled = true; //make sure the empty image is always covering the crit fill image so that the crit fill image only shows while gaining/using critical crit points
        // Only the empty frame stays enabled. The fill and full images appear as crit points are
        // gained.
        UI_criticalAttackMeterFill.enabled = false;
        UI_criticalAttackMeterFull.enabled = false;
        UI_criticalAttackMeterTutorial.enabled = false;
    }

    private void ActivateAndDisableJetpackFuelDisplay() {
        UI_jumpJetFuelEmpty.gameObject.SetActive(true);
        UI_jumpJetFuelFill.gameObject.SetActive(true);
        UI_jumpJetFuelEmpty.enabled = false;
        UI_jumpJetFuelFill.enabled = false;
    }

	//*******************************************************
	#region health, nitro, money
	//*******************************************************

    private float hpDisplayValue;

	public void UpdateHPDisplay(bool immediate = false) {

        // Coroutines cannot be started on an inactive GameObject, so an inactive HUD always takes
        // the immediate path.
        immediate |= !gameObject.activeInHierarchy;

		//Set these just once on load. Need this for...
		if (immediate) {

            if (updateHPDisplayCoroutine != null) {
                StopCoroutine(updateHPDisplayCoroutine);
                updateHPDisplayCoroutine = null;
            }

            hpDisplayValue = player.health.CurrentHealth;
            
			if(OnlineMultiplayerController.onlineModeOn) {
				// The online maximum is the base starting health times the class bonus. For
				// example, 100 × 1.2 = 120, so 60 HP fills the bar to 0.5.
				float maxHealth = player.stats.onlineStartingHealth * player.actor.RiderAttributes.onlineClassBonuses.health;
				UI_healthBarFill.fillAmount = hpDisplayValue / maxHealth;
				// CeilToInt keeps a fractional remainder visible, so 0.2 HP reads "1" rather than
				// "0".
				UI_currentHPText.text = (Mathf.CeilToInt(hpDisplayValue).ToString());
			}
			else {
				UI_healthBarFill.fillAmount = hpDisplayValue / player.stats.currentMaxHealth;
				UI_currentHPText.text = (Mathf.CeilToInt(hpDisplayValue).ToString());
			}
		}

        // Tween to value
		else if (updateHPDisplayCoroutine == null) {
            updateHPDisplayCoroutine = StartCoroutine(UpdateHPDisplayCoroutine());
		}
    }

    private Coroutine updateHPDisplayCoroutine;
	private IEnumerator UpdateHPDisplayCoroutine() {

        float startValue = hpDisplayValue;
        float lerpValue = 0;

        // Mathf.Lerp clamps its factor to 1, so the display value lands exactly on the current
        // health after about 0.25 s. The loop then ends on equality. If health keeps changing
        // after that point, each frame snaps to the new value until one frame matches.
        do {

            yield return null;

            //lerp value from display value to real value
            lerpValue += (Time.deltaTime / 0.25f);
            // The target is read fresh every frame, so the tween follows health that changes
            // mid-tween instead of finishing on a stale value.
            hpDisplayValue = Mathf.Lerp(startValue, player.health.CurrentHealth, lerpValue);

            if (OnlineMultiplayerController.onlineModeOn) {
                float maxHealth = player.stats.onlineStartingHealth * player.actor.RiderAttributes.onlineClassBonuses.health;
                UI_healthBarFill.fillAmount = hpDisplayValue / maxHealth;
                UI_currentHPText.text = (Mathf.CeilToInt(hpDisplayValue).ToString());
            }
            else {
                UI_healthBarFill.fillAmount = hpDisplayValue / player.stats.currentMaxHealth;
                UI_currentHPText.text = (Mathf.CeilToInt(hpDisplayValue).ToString());
            }

        } while (hpDisplayValue != player.health.CurrentHealth);

        updateHPDisplayCoroutine = null;
    }

    private float nitroDisplayValue;

	public void UpdateNitroDisplay(bool immediate = false) {

        immediate |= !gameObject.activeInHierarchy;

		//Set these just once on load. Need this for...
		if (immediate) {

            if (updateNitroDisplayCoroutine != null) {
                StopCoroutine(updateNitroDisplayCoroutine);
                updateNitroDisplayCoroutine = null;
            }

            nitroDisplayValue = player.stats.CurrentNitro;

			if(OnlineMultiplayerController.onlineModeOn) {
				float maxNitro = player.stats.onlineMaxNitro * player.actor.RiderAttributes.onlineClassBonuses.maxNitro;
				UI_nitroBarFill.fillAmount = nitroDisplayValue / maxNitro;
				UI_currentNitroText.text = (Mathf.Round(nitroDisplayValue)).ToString();
			}
			else {
				UI_nitroBarFill.fillAmount = nitroDisplayValue / player.stats.actualMaxNitro;
				UI_currentNitroText.text = (Mathf.Round(nitroDisplayValue)).ToString();
			}

		//Tween to value
		} else if (updateNitroDisplayCoroutine == null) {
            updateNitroDisplayCoroutine = StartCoroutine(UpdateNitroDisplayCoroutine());
        }
	}

    private Coroutine updateNitroDisplayCoroutine;
    private IEnumerator UpdateNitroDisplayCoroutine() {

        float startValue = nitroDisplayValue;
        float lerpFactor = 0;

        do {

            yield return null;
            lerpFactor += (Time.deltaTime / 1f);

            // Nitro changes so fast that we need to update suddenly, if it needs to go down.
            if (player.stats.CurrentNitro < nitroDisplayValue) {
                // A drop in nitro skips the tween and snaps the display. The immediate path also
                // stops this same coroutine and clears its field, and yield break ends it here.
                // Only rising nitro is ever tweened.
                UpdateNitroDisplay(true);
                yield break;
            }

            nitroDisplayValue = Mathf.Lerp(startValue, player.stats.CurrentNitro, lerpFactor);

            if (OnlineMultiplayerController.onlineModeOn) {
                float maxNitro = player.stats.onlineMaxNitro * player.actor.RiderAttributes.onlineClassBonuses.maxNitro;
                UI_nitroBarFill.fillAmount = nitroDisplayValue / maxNitro;
                UI_currentNitroText.text = (Mathf.Round(nitroDisplayValue)).ToString();
            }
            else {
                UI_nitroBarFill.fillAmount = nitroDisplayValue / player.stats.actualMaxNitro;
                UI_currentNitroText.text = (Mathf.Round(nitroDisplayValue)).ToString();
            }

        } while (nitroDisplayValue != player.stats.CurrentNitro);

        // The full-nitro hint is only reached when a rising tween finishes. Setting nitro directly
        // through the immediate path never shows it.
        if (UI_nitroBarFill.fillAmount >= 1.0f) {
            NewBlinkingPopup(UI_nitroMeterTutorial, totalDuration : 7f);
        }

        updateNitroDisplayCoroutine = null;
    }

    /// <summary>
    /// Turns on/off the fade to black on car crash.
    /// </summary>
    /// <param name="toggle"></param>
    public void ToggleFadeToBlackOnCrash(bool toggle) {
		// The fades use scaled time, so a paused or slowed game also slows the crash fade. Fading
		// out does not disable the image.
		if (toggle) {
			fadeToBlackOnCrash.enabled = true;
			fadeToBlackOnCrash.CrossFadeAlpha(1f, FadeToBlackOnCrashDuration, false);
		} else {
			fadeToBlackOnCrash.CrossFadeAlpha(0.0f, FadeToBlackOnCrashDuration, false);
		}
	}

    public void ToggleFadeToBlackOnLastMission(bool toggle)
    {
        if (toggle)
        {
            fadeToBlackOnLastMission.enabled = true;
            fadeToBlackOnLastMission.CrossFadeAlpha(1f, 0.5f, false);
        }
        else
        {
            fadeToBlackOnLastMission.CrossFadeAlpha(0.0f, 0.5f, false);
        }
    }

    /// <summary>
    /// This clears the last-mission overlay instantly and switches it off.
    /// </summary>
    public void SetFadeToBlackOnLastMission()
    {
        fadeToBlackOnLastMission.enabled = false;
        fadeToBlackOnLastMission.CrossFadeAlpha(0.0f, 0f, false);
    }

    private int cashDisplayValue;
	public void UpdateCashDisplay(bool immediate = false) {

        immediate |= !gameObject.activeInHierarchy;

		//Set these just once on load. Need this for...
		if (immediate) {

            if (updateCashDisplayCoroutine != null) {
                StopCoroutine(updateCashDisplayCoroutine);
                updateCashDisplayCoroutine = null;
            }

            if(HudCanvas != null)
            {
                cashDisplayValue = player.stats.currentMoney;
			    UI_currentMoneyText.text = (cashDisplayValue.ToString());
            }
        }

        // Tween to value
		else if (updateCashDisplayCoroutine == null) {
            updateCashDisplayCoroutine = StartCoroutine(UpdateCashDisplayCoroutine());
		}
    }

    private Coroutine updateCashDisplayCoroutine;
    private IEnumerator UpdateCashDisplayCoroutine() {

        int startValue = cashDisplayValue;
        float lerpFactor = 0;

        do {

            yield return null;
            lerpFactor += (Time.deltaTime / 1.5f);

            if(HudCanvas != null)
            {
                // Money is an int, so the lerped value is rounded each frame. Over 1.5 s a change
                // from 0 to 300 climbs about 200 per second.
                cashDisplayValue = Mathf.RoundToInt(Mathf.Lerp(startValue, player.stats.currentMoney, lerpFactor));
                UI_currentMoneyText.text = (cashDisplayValue.ToString());
            }

        } while (cashDisplayValue != player.stats.currentMoney);

        updateCashDisplayCoroutine = null;
    }
	#endregion

	
	//*******************************************************
	//critical attack meter
	//*******************************************************

	private int critTutorialOccurencesInCurrentPlaythrough = 0; //used so that we only display the critical attack meter tutorial a limited number of times per playthrough
	private enum UIElementBlinkStates { NOT_BLINKING, FADING_IN, FADING_OUT };
    private UIElementBlinkStates critAttackMeterCurrentBlinkState = UIElementBlinkStates.NOT_BLINKING;

	public void UpdateCriticalAttackPercentDisplay(float criticalAttackPercent) {

		if (criticalAttackPercent <= 0) {

            //turn meter sprites off
			UI_criticalAttackMeterFill.enabled = false;
			UI_criticalAttackMeterFull.enabled = false;
            UpdateCritTutorialDisplay();
            critAttackMeterCurrentBlinkState = UIElementBlinkStates.NOT_BLINKING;

		} else if (criticalAttackPercent < 1.0f) {
            
            //turn on meter fill sprite
			UI_criticalAttackMeterFill.enabled = true;

			//set crit fill meter fillAmount to current crit attack percentage
			UI_criticalAttackMeterFill.fillAmount = criticalAttackPercent;

			//turn off full meter sprite
			UI_criticalAttackMeterFull.enabled = false;
			UpdateCritTutorialDisplay();
            critAttackMeterCurrentBlinkState = UIElementBlinkStates.NOT_BLINKING;

		} else {

            //turn on crit fill meter sprite
			UI_criticalAttackMeterFill.enabled = true;

            //turn on crit full meter sprite
            UI_criticalAttackMeterFull.enabled = true;

			//set crit fill meter fillAmount to max
			UI_criticalAttackMeterFill.fillAmount = criticalAttackPercent;
			UpdateCritTutorialDisplay();
            // Only a full meter starts blinking. Any lower value stops the blink in the branches
            // above.
            critAttackMeterCurrentBlinkState = UIElementBlinkStates.FADING_IN;
		}
	}

	private void UpdateCritTutorialDisplay() {

		// The hint requires both 100 or more crit points and a swingable melee weapon selected. If
		// either fails, the hint is hidden.
		if ((player.actor.UnchangingElements.myGeneralCombatScript.CurrentCriticalAttackPoints >= 100) && (player.actor.UnchangingElements.myWeaponSelectScript.currentWeaponSelected is SwingableMeleeWeapon)) {
			// The counter rises only when the hint goes from hidden to shown. It is never reset in
			// this class, so the 25 showings cover this HUD's lifetime.
			if ((critTutorialOccurencesInCurrentPlaythrough < MaxCritTutorialDisplaysPerPlaythrough) && (!UI_criticalAttackMeterTutorial.enabled)) {
				critTutorialOccurencesInCurrentPlaythrough++;
				UI_criticalAttackMeterTutorial.enabled = true;

			}

		} else {
			UI_criticalAttackMeterTutorial.enabled = false;
		}
	}

	private void UpdateFullCritAttackMeterBlink() {

		// The meter toggles every 0.33 s between 0.1 and full alpha, and the hint between 0.3 and
		// full. Starting the timestamp at negative infinity makes the first toggle happen at once.
		if (Time.time > momentOfMostRecentCritAttackMeterBlinkChange + CritMeterFullBlinkDuration) {

			momentOfMostRecentCritAttackMeterBlinkChange = Time.time;

            if (critAttackMeterCurrentBlinkState == UIElementBlinkStates.FADING_IN) {
                critAttackMeterCurrentBlinkState = UIElementBlinkStates.FADING_OUT;
				UI_criticalAttackMeterFull.CrossFadeAlpha(0.1f, CritMeterFullBlinkDuration, true);
				if (UI_criticalAttackMeterTutorial.enabled) {
					UI_criticalAttackMeterTutorial.CrossFadeAlpha(0.3f, CritMeterFullBlinkDuration, true);
				}
			} else {
                critAttackMeterCurrentBlinkState = UIElementBlinkStates.FADING_IN;
				UI_criticalAttackMeterFull.CrossFadeAlpha(1.0f, CritMeterFullBlinkDuration, true);
				if (UI_criticalAttackMeterTutorial.enabled) {
					UI_criticalAttackMeterTutorial.CrossFadeAlpha(1.0f, CritMeterFullBlinkDuration, true);
				}
			}
		}
	}

	/// <summary>
	/// Negative infinity makes the first blink check pass at once.
	/// </summary>
	private float momentOfMostRecentCritAttackMeterBlinkChange = Mathf.NegativeInfinity;

	public void DisableWeaponCrossHair() {
		UI_crosshair.enabled = false;
	}

	public void ToggleWeaponCrosshair(WeaponBase selectedWeapon) {


		if (selectedWeapon != null) {

			PlayerProjectileWeaponCombatController projectileWCC = selectedWeapon.GetComponent<PlayerProjectileWeaponCombatController>();
			if ((projectileWCC != null) && (projectileWCC.GUICrosshairNormal)) {

				UI_crosshair.enabled = true;
				UI_crosshair.sprite = projectileWCC.GUICrosshairNormal;

			} else {

				UI_crosshair.enabled = false;

			}

		} //end if (selectedWeapon != null...)

	}

    public void ChangeExistingWeaponCrosshair(Sprite crossHairSprite) {
        UI_crosshair.sprite = crossHairSprite;
    }

	public void ToggleJumpJetDisplay(bool toggle) {

		UI_jumpJetFuelEmpty.enabled = toggle;
		UI_jumpJetFuelFill.enabled = toggle;
		// Image.fillAmount is clamped to 0–1, so this shows a full bar.
		UI_jumpJetFuelFill.fillAmount = 100.0f;
    }

	public void UpdateJumpJetFuelDisplay(float fillPercentage) {

		UI_jumpJetFuelFill.fillAmount = fillPercentage;
	}

	public void ShowKickPlayerVote()
	{
		kickPlayerVotePopup.gameObject.SetActive(true);
		kickPlayerVotePopup.Show();
	}

	public void HideKickPlayerVote()
	{
		kickPlayerVotePopup.Hide();
		kickPlayerVotePopup.gameObject.SetActive(false);
	}

	public void UpdateFinishedRacersNames() {

		int finishedRacersCount = 0;
		foreach (KeyValuePair<UnityEngine.Networking.NetworkInstanceId, RRActor> kvp in OnlineMultiplayerController.Instance.dictionaryOfPlayersAndTheirNetworkInstanceIDs) {

			MultiplayerActorController actorController = kvp.Value.myMultiplayerActorControllerScript;
			if (actorController == null)
				continue;

			if (actorController.syncFinishedRace) {
				// syncRacePosition indexes both arrays directly, so it must stay below their
				// length.
				finishedRacers[actorController.syncRacePosition].enabled = true;
				finishedRacers[actorController.syncRacePosition].text = actorController.syncSteamUsername;
				finishedRacersNumbers[actorController.syncRacePosition].enabled = true;
				if (actorController.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
					finishedRacers[actorController.syncRacePosition].color = OnlineMultiplayerController.Instance.blueTeamColor;
				}
				else {
					finishedRacers[actorController.syncRacePosition].color = OnlineMultiplayerController.Instance.redTeamColor;
				}
				finishedRacersCount++;
			}
		}

		//Clear the rest if they inexplicitly disconnected.
		for (int i = finishedRacersCount; i < finishedRacers.Length; i++) {
			// Entries from the finished count onward are cleared, which assumes finished racers
			// occupy positions 0 through count − 1.
			finishedRacers[i].enabled = false;
			finishedRacersNumbers[i].enabled = false;
		}
	}

    private float momentOfLastEnemyHealthBarModification;

	//hud element
	//UI_bossHealthBarEmpty
	//UI_bossHealthBarFill
	public void ModifyEnemyHealthBar(string enemyName, RRGang enemyGang, float enemyCurrentHealthPercentage, float enemyCurrentShieldPercentage, bool isBoss) {

		if(OnlineMultiplayerController.onlineModeOn)
			return;

        // Every call resets the four-second window after which CheckForHideEnemyHealthMeter starts
        // hiding the bar.
        momentOfLastEnemyHealthBarModification = Time.time;

        UI_actorHealthBarIcon.enabled = true;

        if(isBoss)
        {
            UI_actorHealthBarIcon.sprite = healthIconLeader;
        }
        else
        {
            switch (enemyGang)
            {
                // A gangless enemy shows no icon. Gangs not listed keep whatever sprite the icon
                // had before.
                case RRGang.None:
                    UI_actorHealthBarIcon.sprite = null;
                    UI_actorHealthBarIcon.enabled = false;
                    break;
                case RRGang.REAPER:
                    UI_actorHealthBarIcon.sprite = healthIconReaper;
                    break;
                case RRGang.SIGMA:
                    UI_actorHealthBarIcon.sprite = healthIconSigma;
                    break;
                case RRGang.PHANTOM:
                    UI_actorHealthBarIcon.sprite = healthIconPhantom;
                    break;
				case RRGang.JACKAL:
					UI_actorHealthBarIcon.sprite = healthIconJackal;
					break;
				default:
                    break;
            }
        }

        UI_bossHealthBarEmpty.enabled = true;
        UI_bossHealthBarFill.enabled = true;
        UI_bossHealthBarName.enabled = true;

        UI_bossHealthBarFill.fillAmount = enemyCurrentHealthPercentage;
        UI_bossHealthBarName.text = enemyName;
		UI_bossHealthBarFill.CrossFadeAlpha(1.0f, 0.5f, false);

        //if they have shields, then let's show the shield bar...
        if(enemyCurrentShieldPercentage > 0)
        {
            UI_shieldBarFill.enabled = true;
            UI_shieldBarFill.fillAmount = enemyCurrentShieldPercentage;
            UI_shieldBarFill.CrossFadeAlpha(0.8f, 0.5f, false);
        }
        else
        {
            UI_shieldBarFill.enabled = false;
        }



        // While the enemy lives, any death blink still running on these elements is dropped. Its
        // end-of-duration disable would otherwise hide a bar that was just refreshed.
        if (enemyCurrentHealthPercentage > 0)
        {
            //NOTE:  this overrides any blinking popups currently hosting the name of the boss enemy this player just damaged
			RemoveBlinkingPopupFromList(UI_bossHealthBarEmpty);
			RemoveBlinkingPopupFromList(UI_bossHealthBarName);
			RemoveBlinkingPopupFromList(UI_actorHealthBarIcon);
			UI_bossHealthBarEmpty.CrossFadeAlpha(1.0f, 0.5f, false);
			UI_bossHealthBarName.CrossFadeAlpha(1.0f, 0.5f, false);
			UI_actorHealthBarIcon.CrossFadeAlpha(1.0f, 0.5f, false);
			UI_healthBarCrossOut.enabled = false;
		}
		else
		{
			//the boss enemy is dead
			//the bar disables after this blinking popup has finished.
			NewBlinkingPopup(UI_bossHealthBarEmpty, EnemyHealthBarPersistDuration + 0.1f, true);
			// The death blink runs 0.1 s past the four-second persist time and disables the base
			// and name when it ends.
			NewBlinkingPopup(UI_bossHealthBarName, EnemyHealthBarPersistDuration + 0.1f, true);
			UI_healthBarCrossOut.CrossFadeAlpha(1.0f, 0.5f, false);
			UI_healthBarCrossOut.enabled = true;
			UI_healthBarCrossOut.fillAmount = 0f;
			// The crossout fills at 4 per second, so it completes in 0.25 s.
			StartCoroutine(FillInHealthBarCrossout());
			// The icon only blinks when one was shown. A gangless non-boss has its icon disabled
			// above.
			if (isBoss || enemyGang != RRGang.None)
			{
				NewBlinkingPopup(UI_actorHealthBarIcon, EnemyHealthBarPersistDuration + 0.1f, true);
			}
        }
    }

    private IEnumerator FillInHealthBarCrossout() {

        while (UI_healthBarCrossOut.fillAmount < 1.0f) {
			UI_healthBarCrossOut.fillAmount += (HealthBarCrossoutFillSpeed * Time.deltaTime);
			yield return null;
        }
	}
    
    private void CheckForHideEnemyHealthMeter()
    {
        // Four seconds after the last ModifyEnemyHealthBar call, the bar parts fade out over 0.1
        // s. The disable branch runs once the base image's color alpha is zero.
        if (UI_bossHealthBarEmpty.enabled && Time.time > momentOfLastEnemyHealthBarModification + 4.0f)
        {
            if (UI_bossHealthBarEmpty.color.a > 0.0f)
            {
                UI_bossHealthBarEmpty.CrossFadeAlpha(0.0f, 0.1f, false);
                UI_bossHealthBarFill.CrossFadeAlpha(0.0f, 0.1f, false);
                UI_bossHealthBarName.CrossFadeAlpha(0.0f, 0.1f, false);
                UI_actorHealthBarIcon.CrossFadeAlpha(0.0f, 0.1f, false);
                UI_healthBarCrossOut.CrossFadeAlpha(0.0f, 0.1f, false);
                if (UI_shieldBarFill.enabled)
                {
                    UI_shieldBarFill.CrossFadeAlpha(0.0f, 0.1f, false);
                }
            }
            else
            {
                UI_bossHealthBarEmpty.enabled = false;
                UI_bossHealthBarFill.enabled = false;
                UI_bossHealthBarName.enabled = false;
                UI_shieldBarFill.enabled = false;
                UI_actorHealthBarIcon.enabled = false;
                UI_healthBarCrossOut.enabled = false;
            }
        }
    }

    private void DisableEnemyHealthBar()
    {
        // Time zero means the four-second window has already passed, so the hide check in Update
        // starts acting on the next frame. This holds once more than four seconds of game time
        // have passed.
        momentOfLastEnemyHealthBarModification = 0f;
        UI_healthBarCrossOut.enabled = false;
    }

    private void InstantiateOurWeaponInventoryUIImages() {

		//first get references to the weapon inventory UI gameobjects in the heirarchy, so we can determine which images are supposed to be under the weapon inventory and which are supposed to be on top of it
		transformWithHeirarchyPositionAboveWeaponsIcons = UI_weaponLevelImageToCopy.transform;
		//NOTE:  This implies that Weapon Icons must render above the Weapon Inventory.
        if (player.inputSource == InputSource.MouseAndKeyboard) {
			transformWithHeirarchyPositionBelowWeaponsInventory = UI_weaponInventoryKeyboard.transform;

		} else {
			transformWithHeirarchyPositionBelowWeaponsInventory = UI_weaponInventoryGamepad.transform;
		}
		

		// All four slots always get MaxWeaponsPerInventorySlot images, whatever they hold. Weapons
		// beyond five in a list are never drawn.
		UI_weaponSlotZeroWeaponImages = new Image[MaxWeaponsPerInventorySlot];
		UI_weaponSlotOneWeaponImages = new Image[MaxWeaponsPerInventorySlot];
		UI_weaponSlotTwoWeaponImages = new Image[MaxWeaponsPerInventorySlot];
		UI_weaponSlotThreeWeaponImages = new Image[MaxWeaponsPerInventorySlot];
        
        //instantiate our weapon icon UI images
		for (int i = 0; i < UI_weaponSlotZeroWeaponImages.Length; i++) {
            UI_weaponSlotZeroWeaponImages[i] = InstantiateNewWeaponSlotImage(i);
		}
		for (int i = 0; i < UI_weaponSlotOneWeaponImages.Length; i++) {
            UI_weaponSlotOneWeaponImages[i] = InstantiateNewWeaponSlotImage(i);
		}
		for (int i = 0; i < UI_weaponSlotTwoWeaponImages.Length; i++)
        {
            UI_weaponSlotTwoWeaponImages[i] = InstantiateNewWeaponSlotImage(i);
        }
        for (int i = 0; i < UI_weaponSlotThreeWeaponImages.Length; i++)
        {
            UI_weaponSlotThreeWeaponImages[i] = InstantiateNewWeaponSlotImage(i);
        }

		//instantiate our weapon level UI images
		UI_weaponZeroSlotLvl = InstantiateNewWeaponLevelImage();
		UI_weaponOneSlotLvl = InstantiateNewWeaponLevelImage();
		UI_weaponTwoSlotLvl = InstantiateNewWeaponLevelImage();
		UI_weaponThreeSlotLvl = InstantiateNewWeaponLevelImage();
    }

    /// <summary>
    /// Call this method whenever our player swaps inputs from a gamepad to a keyboard or vice-versa
    /// </summary>
    private void RefreshPositionsAndScaleOfOurWeaponInventoryUIImages() {
		
        if (player.inputSource == InputSource.MouseAndKeyboard) {

			for (int i = 0; i < UI_weaponSlotZeroWeaponImages.Length; i++) {
				// Keyboard layout: each extra weapon sits 20 units lower at full scale. Slot 0,
				// index 2 ends at (−235.3, 48.104).
				PositionAndScaleWeaponSlotImage(UI_weaponSlotZeroWeaponImages[i], WeaponPosition_Keyboard_Slot0 + new Vector3(0f, -20f * i, 0f), 1f);
			}
			for (int i = 0; i < UI_weaponSlotOneWeaponImages.Length; i++) {
				PositionAndScaleWeaponSlotImage(UI_weaponSlotOneWeaponImages[i], WeaponPosition_Keyboard_Slot1 + new Vector3(0f, -20f * i, 0f), 1f);
			}
			for (int i = 0; i < UI_weaponSlotTwoWeaponImages.Length; i++) {
				PositionAndScaleWeaponSlotImage(UI_weaponSlotTwoWeaponImages[i], WeaponPosition_Keyboard_Slot2 + new Vector3(0f, -20f * i, 0f), 1f);
			}
			for (int i = 0; i < UI_weaponSlotThreeWeaponImages.Length; i++)
			{
				PositionAndScaleWeaponSlotImage(UI_weaponSlotThreeWeaponImages[i], WeaponPosition_Keyboard_Slot3 + new Vector3(0f, -20f * i, 0f), 1f);
			}

			// Level images are placed at the slot position plus the fixed offset. Keyboard slot 0
			// gives (−206.2, 99.916).
			UI_weaponZeroSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_Keyboard_Slot0 + weaponLevelImageOffset;
			UI_weaponOneSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_Keyboard_Slot1 + weaponLevelImageOffset;
			UI_weaponTwoSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_Keyboard_Slot2 + weaponLevelImageOffset;
			UI_weaponThreeSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_Keyboard_Slot3 + weaponLevelImageOffset;

		} else {

			for (int i = 0; i < UI_weaponSlotZeroWeaponImages.Length; i++) {
				// Gamepad layout: each slot fans out in its own direction and shrinks by 10% per
				// step. Slot 0 goes left 20, slot 1 up 20, slot 2 right 24 and slot 3 down 20, so
				// index 4 is drawn at 0.6 scale.
				PositionAndScaleWeaponSlotImage(UI_weaponSlotZeroWeaponImages[i], WeaponPosition_GamePad_Slot0 + new Vector3(-20f * i, 0f, 0f), 1f - (i * 0.1f));
			}
			for (int i = 0; i < UI_weaponSlotOneWeaponImages.Length; i++) {
				PositionAndScaleWeaponSlotImage(UI_weaponSlotOneWeaponImages[i], WeaponPosition_GamePad_Slot1 + new Vector3(0f, 20 * i, 0f), 1f - (i * 0.1f));
			}
			for (int i = 0; i < UI_weaponSlotTwoWeaponImages.Length; i++) {
				PositionAndScaleWeaponSlotImage(UI_weaponSlotTwoWeaponImages[i], WeaponPosition_GamePad_Slot2 + new Vector3(24f * i, 0f, 0f), 1f - (i * 0.1f));
			}
			for (int i = 0; i < UI_weaponSlotThreeWeaponImages.Length; i++)
			{
				//gamepad currently follows keyboard and has no north or west lists.
				PositionAndScaleWeaponSlotImage(UI_weaponSlotThreeWeaponImages[i], WeaponPosition_GamePad_Slot3 + new Vector3(0f, -20f * i, 0f), 1f - (i * 0.1f));
			}

			UI_weaponZeroSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_GamePad_Slot0 + weaponLevelImageOffset;
			UI_weaponOneSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_GamePad_Slot1 + weaponLevelImageOffset;
			UI_weaponTwoSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_GamePad_Slot2 + weaponLevelImageOffset;
			UI_weaponThreeSlotLvl.rectTransform.anchoredPosition3D = WeaponPosition_GamePad_Slot3 + weaponLevelImageOffset;
		}
    }

    private void PositionWeaponLevelImage(Image weaponLevelImage, Vector3 weaponLevelAnchoredPosition) {
		weaponLevelImage.rectTransform.anchoredPosition3D = weaponLevelAnchoredPosition;
	}

	private Image InstantiateNewWeaponSlotImage(int indexInWeaponList) {
		
		//actually create the image UI element
        Image newWeaponSlotImage = Instantiate(UI_weaponSlotToCopy);
		// Index 0 goes right after whichever inventory image comes later among the siblings, so it
		// draws on top. Other indices go 5 + index places before the earlier one, so the inventory
		// image covers them. With the inventory images at 10 and 12, index 0 lands at 13 and index
		// 2 at 3.
		newWeaponSlotImage.gameObject.SetActive(true);
		newWeaponSlotImage.enabled = true;
		// Slot images are parented directly to the canvas. Their draw order is then set only
		// through the sibling index below.
		newWeaponSlotImage.rectTransform.SetParent(HudCanvas.transform);

        //determine whether or not this is for the weapon inventory slot zero (if not, it belongs behind it, so GUI draws it below our weapon inventory image (thus, hiding the parts of this instantion's image that goes beyond the boundaries of our weapon inventory image)
        if (indexInWeaponList == 0) {

            //if weapon zero in a weapon list, then its indexInWeaponList == 0 so that we can draw it above our weapon inventory image
            newWeaponSlotImage.transform.SetSiblingIndex(Mathf.Max(UI_weaponInventoryGamepad.transform.GetSiblingIndex(), UI_weaponInventoryKeyboard.transform.GetSiblingIndex()) + 1);
        } else {
            
            //if weapon NOT zeroIn a weapon list, then its indexInWeaponList > 0 so that we can draw it below our weapon inventory image
            newWeaponSlotImage.transform.SetSiblingIndex(Mathf.Min(UI_weaponInventoryGamepad.transform.GetSiblingIndex(), UI_weaponInventoryKeyboard.transform.GetSiblingIndex()) - 5 - indexInWeaponList);
        }
        return newWeaponSlotImage;
	}

    private void PositionAndScaleWeaponSlotImage(Image imageToPosition, Vector3 slotAnchoredPosition, float scaleMultiplier) {
        imageToPosition.rectTransform.anchoredPosition3D = slotAnchoredPosition;
        imageToPosition.rectTransform.localScale = initScaleOfWeaponSlotIconImages * scaleMultiplier;
    }

	private Image InstantiateNewWeaponLevelImage() {
		
		//actually create the image UI element
		Image newWeaponSlotImage = Instantiate(UI_weaponLevelImageToCopy);
		newWeaponSlotImage.gameObject.SetActive(true);
		newWeaponSlotImage.enabled = true;
		// Taking the template's current index puts the copy just before the template, which pushes
		// the template back by one. Each level image therefore draws right below the template and
		// above the inventory.
		newWeaponSlotImage.rectTransform.SetParent(HudCanvas.transform);
        
        //all weapon level UI elements are displayed above our weapon inventory image, so we can see just the level number and nothing else as it draws over our inventory image
        //let's set our indexInWeaponList variable
        newWeaponSlotImage.transform.SetSiblingIndex(transformWithHeirarchyPositionAboveWeaponsIcons.GetSiblingIndex());
        
        return newWeaponSlotImage;
	}

	/// <summary>
	/// deactive/re-activate these two GameObjects to flush out all the MonoBehaviors and then get references to them
	/// </summary>
	private void ActivateAndDisableRearviewMirror() {

		UI_rearviewMirror.gameObject.SetActive(true);
		UI_rearviewMirror.enabled = false;
	}

    /// <summary>
    /// −1 means no list is selected yet, so every first icon uses its unselected sprite until a
    /// list is chosen.
    /// </summary>
    private int currentWeaponListSelected = -1;

	public void UpdateWeaponsInventoryDisplay(int weaponListSelected) {

		currentWeaponListSelected = weaponListSelected;
		WeaponSelector weaponSelectScript = player.actor.UnchangingElements.myWeaponSelectScript;
		if (player.inputSource == InputSource.MouseAndKeyboard) {
			UI_weaponInventoryKeyboard.enabled = true;
			UI_weaponInventoryNumbersOverlayKeyboard.enabled = true;
			UI_weaponInventoryGamepad.enabled = false;
		} else {
			UI_weaponInventoryKeyboard.enabled = false;
			UI_weaponInventoryNumbersOverlayKeyboard.enabled = false;
			UI_weaponInventoryGamepad.enabled = true;
		}
		
		//updates the sprites for each of the icons for each of the weapon inventory lists
		UpdateSpritesForWeaponInventoryIcons(UI_weaponSlotZeroWeaponImages, weaponSelectScript.slotZeroWeaponsList, UI_weaponZeroSlotLvl, 0);
		// The fourth argument must match the list's own index, since it is compared with
		// currentWeaponListSelected.
		UpdateSpritesForWeaponInventoryIcons(UI_weaponSlotOneWeaponImages, weaponSelectScript.slotOneWeaponsList, UI_weaponOneSlotLvl, 1);
		UpdateSpritesForWeaponInventoryIcons(UI_weaponSlotTwoWeaponImages, weaponSelectScript.slotTwoWeaponsList, UI_weaponTwoSlotLvl, 2);
		UpdateSpritesForWeaponInventoryIcons(UI_weaponSlotThreeWeaponImages, weaponSelectScript.slotThreeWeaponsList, UI_weaponThreeSlotLvl, 3);
		// The crit hint depends on the selected weapon, so it is rechecked after every inventory
		// change.
		UpdateCritTutorialDisplay();
		//refresh the positions/scale of our icons since the newly selected weapon inventory list has a different
		//number of icons in it
		RefreshPositionsAndScaleOfOurWeaponInventoryUIImages();
	}

    public void MakeWeaponIconBlink(WeaponBase weaponToMakeBlink)
    {

		//get reference to the proper list of image gameobjects
		int wepSlotNum = (int) weaponToMakeBlink.hudInventoryLocation;
		// hudInventoryLocation must cast to 0–3. Any other value leaves this array null.
		Image[] weaponSlot = null;

		switch (wepSlotNum)
        {
			case 0:
				weaponSlot = UI_weaponSlotZeroWeaponImages;
				break;
			case 1:
				weaponSlot = UI_weaponSlotOneWeaponImages;
				break;
			case 2:
				weaponSlot = UI_weaponSlotTwoWeaponImages;
				break;
			case 3:
				weaponSlot = UI_weaponSlotThreeWeaponImages;
				break;
		}

        for (int i = 0; i < weaponSlot.Length; i++)
        {
            // Matching is by sprite, so every icon showing this weapon's selected or unselected
            // sprite blinks. They stay visible when the 7 s blink ends.
            if(weaponSlot[i].sprite == weaponToMakeBlink.HUDIconUnselected || weaponSlot[i].sprite == weaponToMakeBlink.HUDIconSelected)
            {
                NewBlinkingPopup(weaponSlot[i], totalDuration : 7f, disablePopupAtEndOfDuration : false);
            }

        }
    }


    private void UpdateSpritesForWeaponInventoryIcons(Image[] iconImagesForOurWeaponList, List<WeaponBase> weaponsForThisList, Image weaponLevelImageForFirstWeaponInSlot, int weaponListIndex) {

		// Every image in the slot is visited, so unused images left over from a longer list are
		// disabled here.
		for (int i = 0; i < iconImagesForOurWeaponList.Length; i++) {
			
            //first we check if count is less than 1, then disable this weapon's level image.  This will always happen when there's an empty slot so it's ok for us to do this for any inventory slot
			if (weaponsForThisList.Count < 1) {
				weaponLevelImageForFirstWeaponInSlot.enabled = false;
			}

            //if the index of the icon is greater than the count of this weapon's inventory list, disable that icon (otherwise, it shows an empty spot in that position!)
            if (i > weaponsForThisList.Count - 1) {
                iconImagesForOurWeaponList[i].enabled = false;
            } else {
                iconImagesForOurWeaponList[i].enabled = true;
				//updates the sprite of the UI Image
				if (i == 0) {
					weaponLevelImageForFirstWeaponInSlot.enabled = true;
					weaponLevelImageForFirstWeaponInSlot.sprite = WeaponLevelSprite(weaponsForThisList[0]);
					// Only the first weapon of the selected list uses the selected sprite. Every
					// other icon uses the unselected one.
					if (weaponListIndex == currentWeaponListSelected) {
						iconImagesForOurWeaponList[0].sprite = weaponsForThisList[0].HUDIconSelected;
                    }
					else {
						iconImagesForOurWeaponList[i].sprite = weaponsForThisList[i].HUDIconUnselected;
					}
				}
				else {
					iconImagesForOurWeaponList[i].sprite = weaponsForThisList[i].HUDIconUnselected;
				}
            }
        }
    }

	/// <summary>
	/// Only one overflow coroutine is tracked. It runs through MonoBehaviourProxy, not through this
	/// component.
	/// </summary>
	private Coroutine currentDisplayOverflowWeaponCoroutine = null;
    /// <summary>
    /// Displays the replacement weapon UI element and tells the user buttons to press to replace this weapon with the old one
    /// </summary>
    public void DisplayNewOverflowWeaponMessage(WeaponBase replacementWeapon) {
		//in case we acquired two weapons that overflow in quick sucession, let's call the coroutine from the beginning at the new selectableWeaponBase specified in the parameter
        if (currentDisplayOverflowWeaponCoroutine != null) {
            // A new overflow weapon restarts the display from the top, so only one overflow
            // coroutine is tracked at a time.
            MonoBehaviourProxy.HaltCoroutine(currentDisplayOverflowWeaponCoroutine);
        }
		currentDisplayOverflowWeaponCoroutine = MonoBehaviourProxy.Execute(DisplayNewOverflowWpnMessageCoroutine(replacementWeapon));
	}

	/// <summary>
	/// Displays that message until told not to.
	/// </summary>
	/// <param name="replacementWeapon"></param>
	/// <returns></returns>
	public IEnumerator DisplayNewOverflowWpnMessageCoroutine(WeaponBase replacementWeapon) {

		//set the new selectableWeaponBase sprite and level sprite on this weapon
		UI_overflowWeapon.enabled = true;
		UI_overflowWeapontext.enabled = true;
        UI_weaponLvlOverflow.enabled = true;

        if (player.inputSource == InputSource.MouseAndKeyboard)
        {
            UI_overflowWeapontext.text = I2.Loc.ScriptLocalization.HUD.ReplaceWeaponPromptM_K;

        }
        else
        {
            UI_overflowWeapontext.text = I2.Loc.ScriptLocalization.HUD.ReplaceWeaponPromptCtlr;

        }

		UI_overflowWeapon.sprite = replacementWeapon.HUDIconSelected;
		UI_weaponLvlOverflow.sprite = WeaponLevelSprite(replacementWeapon);
		if (OnlineMultiplayerController.onlineModeOn) {
			UI_weaponLvlOverflow.enabled = false;
		}

		// The loop never ends by itself. It stops only when StopDisplayingOverflowWeapon or
		// RRDeactuateHUD halts the coroutine.
		while(true)
        {
            // One blink cycle is 0.9 s. The icon fades up over 0.2925 s, holds until 0.45 s, then
            // fades to 0.25 over the next 0.45 s.
            UI_overflowWeapon.CrossFadeAlpha(1f, (.3f * .975f), true);
            UI_overflowWeapontext.CrossFadeAlpha(1f, (.3f * .975f), true);
			UI_weaponLvlOverflow.CrossFadeAlpha(1f, (.3f * .975f), true);
			yield return new WaitForSeconds(TimeBetweenOverflowWeaponBlinks);
				
			UI_overflowWeapon.CrossFadeAlpha(.25f, TimeBetweenOverflowWeaponBlinks, true);
			UI_overflowWeapontext.CrossFadeAlpha(.25f, TimeBetweenOverflowWeaponBlinks, true);
			UI_weaponLvlOverflow.CrossFadeAlpha(.25f, TimeBetweenOverflowWeaponBlinks, true);
			yield return new WaitForSeconds(TimeBetweenOverflowWeaponBlinks);
		}
	}

	public void StopDisplayingOverflowWeapon()
    {
		UI_overflowWeapon.enabled = false;
		UI_overflowWeapontext.enabled = false;
		UI_weaponLvlOverflow.enabled = false;
		if (currentDisplayOverflowWeaponCoroutine != null) {
			MonoBehaviourProxy.HaltCoroutine(currentDisplayOverflowWeaponCoroutine); //terminate this coroutine right here right now
			currentDisplayOverflowWeaponCoroutine = null;
		}
    }

	//ammo HUD methods
	public void HideAmmoDisplay() {
		UI_ammo_Icon.enabled = false;
		UI_ammo_Amount.enabled = false;
	}

	public void ChangeAmmoIcon(Sprite ammoIconForCurrentWeapon) { //sets the new ammo icon to represent the weapon that is currently selected
		UI_ammo_Icon.enabled = true;
		UI_ammo_Icon.sprite = ammoIconForCurrentWeapon;
	}

	/// <summary>
	/// updates the ammo amount on the HUD element
	/// </summary>
	/// <param name="ammoAmount">takes a string as input so that we can display infinity sign if the player had infinite ammo</param>
	public void UpdateAmmoAmount(string ammoAmount) {
		UI_ammo_Amount.enabled = true;
		UI_ammo_Amount.text = ammoAmount;
	}

    public void ToggleRearviewMirror(bool toggle) {
        if (player != null) {
            //Necessary for inherited camera immediately turning on when the player restarts 
            player.actor.UnchangingElements.rearViewMirrorCamera.gameObject.SetActive(toggle);
        }
		// The mirror image and its outline follow the toggle even when no player is set yet.
		UI_rearviewMirror.enabled = toggle;
        rearviewMirrorOutlineTransform.gameObject.SetActive(toggle);
	}

	private Sprite WeaponLevelSprite(WeaponBase weapon) {
		// weaponLevelInGroup indexes weaponLevelSprites directly. Out-of-range levels fall back to
		// index 2, so the array needs at least three sprites.
		if (weapon.weaponLevelInGroup < weaponLevelSprites.Length) {
			return weaponLevelSprites[(int) (weapon.weaponLevelInGroup)];
		} else {
			return weaponLevelSprites[2];
		}
	}

    private void ActivateAndDisableDialogueSubtitleAndPortrait() {
        
        UI_storySubtitle.gameObject.SetActive(true);

        UI_storyCharacterPortraitAnimator.gameObject.SetActive(true);
        UI_storyCharacterName.gameObject.SetActive(true);
        UI_storyCharacterPortraitImage.gameObject.SetActive(true);

        UI_storyCharacterPortraitImage.enabled = false;
        UI_storySubtitle.enabled = false;
        UI_storyCharacterPortraitAnimator.enabled = false;
        UI_storyCharacterName.enabled = false;
    }

    /// <summary>
    /// displays dialogue subtitle during mission dialogue
    /// </summary>
    /// <param name="subtitleText"></param>
    public void ShowDialogueSubtitle(string subtitleText, StorySegment.DialogueSetType dialogueType) {

        if(RRDebug.DisableHUDElements)
        {
            return;
        }

        if (dialogueType == StorySegment.DialogueSetType.MissionEndingFail || dialogueType == StorySegment.DialogueSetType.MissionEndingWin)
        {

            // Mission-ending subtitles appear only on player index 0's HUD, so a splitscreen
            // session shows them once.
            if(player.playerIndex != 0)
            {
                return;
            }

        } 

        UI_storySubtitle.enabled = true;
        UI_storySubtitle.text = subtitleText;
    }

    /// <summary>
    /// displays the dialogue portrait animation during mission dialogue
    /// </summary>
    /// <param name="hudPortraitAnimatorOverrideController"></param>
    /// <param name="characterNameText"></param>
    /// <param name="dialogueType"></param>
    public void ShowCharacterPortrait(AnimatorOverrideController hudPortraitAnimatorOverrideController, string characterNameText, StorySegment.DialogueSetType dialogueType) {

        if(RRDebug.DisableHUDElements)
        {
            return;
        }

        if (dialogueType == StorySegment.DialogueSetType.MissionEndingFail || dialogueType == StorySegment.DialogueSetType.MissionEndingWin)
        {

            if(player.playerIndex != 0)
            {
                return;
            }
            // Mission-ending dialogue returns the story elements to their unshifted position. All
            // other dialogue shifts them down on wide split views.
            MoveSplitscreenHUDStoryDownOrUpTheScreen(false);
        }
        else 
        {
            MoveSplitscreenHUDStoryDownOrUpTheScreen(true);
        }

        //reverse and forward play the glitch animation to make it glitch a little more 
        UI_storyCharacterPortraitAnimator.ResetTrigger("ReverseGlitch");
        // Both triggers are reset before Glitch is set. A ReverseGlitch still pending from a hide
        // would otherwise fire right after the new portrait appears.
        UI_storyCharacterPortraitAnimator.ResetTrigger("Glitch");
        UI_storyCharacterPortraitAnimator.SetTrigger("Glitch");

        UI_storyCharacterPortraitAnimator.runtimeAnimatorController = hudPortraitAnimatorOverrideController;

        UI_storyCharacterPortraitImage.enabled = true;
        UI_storyCharacterPortraitAnimator.enabled = true;

        UI_storyCharacterName.enabled = true;

        UI_storyCharacterName.text = characterNameText;
    }

    /// <summary>
    /// used to hide the dialogue subtitle text and portrait during mission dialogue
    /// </summary>
    /// <param name="instantHide"></param>
    public void HideDialogueSubtitleAndPortrait(bool instantHide = false) {

        // The hide sequence only starts while the subtitle is shown. A portrait shown without a
        // subtitle is not hidden by this method.
        if(UI_storySubtitle.enabled)
        {
            //hide the dialogue subtitle
            UI_storySubtitle.enabled = false;

            //reverse and forward play the glitch animation to make it glitch a little more 
            UI_storyCharacterPortraitAnimator.ResetTrigger("Glitch");
            UI_storyCharacterPortraitAnimator.SetTrigger("ReverseGlitch");
            AnimatorStateInfo animInfo = UI_storyCharacterPortraitAnimator.GetCurrentAnimatorStateInfo(0);

            //if they want an instant hide, then playback time is 0
            float playbackTime;
            if (instantHide)
            {
                playbackTime = 0f;
            }
            else //otherwise, it's not an instant hide
            {
                // The fractional part of normalizedTime is the progress through the current loop,
                // and it is used as a wait in seconds. For example, 2.4 waits 0.4 s before the
                // portrait is hidden.
                playbackTime = animInfo.normalizedTime % 1;
            }
            StartCoroutine(HideDialogueSubtitleAndPortraitCoroutine(playbackTime));
        }
    }


    /// <summary>
    /// actually hides the dialogue subtitle and character portrait during mission dialogue a few seconds later (this is called by above method)
    /// </summary>
    /// <param name="playbackTime"></param>
    /// <returns></returns>
    public IEnumerator HideDialogueSubtitleAndPortraitCoroutine(float playbackTime) {

        Debug.Log("Disabling subtitles and portrait!");

        // The subtitle is already off at this point. Only the portrait, the name and the animator
        // wait for the delay.
        yield return RRUtility.WaitForRealSeconds(playbackTime);

        UI_storyCharacterPortraitAnimator.enabled = false;
            
        UI_storyCharacterName.enabled = false;
        UI_storyCharacterPortraitImage.enabled = false;

        //reset our triggers no matter what
        UI_storyCharacterPortraitAnimator.ResetTrigger("ReverseGlitch");
        UI_storyCharacterPortraitAnimator.ResetTrigger("Glitch");
    }

    /// <summary>
    /// Both lists are created in Awake. Methods that add to them must not run before that.
    /// </summary>
    private List<BlinkingPopup> currentBlinkingPopups;
    private List<FadeInOutPopup> currentFadeInOutPopups;
    
    private void ActivateAndDisableAllPopupMessages() {

        currentBlinkingPopups = new List<BlinkingPopup>();
        currentFadeInOutPopups = new List<FadeInOutPopup>();

        //enables it so that we get references to the scripts of these GameObjects
        UI_gotAKillMessage.gameObject.SetActive(true); //this UI element blinks a few times when we use explosives and elemental damage to get kills, then fades out
        UI_gotAKillBonusMessage.gameObject.SetActive(true); //this UI element shows up above UI_gotAKillMessage only in special settings (explosive kills, etc) and disables pretty fast
        UI_weaponAcquiredMessage.gameObject.SetActive(true); //this UI element blinks when you first pick up a selectableWeaponBase
        UI_weaponAcquired.gameObject.SetActive(true);//this UI element blinks when you first pick up a selectableWeaponBase
        UI_tutorialBlinkingPopupImage.gameObject.SetActive(true); //this UI element pops up the first time the tutorial quad with the button appears on-screen showing the player how to press the appropriate button to address the prompt
        UI_tutorialBlinkingPopupText.gameObject.SetActive(true);
        UI_takedown_escapezoneBlinkingPopupText.gameObject.SetActive(true); //only used during takedown missions when the user fails to kill the target and the target reaches the escape zone
        UI_takedown_targetKilledBlinkingPopupText.gameObject.SetActive(true); //only used during takedown missions when the user succeeds in killing the target
        UI_bossHealthBarEmpty.gameObject.SetActive(true); //this is the enemy health meter background for bosses
        UI_bossHealthBarFill.gameObject.SetActive(true); //this is the enemy health meter fill image foreground for bosses
        UI_bossHealthBarName.gameObject.SetActive(true); //this is the enemy health meter name background for bosses
        UI_actorHealthBarIcon.gameObject.SetActive(true); //this is the enemy health meter gang icon for bosses
        UI_shieldBarFill.gameObject.SetActive(true); //this is the enemy shield meter fill image foreground for bosses
        UI_QRSplitBannerImage.gameObject.SetActive(true);
        UI_QRSplitFinishText.gameObject.SetActive(true);
        UI_QRSplitPlaceText.gameObject.SetActive(true);

        //disable the objects we use above
        UI_gotAKillMessage.enabled = false;
        UI_gotAKillBonusMessage.enabled = false;
        UI_weaponAcquiredMessage.enabled = false;
        UI_weaponAcquired.enabled = false;
        UI_tutorialBlinkingPopupImage.enabled = false;
        UI_tutorialBlinkingPopupText.enabled = false;
        UI_takedown_targetKilledBlinkingPopupText.enabled = false;
        UI_takedown_escapezoneBlinkingPopupText.enabled = false;
        UI_bossHealthBarEmpty.enabled = false;
        UI_bossHealthBarFill.enabled = false;
        UI_bossHealthBarName.enabled = false;
        UI_healthBarCrossOut.enabled = false;
        UI_actorHealthBarIcon.enabled = false;
        UI_shieldBarFill.enabled = false;
        UI_QRSplitBannerImage.enabled = false;
        UI_QRSplitFinishText.enabled = false;
        UI_QRSplitPlaceText.enabled = false;

    }

    public void NewBlinkingPopup(Graphic UIelement, float totalDuration, bool disablePopupAtEndOfDuration = true) {
		// Only one entry per element is kept. A new popup on the same element replaces the old
		// one, which restarts its timing.
		RemoveBlinkingPopupFromList(UIelement);
        //enable our ui element
        UIelement.enabled = true;
		// Blinking always starts from full alpha, whatever alpha an earlier fade left behind.
		UIelement.CrossFadeAlpha(1f, 0f, true);

        BlinkingPopup bp = new BlinkingPopup();
        bp.uiElement = UIelement;
        bp.popupDuration = totalDuration;
        bp.startMoment = Time.time;
		bp.blinkingPopupState = BlinkingPopupStates.BLINKED_ON;
        bp.disableAtEndOfDuration = disablePopupAtEndOfDuration;

        currentBlinkingPopups.Add(bp);
    }

    private void RemoveBlinkingPopupFromList(Graphic UIelement)
    {
        for (int i = 0; i < currentBlinkingPopups.Count; i++)
        {
            if (currentBlinkingPopups[i].uiElement == UIelement)
            {
                currentBlinkingPopups.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Like blinking popups, only one fade entry per element is kept, and a repeat restarts the
    /// fade from the start.
    /// </summary>
    private void NewFadeInOutPopup(Graphic UIelement, float FadeInOutPopupDuration)
    {
        for (int i = 0; i < currentFadeInOutPopups.Count; i++)
        {
            if (currentFadeInOutPopups[i].uiElement == UIelement)
            {
                currentFadeInOutPopups.RemoveAt(i);
                break;
            }
        }

        //enable our ui element
        UIelement.enabled = true;
        // The alpha is forced to 0 first so every fade-in starts from invisible, even if the
        // element was already showing. The 0.5 s here must match PopupFadeInTime.
        UIelement.CrossFadeAlpha(0.0f, 0f, true);
        UIelement.CrossFadeAlpha(1f, 0.5f, true);

        FadeInOutPopup fop = new FadeInOutPopup();
        fop.uiElement = UIelement;
        fop.popupDuration = FadeInOutPopupDuration;
        fop.startMoment = Time.time;
        // Timing for a 3 s popup: it fades in until 0.5 s, shows until 2.5 s, fades out until 3.0
        // s, then is disabled.
        fop.fadeInOutPopupState = FadeInOutPopupStates.FADING_IN;

        currentFadeInOutPopups.Add(fop);
    }

    //tutorial blinking popup messages
    public void DisplayNewTutorialBlinkingPopup(Sprite tutorialPopupImage) {
        UI_tutorialBlinkingPopupImage.sprite = tutorialPopupImage;

        NewBlinkingPopup(UI_tutorialBlinkingPopupImage, 3.5f);
    }

	public void DisplayNewTutorialBlinkingPopup(string tutorialPopupText) {
		UI_tutorialBlinkingPopupText.text = tutorialPopupText;

		NewBlinkingPopup(UI_tutorialBlinkingPopupText, 3.5f);
	}

    public void DisplayNewCarRainHallucinogenicMessage(string missionPopupText) {
        UI_generalMissionBlinkingLabel.text = missionPopupText;

        NewBlinkingPopup(UI_generalMissionBlinkingLabel, 4f);
    }

    public void DisplayNewTakedownEnemyEscapedPopup() {
        NewBlinkingPopup(UI_takedown_escapezoneBlinkingPopupText, 2f);
    }

    public void DisplayNewTakedownEnemyKilledPopup() {
        NewBlinkingPopup(UI_takedown_targetKilledBlinkingPopupText, 2f);
    }

    public void DisplayMissionObjective(string missionObjective) {
        UI_missionObjective.text = missionObjective;
        NewFadeInOutPopup(UI_missionObjective, 3f);
    }

    public void DisplayTooFarFromTrackMessage() {

		UI_tooFarFromTrack.text = tooFarFromTrackText.Value;
        NewFadeInOutPopup(UI_tooFarFromTrack, 3f);
    }

    public void DisplayPressButtonToGetBackOnTrackMesssage() {

		UI_tooFarFromTrack.text = putBackOnTrackText.Value;
        NewFadeInOutPopup(UI_tooFarFromTrack, 3f);
    }

	public void DisplayQRSplitFinishBanner(int finishPosition) {

		// finishPosition is zero-based, so 0 shows the ordinal for first.
		UI_QRSplitPlaceText.text = LocalizationUtility.GetOrdinal(finishPosition + 1);

		NewFadeInOutPopup(UI_QRSplitPlaceText, 3);
		NewFadeInOutPopup(UI_QRSplitBannerImage, 3);
		NewFadeInOutPopup(UI_QRSplitFinishText, 3);
	}

    public void DisplayNewGotAKillBonusMessage(string message) {
        UI_gotAKillBonusMessage.text = message;
        NewBlinkingPopup(UI_gotAKillBonusMessage, totalDuration: 2.25f);
    }

    public void DisplayNewGotWeaponAcquiredMessage(Sprite weaponIcon) {
        UI_weaponAcquired.sprite = weaponIcon;
        NewBlinkingPopup(UI_weaponAcquired, totalDuration: 10.0f, disablePopupAtEndOfDuration:true);
        NewBlinkingPopup(UI_weaponAcquiredMessage, totalDuration: 10.0f, disablePopupAtEndOfDuration: true);
    }

    private void UpdateBlinkingPopupMessages() {

        for(int i = 0; i < currentBlinkingPopups.Count; i++)
        {

            float timeSinceStartOfPopup = Time.time - currentBlinkingPopups[i].startMoment;

            switch(currentBlinkingPopups[i].blinkingPopupState)
            {
                case BlinkingPopupStates.BLINKED_ON:
                    // The popup switches state each time the elapsed time crosses an odd or even
                    // multiple of BlinkingPopupBlinkTime after rounding. With 0.35 s, t = 0.2
                    // gives Round(0.57) = 1, which is odd, and t = 0.6 gives Round(1.71) = 2,
                    // which is even. The first flip comes about 0.175 s in, and later flips come
                    // every 0.35 s.
                    if (Mathf.Round(timeSinceStartOfPopup / BlinkingPopupBlinkTime) % 2 != 0)
                    {
                        currentBlinkingPopups[i].blinkingPopupState = BlinkingPopupStates.BLINKED_OFF;
                        currentBlinkingPopups[i].uiElement.CrossFadeAlpha(1f, 0.0f, true);
                    }

                    break;
                case BlinkingPopupStates.BLINKED_OFF:

                    // Even rounded quotients return the popup to BLINKED_ON. Alpha is set
                    // instantly (duration 0), so the blink is a hard cut and not a fade.
                    if (Mathf.Round(timeSinceStartOfPopup / BlinkingPopupBlinkTime) % 2 == 0)
                    {
                        currentBlinkingPopups[i].blinkingPopupState = BlinkingPopupStates.BLINKED_ON;
                        currentBlinkingPopups[i].uiElement.CrossFadeAlpha(0.3f, 0.0f, true);
                    }

                    break;
            }

            // This expiry check runs after the state switch in the same frame, so the last alpha
            // written by the switch is overridden by the disable or reset below.
            if (timeSinceStartOfPopup >= currentBlinkingPopups[i].popupDuration)
            {

                currentBlinkingPopups[i].blinkingPopupState = BlinkingPopupStates.DISABLED;
                if(currentBlinkingPopups[i].disableAtEndOfDuration)
                {

                    currentBlinkingPopups[i].uiElement.enabled = false;
                }
                else
                {
                    currentBlinkingPopups[i].uiElement.CrossFadeAlpha(1f, 0f, true);
                }


                // Removing at i shifts the next entry into slot i, so i is stepped back to avoid
                // skipping it.
                currentBlinkingPopups.RemoveAt(i);
                i--;
            }

        }
    }

    /// <summary>
    /// updates all visible fade in/out popup timings
    /// </summary>
    private void UpdateFadeInOutPopupMessages() {

        for (int i = 0; i < currentFadeInOutPopups.Count; i++)
        {

            switch (currentFadeInOutPopups[i].fadeInOutPopupState)
            {
                case FadeInOutPopupStates.FADING_IN:
                    if (Time.time > currentFadeInOutPopups[i].startMoment + PopupFadeInTime)
                    {
                        currentFadeInOutPopups[i].fadeInOutPopupState = FadeInOutPopupStates.DISPLAYING;
                    }

                    break;
                case FadeInOutPopupStates.DISPLAYING:
                    // The fade-out starts PopupFadeOutTime before the end, so it finishes just as
                    // the FADING_OUT check below disables the element.
                    if (Time.time > currentFadeInOutPopups[i].startMoment + (currentFadeInOutPopups[i].popupDuration - PopupFadeOutTime))
                    {
                        currentFadeInOutPopups[i].fadeInOutPopupState = FadeInOutPopupStates.FADING_OUT;
                        currentFadeInOutPopups[i].uiElement.CrossFadeAlpha(0f, PopupFadeOutTime, true);
                    }

                    break;
                case FadeInOutPopupStates.FADING_OUT:
                    //once the fade out is over, disable the object
                    if (Time.time > currentFadeInOutPopups[i].startMoment + currentFadeInOutPopups[i].popupDuration)
                    {
                        // The element is disabled only after the full duration. Removing with i--
                        // keeps the next entry from being skipped.
                        currentFadeInOutPopups[i].uiElement.enabled = false;
                        currentFadeInOutPopups[i].fadeInOutPopupState = FadeInOutPopupStates.DISABLED;

                        currentFadeInOutPopups.RemoveAt(i);
                        i--;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// stops and turns off all visible fade in/out popups (this must be called on scene tear down)
    /// </summary>
    private void StopAllFadeInOutPopupMessages() {

        // The i--, i++ pair leaves i at zero on every pass, so each iteration disables and removes
        // the head entry until the list is empty.
        for (int i = 0; i < currentFadeInOutPopups.Count; i--, i++)
        {
            currentFadeInOutPopups[i].uiElement.enabled = false;
            currentFadeInOutPopups[i].fadeInOutPopupState = FadeInOutPopupStates.DISABLED;
            currentFadeInOutPopups.RemoveAt(i);
        }
    }

    /// <summary>
    /// stops and turns off all visible blinking popups (this must be called on scene tear down)
    /// </summary>
    private void StopAllBlinkingPopupMessages() {

        // Same pattern as the fade loop above: i stays at zero, so the head entry is removed each
        // pass until no blinking popups remain.
        for (int i = 0; i < currentBlinkingPopups.Count; i--, i++)
        {
            currentBlinkingPopups[i].uiElement.enabled = false;
            currentBlinkingPopups[i].blinkingPopupState = BlinkingPopupStates.DISABLED;
            currentBlinkingPopups.RemoveAt(i);
        }
    }

    public void DestroyExistingEnemyIconsOnProgressBarAndClearList() {

        for (int i = 0; i < UI_EnemyIconsForProgressBar.Count; i++)
        {
            Destroy(UI_EnemyIconsForProgressBar[i].gameObject);
        }
        // Destroy only takes effect at the end of the frame, but the list is emptied now, so no
        // stale references stay indexable.
        UI_EnemyIconsForProgressBar.Clear();
    }

    public void DisplayMissionProgressBar() {
        UI_MissionProgressBar.enabled = true;
    }

    public void DisplayPlayerMarkerOnProgressBar() {
        UI_PlayerIconOnMissionProgressBar.enabled = true;
    }

    private List<Image> UI_EnemyIconsForProgressBar = new List<Image>();
    public void CreateNewEnemyIconForProgressBar(RRParticipant participantToAdd) {

		//create...
        Image newEnemyIconForProgressBar = Instantiate(UI_EnemyIconOnMissionProgressBarPrefab);
        newEnemyIconForProgressBar.gameObject.SetActive(true);
        newEnemyIconForProgressBar.enabled = true;
        
        //tweak transforms (NOTE:  we'll reposition the enemies on the progress bar once this method is called, we just don't enable it right away)
        Transform newEnemyIconForProgressBarTransform = newEnemyIconForProgressBar.transform;
        newEnemyIconForProgressBarTransform.SetParent(HudCanvas.transform);

        newEnemyIconForProgressBarTransform.localScale = UI_EnemyIconOnMissionProgressBarPrefab.transform.localScale;
        newEnemyIconForProgressBarTransform.localPosition = UI_EnemyIconOnMissionProgressBarPrefab.transform.localPosition;
        newEnemyIconForProgressBarTransform.localRotation = Quaternion.identity;
        newEnemyIconForProgressBar.rectTransform.anchoredPosition = UI_EnemyIconOnMissionProgressBarPrefab.rectTransform.anchoredPosition;

		newEnemyIconForProgressBar.sprite = participantToAdd.progressBarIconAlive;

		// The local player's own entry stays in the list to keep indices aligned but is drawn
		// fully transparent. The player has a separate icon on the bar.
		if(player.actor == participantToAdd as RRActor) {
			newEnemyIconForProgressBar.color = Color.clear;
		}

		//add...
		UI_EnemyIconsForProgressBar.Add(newEnemyIconForProgressBar);

        //display in proper order
        MakePlayerProgressIconToppmostInHUDHeirarchy();

        // Order matters: the player icon is moved to the top first, then the last-mission fade
        // parent goes above it. The fade then also covers every icon added so far.
        fadeToBlackOnLastMission.transform.parent.transform.SetAsLastSibling();

        // The prefab must carry this component, or this line throws after the icon has been added
        // to the list.
        newEnemyIconForProgressBar.GetComponent<DEBUGHudEnemyIconActorReference>().associatedRRParticipant = participantToAdd;
    }

	public void CreateNewMultiplayerEnemyIconForProgressBar(RRParticipant participantToAdd)
	{
        //create...
		Image newEnemyIconForProgressBar;
		if (OnlineMultiplayerController.Instance.teamsAreOn) {
			if (participantToAdd.AssociatedPlayer.actor.myMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
				if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM) {
					newEnemyIconForProgressBar = Instantiate(blueTeamAllyPrefab);
				}
				else {
					newEnemyIconForProgressBar = Instantiate(blueTeamEnemyPrefab);
				}
			}
			else {
				if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.RED_TEAM) {
					newEnemyIconForProgressBar = Instantiate(redTeamAllyPrefab);
				}
				else {
					newEnemyIconForProgressBar = Instantiate(redTeamEnemyPrefab);
				}
			}
		}
		else {
			newEnemyIconForProgressBar = Instantiate(UI_EnemyIconOnMissionProgressBarPrefab);
		}
		newEnemyIconForProgressBar.gameObject.SetActive(true);
		newEnemyIconForProgressBar.enabled = true;
        
        //tweak transforms (NOTE:  we'll reposition the enemies on the progress bar once this method is called, we just don't enable it right away)
        Transform newEnemyIconForProgressBarTransform = newEnemyIconForProgressBar.transform;
        newEnemyIconForProgressBarTransform.SetParent(HudCanvas.transform);

		if (OnlineMultiplayerController.Instance.teamsAreOn) {
			if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam == participantToAdd.AssociatedPlayer.actor.myMultiplayerActorControllerScript.myTeam) {
				newEnemyIconForProgressBarTransform.localScale = redTeamAllyPrefab.transform.localScale;
				newEnemyIconForProgressBarTransform.localPosition = redTeamAllyPrefab.transform.localPosition;
			}
			else {
				newEnemyIconForProgressBarTransform.localScale = redTeamEnemyPrefab.transform.localScale;
				newEnemyIconForProgressBarTransform.localPosition = redTeamEnemyPrefab.transform.localPosition;
			}
		}
		else {
			newEnemyIconForProgressBarTransform.localScale = UI_EnemyIconOnMissionProgressBarPrefab.transform.localScale;
			newEnemyIconForProgressBarTransform.localPosition = UI_EnemyIconOnMissionProgressBarPrefab.transform.localPosition;
		}

        //Calculate our starting positon so that we don't get the teleporting effect when we join a match already in-progress
        int roadNodesLeft = 0;

		roadNodesLeft = participantToAdd.AssociatedPlayer.actor.myMultiplayerActorControllerScript.syncCurrentNode;

        // The starting fraction is the nodes passed since the mission start over the nodes in the
        // bar. Node 150, start 100 and 200 nodes give 0.25.
        float progressBarPositionPercentage = (float)(roadNodesLeft - OnlineMultiplayerController.Instance.missionStartRoadNodeIndexForProgressBar) / (float)OnlineMultiplayerController.Instance.numberOfRoadNodesInProgressBar;
        // The fraction is clamped before mapping onto the bar. With left edge −300 and width 600,
        // 0.25 places the icon at x = −150.
        float xPosition = OnlineMultiplayerController.Instance.progressBarLeftEdge + OnlineMultiplayerController.Instance.progressBarWidth * Mathf.Clamp01(progressBarPositionPercentage);
        newEnemyIconForProgressBar.rectTransform.anchoredPosition = new Vector2(xPosition, newEnemyIconForProgressBar.rectTransform.anchoredPosition.y);

        if(player.actor == participantToAdd as RRActor)
        {
			newEnemyIconForProgressBar.color = Color.clear;
		}

		//add...
		UI_EnemyIconsForProgressBar.Add(newEnemyIconForProgressBar);

        //display in proper order
        MakePlayerProgressIconToppmostInHUDHeirarchy();

		newEnemyIconForProgressBar.GetComponent<DEBUGHudEnemyIconActorReference>().associatedRRParticipant = participantToAdd;
	}

    private void MakePlayerProgressIconToppmostInHUDHeirarchy()
    {
        UI_PlayerIconOnMissionProgressBar.transform.SetAsLastSibling();
    }

    public void UpdateEnemyIconForProgressBar(int enemyIndex, Sprite enemySprite, float newXAnchoredPosition, RRActor enemy) {
        if (UI_EnemyIconsForProgressBar.Count > enemyIndex && UI_EnemyIconsForProgressBar[enemyIndex])
        {
            //get current position
            Vector2 currentIconPosition = UI_EnemyIconsForProgressBar[enemyIndex].rectTransform.anchoredPosition;

            //set lerped position
            float updatedPositionXvalue = Mathf.Lerp(currentIconPosition.x, newXAnchoredPosition, MissionProgressBarMovementLerp * Time.deltaTime);
            // The lerp factor is 2 × deltaTime, so each frame closes a share of the remaining gap.
            // At 60 fps that is about 3.3%, which eases the icon toward its target.
            UI_EnemyIconsForProgressBar[enemyIndex].rectTransform.anchoredPosition = new Vector2(updatedPositionXvalue, currentIconPosition.y);

            // Online icons keep the sprite chosen from their team prefab.
            if(!OnlineMultiplayerController.onlineModeOn)
		    {
                //set sprite
                UI_EnemyIconsForProgressBar[enemyIndex].sprite = enemySprite;
            }
        }
        else {
            PDLogger.LogWarning(enemy, "Attempting to update an enemy icon for our progress bar but there's no icon that corresponds with that enemy's index");
		}
	}

    public void UpdatePlayerMarkerOnProgressBar(float newXAnchoredPosition) {

		if (UI_PlayerIconOnMissionProgressBar == null)
			return;

        //get current position
        Vector2 currentIconPosition = UI_PlayerIconOnMissionProgressBar.rectTransform.anchoredPosition;

        //set lerped position
        float updatedPositionXvalue = Mathf.Lerp(currentIconPosition.x, newXAnchoredPosition, MissionProgressBarMovementLerp * Time.deltaTime);
        UI_PlayerIconOnMissionProgressBar.rectTransform.anchoredPosition = new Vector2(updatedPositionXvalue, currentIconPosition.y);
    }
    
    public void ForceSetPlayerMarkerOnProgressBar(float newXAnchoredPosition) {

        if (UI_PlayerIconOnMissionProgressBar == null)
            return;

        //get current position
        Vector2 currentIconPosition = UI_PlayerIconOnMissionProgressBar.rectTransform.anchoredPosition;
        
        UI_PlayerIconOnMissionProgressBar.rectTransform.anchoredPosition = new Vector2(newXAnchoredPosition, currentIconPosition.y);
    }

	public void RemoveRaceParticipantFromProgressBarOnClientDisconnect(int indexOfDroppedClient) {
		// Removing the entry shifts every later icon down one index. Callers must use the new
		// indices afterward.
		if (UI_EnemyIconsForProgressBar.Count > indexOfDroppedClient && UI_EnemyIconsForProgressBar[indexOfDroppedClient] != null) {
			Destroy(UI_EnemyIconsForProgressBar[indexOfDroppedClient].gameObject);
			UI_EnemyIconsForProgressBar.RemoveAt(indexOfDroppedClient); //I have to remove the reference from the list, otherwise It'll create a blank slot in the list and then the positions of each racer after will be scrambled
		}
	}

    private void ActivateAllMissionSpecificHUDelements() {
        UI_racePlace.gameObject.SetActive(true);
        UI_MissionTimer.gameObject.SetActive(true);
		UI_MissionTimer_AlmostOut.gameObject.SetActive(true);
        UI_Takedown_KillsToWinText.gameObject.SetActive(true);
        UI_KillsToWinNumber.gameObject.SetActive(true);
        UI_Takedown_EscapedText.gameObject.SetActive(true);
        UI_MissionProgressBar.gameObject.SetActive(true);
        UI_PlayerIconOnMissionProgressBar.gameObject.SetActive(true);
        UI_EnemyIconOnMissionProgressBarPrefab.gameObject.SetActive(true);
        UI_missionObjective.gameObject.SetActive(true);
        UI_tooFarFromTrack.gameObject.SetActive(true);
        UI_generalMissionBlinkingLabel.gameObject.SetActive(true);
    }

    public void DisableAllMissionSpecificHUDelements() {
        UI_racePlace.enabled = false;
        UI_MissionTimer.enabled = false;
		UI_MissionTimer_AlmostOut.enabled = false;
        UI_Takedown_KillsToWinText.enabled = false;
        UI_Takedown_EscapedText.enabled = false;
        UI_KillsToWinNumber.enabled = false;
        UI_MissionProgressBar.enabled = false;
        UI_PlayerIconOnMissionProgressBar.enabled = false;
        UI_EnemyIconOnMissionProgressBarPrefab.enabled = false;
        UI_missionObjective.enabled = false;
        UI_tooFarFromTrack.enabled = false;
        UI_generalMissionBlinkingLabel.enabled = false;
        UI_Meters_To_Finish.enabled = false;
        UI_FinishLineFlag.enabled = false;
    }

    public void UpdateRacePositionDisplay(int racePosition) {

        UI_racePlace.enabled = true;
        // racePosition is zero-based. Positions past the sprite array clear the image and log an
        // error.
        if (racePosition < racePlaceImages.Length) { 
            UI_racePlace.sprite = racePlaceImages[racePosition];
        }
        else {
            PDLogger.LogError(this, "HUD does not have enough race position textures. Why isn't this being done with text? Position (zero-based): " + racePosition);
            UI_racePlace.sprite = null;
        }

	}

    public void UpdateMetersToFinishLine(int metersToFinishLine) {

        UI_FinishLineFlag.enabled = true;
        UI_Meters_To_Finish.enabled = true;
        UI_Meters_To_Finish.text = metersToFinishLine.ToString() + "m";
    }

    public void UpdateTakeDownKillsToWinDisplay(int killsToWin) {

		UI_Takedown_KillsToWinText.enabled = true;
        UI_KillsToWinNumber.enabled = true;
        // Values outside the sprite array leave the previous number showing.
        if (killsToWin >= 0 && killsToWin < enemiesRemainingImages.Length)
        {
            UI_KillsToWinNumber.sprite = enemiesRemainingImages[killsToWin];
        }
	}

    public void UpdateTakeDownEnemiesEscapedDisplay(int enemiesEscapedSoFar, int escapesToFail) {

        UI_Takedown_EscapedText.enabled = true;

        // For 2 escapes out of 5 allowed, the text reads "X X _ _ _ " after the localized prefix.
        // At or past the limit, no underscores are added.
        string escapesSoFarText = string.Empty;
        string remainingEscapeText = string.Empty;

        //add an X for every enemy that's escaped so far
        for (int i = 0; i < enemiesEscapedSoFar; i++) {
            escapesSoFarText += "X ";
        }
        
        //add a _ for every enemy remaining
        for (int i = 0; i < escapesToFail - enemiesEscapedSoFar; i++) {
            remainingEscapeText += "_ ";
        }

        //display it all!

		UI_Takedown_EscapedText.text = I2.Loc.ScriptLocalization.HUD.Escaped + escapesSoFarText + remainingEscapeText;
    }

	public void UpdateMissionTimerDisplay(string timeToDisplay, bool almostOutOfTime) {

		//disables the old timer and sets the properties for the
		//new timer.
		if (almostOutOfTime) {
			// Once time is almost out, the normal timer is switched off in favor of the almost-out
			// timer.
			UI_MissionTimer.enabled = false;
			if (!UI_MissionTimer_AlmostOut.enabled)
				UI_MissionTimer_AlmostOut.enabled = true;
			UI_MissionTimer_AlmostOut.text = timeToDisplay;
		}
		//normal time
		else {

			if (!UI_MissionTimer.enabled)
				UI_MissionTimer.enabled = true;

			UI_MissionTimer.text = timeToDisplay;

		}
	}

    public void DisplayPoliceMissionStarsContainer(float imagePercentage) {
        UI_policeStarsContainer.enabled = true;


        UI_policeStarsContainer.fillAmount =imagePercentage;
    }

    public void DisplayPoliceMissionEarnedStars(float imagePercentage)
    {
        UI_policeStarsEarned.enabled = true;

        UI_policeStarsEarned.fillAmount = imagePercentage;
    }

    private void ActivateAndDisableGameOverMessages() {
        
        UI_GameOverMainText.gameObject.SetActive(true);
        UI_GameOverSecondaryText.gameObject.SetActive(true);

		// Alpha is zeroed before disabling, so the later fade-in in DisplayGameOverMessage starts
		// from invisible.
		UI_GameOverMainText.CrossFadeAlpha(0.0f, 0f, true);
        UI_GameOverSecondaryText.CrossFadeAlpha(0.0f, 0f, true);

		UI_GameOverMainText.enabled = false;
        UI_GameOverSecondaryText.enabled = false;
    }

    public void ToggleSpeedRunTimerDisplayActivation(bool toggle)
    {
        if (speedRunTimer != null)
        {
            speedRunTimer.gameObject.SetActive(toggle);
        }
    }

    private float timeOnClockForCurrentSpeedrun;
    private float timeOnClockWhenLastUpdatedDisplay;

    private void UpdateSpeedRunTimer()
    {
        // This interval throttles string formatting only, not the timekeeping.
        const float timeBetweenCalculatingSpeedRunTimerValue = 0.13f;

        timeOnClockForCurrentSpeedrun = timeOnClockForCurrentSpeedrun + Time.deltaTime;
        // The text is rebuilt at most every 0.13 s of accumulated time, while the clock itself
        // advances every frame.
        if (timeOnClockForCurrentSpeedrun > timeOnClockWhenLastUpdatedDisplay + timeBetweenCalculatingSpeedRunTimerValue)
        {
            timeOnClockWhenLastUpdatedDisplay = timeOnClockForCurrentSpeedrun;
            System.TimeSpan timeSpanForDisplay = System.TimeSpan.FromSeconds(timeOnClockForCurrentSpeedrun);

            string timerOutputString;
            // Past 3600 s the hours field is added. For example, 3725.25 s reads "01:02:05:250".
            if (timeOnClockForCurrentSpeedrun > 3600)
            {
                timerOutputString = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timeSpanForDisplay.Hours, timeSpanForDisplay.Minutes, timeSpanForDisplay.Seconds, timeSpanForDisplay.Milliseconds);
            }
            else
            {
                // Under an hour the timer shows minutes:seconds:milliseconds. D2 pads but does not
                // cut, so 75.5 s reads "01:15:500".
                timerOutputString = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpanForDisplay.Minutes, timeSpanForDisplay.Seconds, timeSpanForDisplay.Milliseconds);
            }
            speedRunTimer.text = "SpeedRun Timer: " + timerOutputString;
        }
    }

    public int DebugNumAdvCarsAlive;
    public int DebugNumActorsAlive;
    private int DebugMaxActorsAliveAtOnceInScene;
    private int DebugMaxAdvanceCarsAliveAtOnceInScene;

	private void ConfigureDebugHUDElements() {

		//if we're in a debug build, we can only see these HUD elements if the debug HUD hasn't been disabled
		if (RRDebug.IsEditorOrDebugBuild && !RRDebug.DisableDebugHUD) {
			//turn on and enable all our debug mode HUD elements (note:  they will be turned off and disabled on release builds)
			
			UI_Debug_Background.gameObject.SetActive(true);
			// These elements appear only in the editor or debug builds, and only while the debug
			// HUD is not disabled.
			UI_Debug_Background.enabled = true;
            UI_Debug_Background_speed.gameObject.SetActive(true);
            UI_Debug_Background_speed.enabled = true;
			
            UI_Debug_PlayerCoordinates.gameObject.SetActive(true);
            UI_Debug_PlayerCoordinates.enabled = true;
            UI_Debug_PlayerCoordinates.text = "Player coordinates not yet determined";
			
            UI_Debug_PlayerSpeed.gameObject.SetActive(true);
            UI_Debug_PlayerSpeed.enabled = true;
            UI_Debug_PlayerSpeed.text = "0m/s";

			UI_Debug_MissionInfo.gameObject.SetActive(true);
			UI_Debug_MissionInfo.enabled = true;
			UI_Debug_MissionInfo.text = "Scene and Mission not yet determined";

			// The living counts are filled in right away, before any actor or car event has fired.
			DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay();

        } else {
			//turn off and disable all our debug mode HUD elements (note:  they will be turned on and enabled in debug builds)
			UI_Debug_Background.gameObject.SetActive(false);
            UI_Debug_Background_speed.gameObject.SetActive(false);
            UI_Debug_PlayerCoordinates.gameObject.SetActive(false);
            UI_Debug_PlayerSpeed.gameObject.SetActive(false);
            UI_Debug_MissionInfo.gameObject.SetActive(false);
            UI_Debug_LivingActors.gameObject.SetActive(false);
            UI_Debug_LivingAdvCars.gameObject.SetActive(false);
        }
    }

    private void DEBUG_UpdatePlayerCoordinates()
    {
        if (Time.time > momentOfLastPlayerCoordinatesUpdate + TimeBetweenUpdatingPlayerCoordinatesOnHUD)
        {
            momentOfLastPlayerCoordinatesUpdate = Time.time;
            Vector3 playerBikePosition = player.actor.VehicleTransform.position;
            // Coordinates are rounded to whole units and refreshed once per second.
            playerBikePosition = new Vector3(Mathf.Round(playerBikePosition.x), Mathf.Round(playerBikePosition.y), Mathf.Round(playerBikePosition.z));
            UI_Debug_PlayerCoordinates.text = string.Format("({0} {1} {2})", playerBikePosition.x, playerBikePosition.y, playerBikePosition.z);
        }
    }

    /// <summary>
    /// Negative infinity makes the first coordinate update happen on the first frame.
    /// </summary>
    private float momentOfLastPlayerCoordinatesUpdate = Mathf.NegativeInfinity;

    private void DEBUG_UpdatePlayerSpeed()
    {
        if (Time.time > momentOfLastPlayerSpeedUpdate + TimeBetweenUpdatingPlayerSpeedOnHUD)
        {

            momentOfLastPlayerSpeedUpdate = Time.time;

			if(OnlineMultiplayerController.onlineModeOn) {
				if (OnlineMultiplayerController.Instance.localActorOnThisComputer != null) {
					UI_Debug_PlayerSpeed.text = Mathf.Round(OnlineMultiplayerController.Instance.localActorOnThisComputer.Bike.ForwardSpeed).ToString() + "m/s";
				}
			}
			else {
				// Offline, the speed always comes from the first player, whichever player this HUD
				// belongs to.
				UI_Debug_PlayerSpeed.text = Mathf.Round(RRGameMode.Current.Players[0].actor.Bike.ForwardSpeed).ToString() + "m/s";
			}
		}
    }
    
    private float momentOfLastPlayerSpeedUpdate = Mathf.NegativeInfinity;

	//updates our HUD element that displays which scene and mission type we're currently in
	public void DEBUG_UpdateSceneAndMissionInfo(string sceneAndMissionInfo) {
		UI_Debug_MissionInfo.text = sceneAndMissionInfo;
	}

    /// <summary>
    /// Event handler method.
    /// </summary>
    /// <param name="advancedCar"></param>
    private void DEBUG_AdvancedCarCountChangedHandler(RRAdvancedCar advancedCar) {
        DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay();
    }

    /// <summary>
    /// Event handler method.
    /// </summary>
    /// <param name="advancedCar"></param>
    /// <param name="actorWhoKilledThem"></param>
    private void DEBUG_AdvancedCarCountChangedHandler(RRAdvancedCar advancedCar, RRActor actorWhoKilledThem) {
        DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay();
    }

    /// <summary>
    /// Event handler method.
    /// </summary>
    /// <param name="actorWhoDied"></param>
    /// <param name="actorWhoKilledThem"></param>
    private void DEBUG_ActorCountChangedHandler(RRActor actorWhoDied, RRActor actorWhoKilledThem) {
        DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay();
    }

    /// <summary>
    /// Event handler method.
    /// </summary>
    /// <param name="actorWhoDied"></param>
    private void DEBUG_ActorCountChangedHandler(RRActor actorWhoDied) {
        DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay();
    }

    private void DEBUG_UpdateLivingActorsAndLivingAdvanceCarDisplay() {

        //advanced car display
        DebugNumAdvCarsAlive = DEBUG_DetermineLivingAdvancedCarCount();

        // The maximum only grows within a scene. RRInitializeHUDForScene resets it.
        if (DebugNumAdvCarsAlive > DebugMaxAdvanceCarsAliveAtOnceInScene) {
            DebugMaxAdvanceCarsAliveAtOnceInScene = DebugNumAdvCarsAlive;
        }

		// This updates the HUD element display for the debug
		// on the top of the screen that shows the number of 
		// advancecars (or boss enemy) that are alive and
		// the max count of advancecars that have been alive.
        UI_Debug_LivingAdvCars.text = string.Format("AdvCars: {0}\tMax: {1}", DebugNumAdvCarsAlive, DebugMaxAdvanceCarsAliveAtOnceInScene);

        //actor display
        DebugNumActorsAlive = DEBUG_DetermineLivingActorCount();
        if (DebugNumActorsAlive > DebugMaxActorsAliveAtOnceInScene) {
            DebugMaxActorsAliveAtOnceInScene = DebugNumActorsAlive;
        }

		// This updates the HUD element for the number of
		// enemy actors that are alive and the max count
		// of enemy actors that have been alive.
        UI_Debug_LivingActors.text = string.Format("Actors: {0}\tMax: {1}", DebugNumActorsAlive, DebugMaxActorsAliveAtOnceInScene);
    }

    /// <summary>
    /// counts the number of living RRActors
    /// </summary>
    /// <returns></returns>
    private int DEBUG_DetermineLivingActorCount() {

        int numRRActorsAlive = 0;

        for (int i = 0; i < RRActor.AllActuated.Count; i++) {
            if (RRActor.AllActuated[i].HealthTracker.isAlive) {
                numRRActorsAlive += 1;
            }
        }

        return numRRActorsAlive;
    }

    /// <summary>
    /// counts the number of living advanced cars
    /// </summary>
    /// <returns></returns>
    private int DEBUG_DetermineLivingAdvancedCarCount() {

        int numAdvCarsAlive = 0;

        for (int i = 0; i < RRAdvancedCar.AllActive.Count; i++) {
            if (RRAdvancedCar.AllActive[i].HealthTracker.isAlive) {
                numAdvCarsAlive += 1;
            }
        }

        return numAdvCarsAlive;
    }

	/// <summary>
	/// Tracks one fade-in, hold, fade-out popup. startMoment and popupDuration are in Time.time
	/// seconds.
	/// </summary>
	private class FadeInOutPopup
	{
		public Graphic uiElement;
		public FadeInOutPopupStates fadeInOutPopupState;
		public float startMoment;
		public float popupDuration;
	}

	/// <summary>
	/// Tracks one blinking popup. When disableAtEndOfDuration is false, the element is left fully
	/// visible instead of disabled.
	/// </summary>
	private class BlinkingPopup
	{
		public Graphic uiElement;
		public BlinkingPopupStates blinkingPopupState;
		public float startMoment;
		public float popupDuration;
		public bool disableAtEndOfDuration;
	}

	/// <summary>
	/// DISABLED is set only just before an entry is removed from its list.
	/// </summary>
	public enum BlinkingPopupStates { BLINKED_ON, BLINKED_OFF, DISABLED }

	/// <summary>
	/// The states advance in declared order, driven by UpdateFadeInOutPopupMessages.
	/// </summary>
	public enum FadeInOutPopupStates { FADING_IN, DISPLAYING, FADING_OUT, DISABLED }

	#endregion

}
