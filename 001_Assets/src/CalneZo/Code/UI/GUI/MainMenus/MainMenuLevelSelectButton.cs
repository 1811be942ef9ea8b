/*
 * Level button that shows either a mission number or a continue label, and passes its mission
 * index to the level select menu when clicked, provided it is clickable.
 */
using UnityEngine;
using BradaNo.Tools;

public class MainMenuLevelSelectButton : MonoBehaviour
{
    public GUIInteractable interactable;

    [SerializeField]
    LocalizedString buttonDisplayText;

    [SerializeField]
    UILabel buttonLabel;

    [SerializeField]
    int levelNum;

    [SerializeField]
    MainMenuLevelSelect levelSelectMenu;
    
    public void Initialize(int newLevelNum, MainMenuLevelSelect select)
    {
        levelNum = newLevelNum;
        levelSelectMenu = select;
        Initialize();
    }


    public void Initialize()
    {
        // The label shows the index plus one, so levelNum 2 reads as 3.
        buttonLabel.text = string.Format(buttonDisplayText.Value, levelNum + 1);
        interactable.onClick = WasClicked;
    }

    public void Initialize(bool isCrashRestore, MainMenuLevelSelect select)
    {
        // Reads levelIndex straight from crashRestoreState, so callers check that the state is
        // non-null before using this overload.
        levelNum = SavedDataManager.CurrentProfileSave.crashRestoreState.levelIndex;
        levelSelectMenu = select;
        buttonLabel.text = I2.Loc.ScriptLocalization.Game_Mode_Campaign.ContinueCampaignName;
        interactable.onClick = WasClicked;
    }

    public void WasClicked(int num)
    {
        
        if (!interactable.IsClickable)
            return;

        levelSelectMenu.LevelSelectClicked(levelNum);
    }
}
