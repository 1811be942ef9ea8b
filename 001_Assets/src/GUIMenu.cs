/*
 * Base class for menus that own nav-bar buttons, with a static CurrentMenu so that showing one
 * menu normally hides the previous one. Initialization turns the serialized nav types into button
 * data, each bound to an input action name and one of the virtual click handlers that subclasses
 * override. Every frame, Update polls each input-enabled player on the current selection layer and
 * forwards the matching press and release to each visible button. Showing a menu shows the shared
 * nav bar with its buttons, or hides it when there are none, and hiding restores the transform
 * captured at init.
 */
using UnityEngine;
using BradaNo.Tools;
using BradaNo.Tools.Logging;

public class GUIMenu : GUIPopup {
  [SerializeField]
  protected GUINavBar.NavType[] navBarButtons;
  private Vector3 initialPosition;
  private Quaternion initialRotation;
  protected GUINavBar.ButtonData[] navButtonData;

  public static GUIMenu CurrentMenu { get; protected set; }

  /// <summary>
  /// Runs on every enabled menu, not only CurrentMenu, and returns early when no selection layer is
  /// active.
  /// </summary>
  protected virtual void Update() {
    GUIInputManager.SelectionLayer selectionLayer = GUIInputManager.CurrentSelectionLayer;
    if(selectionLayer == null)
      return;
    // Players whose state slot is null or whose input is disallowed are skipped; the remaining
    // players each feed their own input into the same buttons.
    for(int i = 0; i < selectionLayer.playerStates.Length; i++) {
      var state = selectionLayer.playerStates[i];
      if(state == null)
        continue;
      if(!state.allowInput)
        continue;
      var gui = state.input.actions;
      for(int j = 0; j < navButtonData.Length; j++) {
        // Buttons marked as not visible ignore input, even if their action is pressed.
        if(!navButtonData[j].shouldBeVisible) continue;
        switch(navButtonData[j].navType) {
        case GUINavBar.NavType.Back:
        case GUINavBar.NavType.Resume:
        case GUINavBar.NavType.Cancel_Instruction:
        case GUINavBar.NavType.Leave_Game:
          state.Press(navButtonData[j].interactable, gui.Negative.Pressed, gui.Negative.Released);
          break;
        case GUINavBar.NavType.Continue:
        case GUINavBar.NavType.Select_Instruction:
        case GUINavBar.NavType.Toggle_Instruction:
          state.Press(navButtonData[j].interactable, gui.Affirmative.Pressed, gui.Affirmative.Released);
          break;
        case GUINavBar.NavType.Retry:
        case GUINavBar.NavType.RestoreDefaults_Instruction:
          state.Press(navButtonData[j].interactable, gui.SecondaryNegative.Pressed, gui.SecondaryNegative.Released);
          break;
        case GUINavBar.NavType.Done:
        case GUINavBar.NavType.Skip:
          state.Press(navButtonData[j].interactable, gui.SecondaryAffirmative.Pressed, gui.SecondaryAffirmative.Released);
          break;
        case GUINavBar.NavType.TabLeft_Instruction:
        case GUINavBar.NavType.Previous_Instruction:
          state.Press(navButtonData[j].interactable, gui.LeftTab.Pressed, gui.LeftTab.Released);
          break;
        case GUINavBar.NavType.TabRight_Instruction:
        case GUINavBar.NavType.Next_Instruction:
          state.Press(navButtonData[j].interactable, gui.RightTab.Pressed, gui.RightTab.Released);
          break;
        default:
          PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", navButtonData[j].navType.GetType(), navButtonData[j].navType);
          continue;
        }
        // A press can end up hiding or disabling this menu; polling then stops so a closed menu
        // handles no more buttons this frame.
        if(!enabled) return;
      }
    }


    // While the unlock report menu is up in online mode, the server timer is copied into the match
    // results countdown label every frame by each running menu.
    if(GUIManager.UnlockReportMenu.isActiveAndEnabled)
    {
      if (OnlineMultiplayerController.onlineModeOn) {
        GUIManager.MultiplayerMatchResultsMenu.SetCountdownLabelText(OnlineMultiplayerController.Instance.myMultiplayerNetworkFunctionsScript.syncServerTimer.ToString());
      }
    }
  }

  /// <summary>
  /// Showing the menu that is already current does nothing. Otherwise the previous menu is hidden
  /// before this one becomes current, and the nav bar is rebuilt for this menu's buttons.
  /// </summary>
  protected override void ShowInternal(System.Action onHide, bool[] allowInputForPlayerIndices, bool fast = false) {
    if(CurrentMenu == this)
      return;
    if(CurrentMenu != null)
      CurrentMenu.HideGUIPopup();
    CurrentMenu = this;
    base.ShowInternal(onHide, allowInputForPlayerIndices, fast);
    if(navButtonData.Length > 0)
      GUIManager.NavBar.Show(navButtonData, allowInputForPlayerIndices);

    else
      GUIManager.NavBar.Hide();
  }

