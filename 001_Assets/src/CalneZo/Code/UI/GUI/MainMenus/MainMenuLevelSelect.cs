/*
 * Popup that starts the normal campaign from its first mission, from a crash-restore point, or
 * from one of three later missions unlocked by the profile's skip rank. Initialization builds four
 * level buttons and a hide button in a grid. Show sets which buttons are usable and pushes an
 * input selection layer, and Update feeds nav-bar shortcuts to the visible nav entries each frame.
 * A level click stores the chosen mission and switches game mode through the hide callback. The
 * acceptInput flag gates back presses and level clicks between showing and hiding.
 */
using UnityEngine;
using System.Collections.Generic;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class MainMenuLevelSelect : GUIPopup
{
    [SerializeField]
    MainMenuLevelSelectButton levelSelectButtonPrefab;

    [SerializeField]
    UIGrid contentGrid;

    [SerializeField]
    GameObject root;

    [SerializeField]
    private GUIInteractable hideButton;

    [SerializeField]
    private GUIAnimator backgroundAnimator;

    [SerializeField]
    private GUIAnimator contentAnimator;

    [SerializeField]
    UISprite dropdownArrow;

    private List<MainMenuLevelSelectButton> LevelSelectButtons;

    [SerializeField]
    protected GUINavBar.NavType[] navBarButtons;
    /// <summary>
    /// Built during initialization from navBarButtons; ShowInternal and Update both read it, so
    /// neither should run before that.
    /// </summary>
    protected GUINavBar.ButtonData[] navButtonData;

    /// <summary>
    /// Set by Show and by show completion, and cleared by HideMenu; while it is false, back presses
    /// and level clicks are ignored.
    /// </summary>
    bool acceptInput = false;


    protected override void AttemptInitializeGUIPopup()
    {
        LevelSelectButtons = new List<MainMenuLevelSelectButton>();
        // Buttons stack downward from y=120 in steps of 100: button 0 at 120, 1 at 20, 2 at -80
        // and 3 at -180, with the hide button one step above at 220.
        int start = 120;
        int YOffset = 100;
        base.AttemptInitializeGUIPopup();
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Instantiate(levelSelectButtonPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            MainMenuLevelSelectButton buttonScript = button.GetComponent<MainMenuLevelSelectButton>();
            
            buttonScript.interactable.Initialize();
            button.transform.SetParent(contentGrid.transform, false);
            buttonScript.transform.localPosition = new Vector3(0, start - (YOffset * i), 0);
            button.gameObject.SetActive(true);
            button.name = "Level Select Button " + i.ToString();
            LevelSelectButtons.Add(buttonScript);
        }

        GameObject hideLevelMenuButton = Instantiate(hideButton.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        // The field is repointed from the serialized template to the clone, so Show later relabels
        // the instance that sits in the grid.
        hideButton = hideLevelMenuButton.GetComponent<GUIInteractable>();
        hideButton.Initialize();
        hideLevelMenuButton.transform.SetParent(contentGrid.transform, false);
        hideLevelMenuButton.transform.localPosition = new Vector3(0, start + YOffset, 0);
        hideLevelMenuButton.gameObject.SetActive(true);
        hideLevelMenuButton.name = "Hide Level Select Button";
        hideButton.onClick = (s) => BackClicked(0);

        LevelSelectButtons[0].interactable.IsClickable = true;
        LevelSelectButtons[0].interactable.IsSelectable = true;
        LevelSelectButtons[0].interactable.IsPressable = true;

        // Button 0 continues from the saved crash-restore state when there is one; otherwise it
        // starts at mission index 0.
        if (SavedDataManager.CurrentProfileSave.crashRestoreState != null)
            LevelSelectButtons[0].Initialize(true, this);
        else
            LevelSelectButtons[0].Initialize(0, this);

        // Buttons 1 to 3 start locked and map to mission indices 2, 5 and 8, which their labels
        // show as 3, 6 and 9.
        for (int i = 1; i < LevelSelectButtons.Count; i++)
        {
            LevelSelectButtons[i].interactable.IsClickable = false;
            LevelSelectButtons[i].interactable.IsSelectable = false;
            LevelSelectButtons[i].interactable.IsPressable = false;

            switch (i)
            {
                case 1:
                    LevelSelectButtons[i].Initialize(2, this);
                    break;
                case 2:
                    LevelSelectButtons[i].Initialize(5, this);
                    break;
                case 3:
                    LevelSelectButtons[i].Initialize(8, this);
                    break;
            }
        }
        ButtonLayoutChanged();

        // Zero duration makes the panel fully opaque at once, leaving the animated reveal to the
        // two animators.
        panelAlpha.Duration = 0;
        panelAlpha.Target = 1;

        navButtonData = new GUINavBar.ButtonData[navBarButtons.Length];
        for (int i = 0; i < navBarButtons.Length; ++i)
        {
            GUINavBar.NavType type = navBarButtons[i];
            navButtonData[i].navType = type;
            switch (type)
            {
                case GUINavBar.NavType.Back:
                case GUINavBar.NavType.Cancel_Instruction:
                case GUINavBar.NavType.Leave_Game:
                    navButtonData[i] = new GUINavBar.ButtonData(type, "Negative", BackClicked);
                    break;

                case GUINavBar.NavType.Continue:
                case GUINavBar.NavType.Select_Instruction:
                case GUINavBar.NavType.Toggle_Instruction:
                    navButtonData[i] = new GUINavBar.ButtonData(type, "Affirmative", ContinueClicked);
                    break;
            }
        }

        backgroundAnimator.GoToState(GUIAnimator.State.Hide, true, true);
        contentAnimator.GoToState(GUIAnimator.State.Hide, true, true, 0);

		
	}

    /// <summary>
    /// A back press made before Show enables input, or after HideMenu has started, is dropped, so a
    /// second press during a hide is ignored.
    /// </summary>
    void BackClicked(int playerIndex)
    {
        if (!acceptInput)
            return;
        HideMenu();
    }
    void ContinueClicked(int playerIndex)
    {
     
    }


    public void Show()
    {
        for (int i = 1; i < LevelSelectButtons.Count; i++)
        {
            // Each index is compared with the profile's levelSkipRank. With rank 2, buttons 1 and
            // 2 unlock, while button 3 stays selectable but cannot be clicked or pressed.
            if (i > SavedDataManager.CurrentProfileSave.levelSkipRank)
            {
                LevelSelectButtons[i].interactable.IsClickable = false;
                LevelSelectButtons[i].interactable.IsSelectable = true;
                LevelSelectButtons[i].interactable.IsPressable = false;
            }
            else
            {
                LevelSelectButtons[i].interactable.IsClickable = true;
                LevelSelectButtons[i].interactable.IsSelectable = true;
                LevelSelectButtons[i].interactable.IsPressable = true;
            }
        }


        // Button 0 is re-initialized on every show, so it picks up a crash-restore state saved
        // since the last one.
        if (SavedDataManager.CurrentProfileSave.crashRestoreState != null)
            LevelSelectButtons[0].Initialize(true, this);
        else
            LevelSelectButtons[0].Initialize(0, this);

        hideButton.GetComponentInChildren<UILabel>().text = I2.Loc.ScriptLocalization.Game_Mode_Campaign.CampaignName;
        
        ShowInternal(null, SystemInputOnly);

        backgroundAnimator.GoToState(GUIAnimator.State.Show, true);
        contentAnimator.GoToState(GUIAnimator.State.Show, true, false, 0.4f);





        acceptInput = true;
    }
  
   
    protected override void ShowInternal(System.Action onHide, bool[] allowInputForPlayerIndices, bool fast = false)
    {
        // When this popup is already current it returns here, so a second selection layer and a
        // second handler subscription are never added.
        if (CurrentPopup == this)
            return;

        CurrentPopup = this;

        onHideCallback = onHide;

        // Input is limited to the given players; LevelSelectClicked or HideMenu pops this layer.
        GUIInputManager.PushSelectionLayer(this, allowInputForPlayerIndices);

        if (Time.unscaledDeltaTime >= 0.5f)
            PDLogger.LogWarning(this, "Starting tweening when Time.unscaledDeltaTime is very large. This will cause tweening to hiccup.");

        
        #region Control Buttons
        // Data to display on nav bar
        if (navButtonData.Length > 0)
            GUIManager.NavBar.Show(navButtonData, allowInputForPlayerIndices);
        else
            GUIManager.NavBar.Hide();
        #endregion

        DisplayUtility.DisplayConfigurationChanged += DisplayConfigurationChangedHandler;
    }

    /// <summary>
    /// Each frame, for every player allowed input on the top selection layer, the Negative or
    /// Affirmative action is fed to each visible nav entry whose type matches.
    /// </summary>
    void Update()
    {
        GUIInputManager.SelectionLayer layer = GUIInputManager.CurrentSelectionLayer;
        if (layer == null)
            return;

        for (int i = 0; i < layer.playerStates.Length; ++i)
        {
            GUIInputManager.SelectionState state = layer.playerStates[i];
            if (state == null || !state.allowInput)
                continue;

            DallaLia.GUIInputActions actions = state.input.actions;

            for (int j = 0; j < navButtonData.Length; ++j)
            {
                if (!navButtonData[j].shouldBeVisible)
                    continue;

                GUINavBar.NavType type = navButtonData[j].navType;
                BradaNo.Tools.Input.IButton shortcut;
                switch (type)
                {
                    case GUINavBar.NavType.Back:
                    case GUINavBar.NavType.Cancel_Instruction:
                        shortcut = actions.Negative;
                        break;

                    case GUINavBar.NavType.Continue:
                    case GUINavBar.NavType.Select_Instruction:
                    case GUINavBar.NavType.Toggle_Instruction:
                        shortcut = actions.Affirmative;
                        break;

                    default:
                        PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", type.GetType(), type);
                        continue;
                }

                state.Press(navButtonData[j].interactable, shortcut.Pressed, shortcut.Released, true);
                // Processing stops for this frame once the component is disabled, which the press
                // just made may have caused.
                if (!enabled)
                    return;
            }
        }
    }


    protected override void GUIPopupShowCompleted()
    {
        base.GUIPopupShowCompleted();

        acceptInput = true;
    }

    /// <summary>
    /// Pops the input layer, hides the main menu, stores the chosen mission in the profile, then
    /// sets a hide callback that HideGUIPopup below runs at once. The DLC menu fade and the loading
    /// screen that starts the playthrough follow only if switching to Campaign_Normal succeeds.
    /// </summary>
    public void LevelSelectClicked(int targetLevel)
    {
        if (!acceptInput)
            return;

        GUIInputManager.PopSelectionLayer();

        GUIManager.MainMenu.ResetToCurrentMenu();
        GUIManager.MainMenu.HideGUIPopup(true);
        SavedDataManager.CurrentProfileSave.levelSkipTargetMission = targetLevel;

        onHideCallback = () =>
        {
                if (RRGameMode.SetCurrentGameMode(RRGameMode.Type.Campaign_Normal))
                {
                    StartCoroutine(GUIManager.MainMenu.FadeOutDLCMenu());

                    GUIManager.LoadingScreen.Show(LoadingScreen.HintType.Random, 1f, delegate
                    {
                        RROverseer.Instance.RRInitializeForPlaythrough();
                    });
                }

            
        };

        backgroundAnimator.GoToState(GUIAnimator.State.Hide, true, true);
        contentAnimator.GoToState(GUIAnimator.State.Hide, true, true, 0);

        HideGUIPopup(false);
    }
   
    
    /// <summary>
    /// Hides without animation whatever fast says: it frees CurrentPopup if this popup holds it,
    /// removes the display handler, then runs the stored callback.
    /// </summary>
    public override void HideGUIPopup(bool fast = false)
    {
        if (CurrentPopup == this)
            CurrentPopup = null;

        DisplayUtility.DisplayConfigurationChanged -= DisplayConfigurationChangedHandler;

        GUIPopupHideCompleted();
        if (onHideCallback != null)
        {
            // The callback is cleared before it runs, so a hide started from inside it does not
            // run it a second time.
            System.Action tempHideCallback = onHideCallback;
            onHideCallback = null;
            tempHideCallback.Invoke();
        }
    }

    protected override void GUIPopupHideCompleted()
    {
    }
   
    /// <summary>
    /// Input is blocked at once, the content animates out and the background follows 0.33 s later.
    /// After 0.85 s the layer is popped, the main menu nav bar is restored and the popup is hidden.
    /// </summary>
    public void HideMenu()
    {
        // Returns when this popup is not current, so calls made after the hide has finished do
        // nothing.
        if (CurrentPopup != this)
            return;

        acceptInput = false;

        GUIManager.NavBar.Hide();
        GUIManager.MainMenu.ResetToCurrentMenu();

        contentAnimator.GoToState(GUIAnimator.State.Hide, true);
        backgroundAnimator.GoToState(GUIAnimator.State.Hide, true, false, 0.33f);

        MonoBehaviourProxy.ExecuteAfterDelay(0.85f, () =>
        {
            GUIInputManager.PopSelectionLayer();
            GUIManager.MainMenu.RefreshNavBar(SystemInputOnly);
            HideGUIPopup(false);
        });
    }
}
