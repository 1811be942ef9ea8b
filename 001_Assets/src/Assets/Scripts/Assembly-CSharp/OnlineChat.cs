/*
 * Runs the in-game text chat for online play. A key press opens either the all-players or the team
 * input field, and Enter prefixes the local player's name and hands the text to the local
 * networked actor's send commands. The receive methods, called back with a message and a team
 * number, build a text row from the prefab under the chat panel after the nested Censor has
 * shortened and starred the text. The input and receive paths share chatIsShowing and
 * timeItWasLastOpened. Opening the box freezes player input, and Update hides the panel six
 * seconds after the box was closed or a message arrived while it was closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OnlineChat : MonoBehaviour
{
	public class ChatMessageInfo
	{
		public string chatMessage;

		public bool isTeamChat;
	}

	public RectTransform myPanel;

	public GameObject myTextPrefab;

	public InputField universalChatInputField;

	public InputField teamChatInputField;

	public bool chatIsShowing;

	public Text chatTextForHUD;

	public CanvasGroup scrollbarCanvasGroup;

	public CanvasGroup chatboxCanvasGroup;

	public CanvasGroup fullChatCanvasGroup;

	public Scrollbar scrollBar;

	public Mask viewportMask;

	public VerticalLayoutGroup scrollContentVerticalLayoutGroup;

	public bool okToDisplay = false;

	public Color blueTeamChatColor;

	/// <summary>
	/// Wildcard patterns handed to Censor in Start; a trailing * also matches any further letters
	/// of the word.
	/// </summary>
	private IList<string> censoredWords = new List<string>
	{
		"nigger", "fag*", "niggers", "fags", "faggot*", "faggot", "faggots", "cunt", "cunts", "retard",
		"retarded", "retards", "bitch", "bitches", "r3tard", "r3tards"
	};

	private Censor censor;

	/// <summary>
	/// Set on close, or on a message received while closed; Update measures the display timeout
	/// from it.
	/// </summary>
	private float timeItWasLastOpened;

	private float howLongChatMessagesShouldStayUp = 6f;

	/// <summary>
	/// At start only the prompt line is visible; the full chat and the scrollbar stay transparent
	/// until the box opens or a message arrives.
	/// </summary>
	private void Start()
	{
		chatIsShowing = false;
		okToDisplay = false;
		censor = new Censor(censoredWords);
		chatTextForHUD.text = ScriptLocalization.Online.PressTToChat;
		chatboxCanvasGroup.alpha = 1f;
		scrollbarCanvasGroup.alpha = 0f;
		fullChatCanvasGroup.alpha = 0f;
	}

	private void Update()
	{
		if (!OnlineMultiplayerController.onlineModeOn)
		{
			return;
		}
		if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			chatTextForHUD.gameObject.SetActive(true);
		}
		// Opening needs a set-up local player and a closed box, so pressing T while typing doesn't
		// reopen it; U works only when teams are on.
		if (Input.GetKeyDown("t") && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && !chatIsShowing)
		{
			ShowRegularChatBox();
		}
		if (Input.GetKeyDown("u") && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && OnlineMultiplayerController.Instance.teamsAreOn && !chatIsShowing)
		{
			ShowTeamChatBox();
		}
		// Enter sends whatever either field holds and then closes; Escape closes and discards the
		// typed text.
		if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) && chatIsShowing && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			SendChatMessage();
			HideChatBoxStuff();
		}
		else if (Input.GetKeyDown(KeyCode.Escape) && chatIsShowing)
		{
			HideChatBoxStuff();
		}
		// Checked every frame, but HideMessagesCompletely does nothing while the box is open, so
		// the panel only hides once it is closed.
		if (Time.time - timeItWasLastOpened > howLongChatMessagesShouldStayUp)
		{
			HideMessagesCompletely();
		}
		if (OnlineMultiplayerController.Instance.aboutToChangeScene)
		{
			chatTextForHUD.enabled = false;
		}
	}

	private void ShowRegularChatBox()
	{
		viewportMask.showMaskGraphic = true;
		universalChatInputField.gameObject.SetActive(true);
		universalChatInputField.Select();
		universalChatInputField.ActivateInputField();
		ShowChatBoxStuff();
	}

	private void ShowTeamChatBox()
	{
		viewportMask.showMaskGraphic = true;
		teamChatInputField.gameObject.SetActive(true);
		teamChatInputField.Select();
		teamChatInputField.ActivateInputField();
		ShowChatBoxStuff();
	}

	/// <summary>
	/// Both fields are checked independently, and HideChatBoxStuff clears both, so normally only
	/// the opened one holds text. Each non-empty message is cleared from its field and sent as
	/// "name: text".
	/// </summary>
	private void SendChatMessage()
	{
		string text = universalChatInputField.text.ToString();
		if (text != string.Empty)
		{
			universalChatInputField.text = string.Empty;
			text = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncSteamUsername + ": " + text;
			SendUniversalChatMessage(text);
		}
		string text2 = teamChatInputField.text.ToString();
		if (text2 != string.Empty)
		{
			teamChatInputField.text = string.Empty;
			teamChatInputField.selectionColor = Color.green;
			text2 = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncSteamUsername + ": " + text2;
			SendTeamChatMessage(text2);
		}
	}

	/// <summary>
	/// Freezes the local actor's controls while typing; if the pause menu is active its GUI
	/// selection layer is popped, and HideChatBoxStuff pushes it back.
	/// </summary>
	private void ShowChatBoxStuff()
	{
		chatIsShowing = true;
		fullChatCanvasGroup.alpha = 1f;
		scrollbarCanvasGroup.alpha = 1f;
		chatTextForHUD.enabled = false;
		OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = false;
		if (GUIManager.PauseMenu.isActiveAndEnabled)
		{
			GUIInputManager.PopSelectionLayer();
		}
	}

	/// <summary>
	/// Input is given back only outside START_OF_RACE; the new timestamp starts the six-second
	/// countdown before the panel hides.
	/// </summary>
	private void HideChatBoxStuff()
	{
		universalChatInputField.text = string.Empty;
		teamChatInputField.text = string.Empty;
		universalChatInputField.gameObject.SetActive(false);
		teamChatInputField.gameObject.SetActive(false);
		chatIsShowing = false;
		scrollbarCanvasGroup.alpha = 0f;
		chatTextForHUD.enabled = true;
		timeItWasLastOpened = Time.time;
		if (OnlineMultiplayerController.Instance.currentMode != OnlineMultiplayerController.CurrentMode.START_OF_RACE && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = true;
		}
		if (GUIManager.PauseMenu.GameIsInPauseMenu)
		{
			GUIInputManager.PushSelectionLayer(GUIManager.PauseMenu, GUIPopup.SystemInputOnly);
		}
	}

	private void HideMessagesCompletely()
	{
		if (!chatIsShowing)
		{
			fullChatCanvasGroup.alpha = 0f;
		}
	}

	public void SendUniversalChatMessage(string chatMessage)
	{
		OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdSendUniversalChatMessage(chatMessage);
	}

	public void SendTeamChatMessage(string chatMessage)
	{
		OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.CallCmdSendTeamChatMessage(chatMessage);
	}

	/// <summary>
	/// Bottom padding follows message length: over 100 characters gives 90, 31 to 100 gives 70, and
	/// anything shorter gives 50.
	/// </summary>
	public IEnumerator AdjustPadding(string chatMessage)
	{
		if (chatMessage.Length > 100)
		{
			scrollContentVerticalLayoutGroup.padding.bottom = 90;
		}
		else if (chatMessage.Length > 30)
		{
			scrollContentVerticalLayoutGroup.padding.bottom = 70;
		}
		else
		{
			scrollContentVerticalLayoutGroup.padding.bottom = 50;
		}
		okToDisplay = true;
		yield return null;
	}

	/// <summary>
	/// The int team is cast to MultiplayerTeam only to pick the colour: blue for BLUE_TEAM, red
	/// otherwise. Nothing is shown until the local player is set up.
	/// </summary>
	public void AddToListOfUniversalChatMessages(string chatMessage, int team)
	{
		if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			return;
		}
		OnlineMultiplayerController.MultiplayerTeam multiplayerTeam = (OnlineMultiplayerController.MultiplayerTeam)team;
		StartCoroutine(AdjustPadding(chatMessage));
		okToDisplay = false;
		chatMessage = CleanChatMessage(chatMessage);
		new ChatMessageInfo
		{
			chatMessage = chatMessage,
			isTeamChat = false
		};
		GameObject gameObject = UnityEngine.Object.Instantiate(myTextPrefab);
		gameObject.GetComponent<Text>().text = chatMessage;
		gameObject.transform.SetParent(myPanel);
		if (multiplayerTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
		{
			gameObject.GetComponent<Text>().color = blueTeamChatColor;
		}
		else
		{
			gameObject.GetComponent<Text>().color = Color.red;
		}
		// A message arriving while the box is closed shows the panel and restarts the six-second
		// timer.
		if (!chatIsShowing)
		{
			fullChatCanvasGroup.alpha = 1f;
			timeItWasLastOpened = Time.time;
		}
		scrollBar.value = 0f;
	}

	/// <summary>
	/// Messages from a team other than the local player's are dropped, so only teammates see them,
	/// in green.
	/// </summary>
	public void AddToListOfTeamChatMessages(string chatMessage, int team)
	{
		if (OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
		{
			OnlineMultiplayerController.MultiplayerTeam multiplayerTeam = (OnlineMultiplayerController.MultiplayerTeam)team;
			if (multiplayerTeam == OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam)
			{
				StartCoroutine(AdjustPadding(chatMessage));
				chatMessage = CleanChatMessage(chatMessage);
				new ChatMessageInfo
				{
					chatMessage = chatMessage,
					isTeamChat = true
				};
				GameObject gameObject = UnityEngine.Object.Instantiate(myTextPrefab);
				gameObject.GetComponent<Text>().text = chatMessage;
				gameObject.GetComponent<Text>().color = Color.green;
				gameObject.transform.SetParent(myPanel);
				if (!chatIsShowing)
				{
					fullChatCanvasGroup.alpha = 1f;
					timeItWasLastOpened = Time.time;
				}
				scrollBar.value = 0f;
			}
		}
	}

	/// <summary>
	/// A message longer than 160 characters keeps its first 159, then goes through the censor.
	/// </summary>
	private string CleanChatMessage(string chatMessage)
	{
		int num = 160;
		if (chatMessage.Length > num)
		{
			chatMessage = chatMessage.Substring(0, num - 1);
		}
		chatMessage = censor.CensorText(chatMessage);
		return chatMessage;
	}

	public class Censor
	{
		/// <summary>
		/// Holds a copy of the sequence given to the constructor; a null sequence throws.
		/// </summary>
		public IList<string> CensoredWords { get; private set; }

		public Censor(IEnumerable<string> censoredWords)
		{
			if (censoredWords == null)
			{
				throw new ArgumentNullException("censoredWords");
			}
			CensoredWords = new List<string>(censoredWords);
		}

		/// <summary>
		/// Applies each pattern in turn to the previous result, ignoring case; every match becomes
		/// asterisks of the same length, so a five-letter hit becomes *****.
		/// </summary>
		public string CensorText(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			string text2 = text;
			foreach (string censoredWord in CensoredWords)
			{
				string pattern = ToRegexPattern(censoredWord);
				text2 = Regex.Replace(text2, pattern, StarCensoredMatch, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}
			return text2;
		}

		private static string StarCensoredMatch(Match m)
		{
			string value = m.Captures[0].Value;
			return new string('*', value.Length);
		}

		/// <summary>
		/// Builds a whole-word regex: * becomes the lazy .*? and ? becomes any one character. For
		/// example "ab*" escapes to ab\*, becomes ab.*?, and ends as \bab.*?\b, matching "ab" and
		/// words that start with it.
		/// </summary>
		private string ToRegexPattern(string wildcardSearch)
		{
			string text = Regex.Escape(wildcardSearch);
			text = text.Replace("\\*", ".*?");
			text = text.Replace("\\?", ".");
			// A leading wildcard is removed and replaced by the (^\b)*? prefix before the outer
			// word boundaries are added.
			if (text.StartsWith(".*?"))
			{
				text = text.Substring(3);
				text = "(^\\b)*?" + text;
			}
			text = "\\b" + text + "\\b";
			return text;
		}
	}
}