  /// <summary>
  /// With closePreviousMenu false the previous menu stays visible but stops being CurrentMenu, so
  /// hiding it later leaves CurrentMenu pointing at this menu.
  /// </summary>
  protected void ShowInternalWithOption(System.Action onHide, bool[] allowInputForPlayerIndices, bool fast = false, bool closePreviousMenu = true) {
    if(CurrentMenu == this)
      return;
    if(CurrentMenu != null && closePreviousMenu)
      CurrentMenu.HideGUIPopup();
    CurrentMenu = this;
    base.ShowInternal(onHide, allowInputForPlayerIndices, fast);
    if(navButtonData.Length > 0)
      GUIManager.NavBar.Show(navButtonData, allowInputForPlayerIndices);
    else
      GUIManager.NavBar.Hide();
  }

  /// <summary>
  /// Lets a menu re-show its buttons with a different set of allowed players without showing the
  /// menu again.
  /// </summary>
  public void RefreshNavBar(bool[] allowInputForPlayerIndices) {
    if(navButtonData.Length > 0)
      GUIManager.NavBar.Show(navButtonData, allowInputForPlayerIndices);
    else
      GUIManager.NavBar.Hide();
  }

  /// <summary>
  /// CurrentMenu is cleared only if it still points at this menu, so hiding a menu that was already
  /// replaced leaves the newer one tracked.
  /// </summary>
  public override void HideGUIPopup(bool fast = false) {
    if(CurrentMenu == this)
      CurrentMenu = null;
    base.HideGUIPopup(fast);
  }

  /// <summary>
  /// Restores the transform captured at init once the hide finishes, so any movement during display
  /// is undone before the next show.
  /// </summary>
  protected override void GUIPopupHideCompleted() {
    base.GUIPopupHideCompleted();
    transform.localPosition = initialPosition;
    transform.localRotation = initialRotation;
  }

  /// <summary>
  /// Builds one button entry per serialized nav type, each pairing an input action name with a
  /// click handler. Types in the same case share a handler, so a subclass tells them apart only by
  /// what it shows.
  /// </summary>
  protected override void AttemptInitializeGUIPopup() {
    navButtonData = new GUINavBar.ButtonData[navBarButtons.Length];
    for(int i = 0; i < navBarButtons.Length; i++) {
      var navType = navBarButtons[i];
      navButtonData[i].navType = navType;
      switch(navType) {
      case GUINavBar.NavType.Back:
      case GUINavBar.NavType.Resume:
      case GUINavBar.NavType.Cancel_Instruction:
      case GUINavBar.NavType.Leave_Game:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "Negative", BackClicked);
        break;
      case GUINavBar.NavType.Continue:
      case GUINavBar.NavType.Select_Instruction:
      case GUINavBar.NavType.Toggle_Instruction:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "Affirmative", ContinueClicked);
        break;
      case GUINavBar.NavType.Retry:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "SecondaryNegative", RetryClicked);
        break;
      case GUINavBar.NavType.Done:
      case GUINavBar.NavType.RestoreDefaults_Instruction:
      case GUINavBar.NavType.Skip:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "SecondaryAffirmative", DoneClicked);
        break;
      case GUINavBar.NavType.TabLeft_Instruction:
      case GUINavBar.NavType.Previous_Instruction:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "LeftTab", LeftTabClicked);
        break;
      case GUINavBar.NavType.TabRight_Instruction:
      case GUINavBar.NavType.Next_Instruction:
        navButtonData[i] = new GUINavBar.ButtonData(navType, "RightTab", RightTabClicked);
        break;
      // An unknown type is logged and its entry keeps only the navType set above.
      default:
        PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", navType.GetType(), navType);
        break;
      }
    }
    // The starting pose is captured before the base initialization runs.
    initialPosition = transform.localPosition;
    initialRotation = transform.localRotation;
    base.AttemptInitializeGUIPopup();
  }

  /// <summary>
  /// Nav buttons follow the menu's interactivity; entries without an interactable are skipped.
  /// </summary>
  public override void SetInteractive(bool isInteractable) {
    base.SetInteractive(isInteractable);
    for(int i = 0; i < navButtonData.Length; i++) {
      if(navButtonData[i].interactable != null)
        navButtonData[i].interactable.enabled = isInteractable;
    }
  }

  /// <summary>
  /// Empty by default; subclasses override the handlers they need, and a nav type wired to an
  /// unoverridden handler does nothing when pressed.
  /// </summary>
  protected virtual void BackClicked(int playerIndex) { }
  protected virtual void ContinueClicked(int playerIndex) { }
  protected virtual void RetryClicked(int playerIndex) { }
  protected virtual void DoneClicked(int playerIndex) { }
  protected virtual void LeftTabClicked(int playerIndex) { }
  protected virtual void RightTabClicked(int playerIndex) { }
  protected virtual void NextClicked(int playerindex) { }
  protected virtual void PreviousClicked(int playerindex) { }
}
