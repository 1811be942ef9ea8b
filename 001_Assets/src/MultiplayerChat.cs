/*
 * Runs in-game text chat. Pressing t opens a field for all players, and u opens a team field when
 * teams are on. Return hands any typed text, prefixed with the local player's synced username, to
 * the local actor controller for sending. Incoming text enters through the two AddToList methods,
 * which shorten and censor it, keep team messages only for the local player's own team, and queue
 * it for display. OnGUI draws the queue right-aligned, and each added message schedules one
 * removal of the oldest entry five seconds later. While a field is open, the local actor's input
 * is turned off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerChat : MonoBehaviour
{
    public InputField universalChatInputField;
    public InputField teamChatInputField;


    /// <summary>
    /// True while either field is open. It stops t and u from opening a second field, and Return
    /// and Escape act only while it is set.
    /// </summary>
    public bool chatIsShowing;
    /// <summary>
    /// Messages on screen, oldest first. Entries are appended at the end and removed from index 0.
    /// </summary>
    public List<ChatMessageInfo> listOfChatMessages;

	/// <summary>
	/// Wildcard patterns for Censor: * matches any run of characters and ? matches exactly one.
	/// </summary>
	private IList<string> censoredWords;

	/// <summary>
	/// Built in Start, so CleanChatMessage depends on Start having run first.
	/// </summary>
	private Censor censor;


    public class ChatMessageInfo
    {
        public string chatMessage;
        public bool isTeamChat;
    }


    /// <summary>
    /// Fills the message list and the pattern list when the component is constructed, so both exist
    /// before Start builds the Censor from them.
    /// </summary>
    public MultiplayerChat()
    {
        listOfChatMessages = new List<ChatMessageInfo>();

		// The trailing * in the second entry matches any word that begins with the letters before
		// it.
		var CensoredWordsList = new List<string>();
		CensoredWordsList.Add("nigger");
		CensoredWordsList.Add("fag*");

		censoredWords = CensoredWordsList;

    }

    void Start()
    {
        chatIsShowing = false;
		censor = new Censor(censoredWords);

    }

    void Update()
    {
        if (Input.GetKeyDown("t") && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && !chatIsShowing)
        {
            universalChatInputField.gameObject.SetActive(true);
            universalChatInputField.Select();
            universalChatInputField.ActivateInputField();

            chatIsShowing = true;

            OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = false;
        }

        if (Input.GetKeyDown("u") && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp && OnlineMultiplayerController.Instance.teamsAreOn && !chatIsShowing)
        {
            teamChatInputField.gameObject.SetActive(true);
            teamChatInputField.Select();
            teamChatInputField.ActivateInputField();

            chatIsShowing = true;

            OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = false;
        }

        // Return reads both fields, though normally only the open one holds text. Empty fields are
        // skipped, then both fields are hidden and input is restored.
        if (Input.GetKeyDown(KeyCode.Return) && chatIsShowing && OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {

            string chatMessage = universalChatInputField.text.ToString();

            if (chatMessage != string.Empty)
            {
                universalChatInputField.text = string.Empty;
                chatMessage = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncSteamUsername + ": " + chatMessage;
                SendUniversalChatMessage(chatMessage);
            }

            string teamChatMessage = teamChatInputField.text.ToString();

            if (teamChatMessage != string.Empty)
            {
                teamChatInputField.text = string.Empty;
                teamChatMessage = OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.syncSteamUsername + ": " + teamChatMessage;
                SendTeamChatMessage(teamChatMessage);
            }

            universalChatInputField.gameObject.SetActive(false);
            teamChatInputField.gameObject.SetActive(false);
            chatIsShowing = false;

            OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = true;
        }

        // Escape discards any typed text without sending it.
        if (Input.GetKeyDown(KeyCode.Escape) && chatIsShowing)
        {
            universalChatInputField.text = string.Empty;
            universalChatInputField.gameObject.SetActive(false);
            teamChatInputField.text = string.Empty;
            teamChatInputField.gameObject.SetActive(false);
            chatIsShowing = false;

            OnlineMultiplayerController.Instance.localActorOnThisComputer.ActorController.AllowInput = true;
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
    /// Keeps the first 50 characters and appends "...", so the result is at most 53 characters.
    /// Censoring swaps letters for stars one-for-one, so it does not change that length.
    /// </summary>
    string CleanChatMessage(string chatMessage)
    {
        if (chatMessage.Length > 50)
        {
            chatMessage = chatMessage.Substring(0, 50);
            chatMessage += "...";
        }

		// Censor 
		chatMessage = censor.CensorText(chatMessage);

        return chatMessage;
    }

    public void AddToListOfUniversalChatMessages(string chatMessage)
    {
        chatMessage = CleanChatMessage(chatMessage);

        ChatMessageInfo newChatMessageInfo = new ChatMessageInfo();
        newChatMessageInfo.chatMessage = chatMessage;
        newChatMessageInfo.isTeamChat = false;

        listOfChatMessages.Add(newChatMessageInfo);

        // Each added message schedules exactly one RemoveAt(0). Because messages are appended in
        // order, the oldest is removed first and each stays on screen for about five seconds.
        Invoke("RemoveFromListOfChatMessagesAfterEnoughTimeHasPassed", 5f);
    }

    public void AddToListOfTeamChatMessages(string chatMessage, int team)
    {
        if (!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
        {
            return;
        }

        // The int is cast back to the team enum and compared with the local player's team.
        // Messages for other teams are dropped without scheduling a removal, which keeps adds and
        // removals paired.
        OnlineMultiplayerController.MultiplayerTeam chatMessageTeam = (OnlineMultiplayerController.MultiplayerTeam)team;

        if (chatMessageTeam == OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam)
        {
            chatMessage = CleanChatMessage(chatMessage);
            ChatMessageInfo newChatMessageInfo = new ChatMessageInfo();
            newChatMessageInfo.chatMessage = chatMessage;
            newChatMessageInfo.isTeamChat = true;

            listOfChatMessages.Add(newChatMessageInfo);

            Invoke("RemoveFromListOfChatMessagesAfterEnoughTimeHasPassed", 5f);
        }
    }

    void RemoveFromListOfChatMessagesAfterEnoughTimeHasPassed()
    {
        listOfChatMessages.RemoveAt(0);
    }

    void OnGUI()
    {
        ShowChatMessagesOnGUI();
    }

    void ShowChatMessagesOnGUI()
    {

        for (int i = 0; i < listOfChatMessages.Count; i++)
        {
            ChatMessageInfo currentChatMessage = listOfChatMessages[i];
            GUIStyle guiStyleForChatMessage = new GUIStyle();
            guiStyleForChatMessage.fontSize = 15;
            // Team messages take the local player's team colour, since only that team's messages
            // are kept.
            if (currentChatMessage.isTeamChat)
            {
                if (OnlineMultiplayerController.Instance.localActorOnThisComputerMultiplayerActorControllerScript.myTeam == OnlineMultiplayerController.MultiplayerTeam.BLUE_TEAM)
                {
                    guiStyleForChatMessage.normal.textColor = OnlineMultiplayerController.Instance.blueTeamColor;
                }
                else
                {
                    guiStyleForChatMessage.normal.textColor = OnlineMultiplayerController.Instance.redTeamColor;
                }
            }
            else
            {
                guiStyleForChatMessage.normal.textColor = Color.white;
            }
            Vector2 chatMessageSize = guiStyleForChatMessage.CalcSize(new GUIContent(currentChatMessage.chatMessage));
            // Right-aligns each message at 95% of screen width and stacks rows downward from 40%
            // of screen height. For example, on a 1920-pixel screen the edge is 1824, so a
            // 200-pixel message starts at x = 1624, and row i sits i message-heights lower.
            int farRightEdgeOfScreen = (int)(Screen.width * 0.95f);

            GUI.Label(new Rect(farRightEdgeOfScreen - chatMessageSize.x, Screen.height * 0.4f + (i * chatMessageSize.y), chatMessageSize.x, chatMessageSize.y + 5), currentChatMessage.chatMessage, guiStyleForChatMessage);
		}
    }



     public class Censor
     {
         public Censor(IEnumerable<string> censoredWords)
         {
             if (censoredWords == null)
                 throw new ArgumentNullException("censoredWords");

             // Copies the patterns, so later changes to the caller's list do not affect this
             // Censor.
             CensoredWords = new List<string>(censoredWords);
         }

         public IList<string> CensoredWords { get; private set; }

         public string CensorText(string text)
         {
             if (text == null)
                 throw new ArgumentNullException("text");

             string filteredText = text;

             // Each pattern is applied in turn, ignoring case, to the output of the previous one.
             foreach (var badWord in CensoredWords)
             {
                 string wildCardToRegexPattern = ToRegexPattern(badWord);

                 filteredText = Regex.Replace(filteredText, wildCardToRegexPattern, StarCensoredMatch
             , RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
             }

             return filteredText;
         }

         private static string StarCensoredMatch(Match m)
         {
             // Returns stars matching the length of the match, so the text keeps its length.
             string word = m.Captures[0].Value;
             return new string('*', word.Length);
         }


         /// <summary>
         /// Converts a wildcard pattern into a regex bounded by word boundaries. For example,
         /// "cat*" escapes to "cat\*" and becomes "\bcat.*?\b". In "catalog" the lazy part grows
         /// until the end of the word, so the whole word becomes seven stars.
         /// </summary>
         private string ToRegexPattern(string wildcardSearch)
         {
             string regexPattern = Regex.Escape(wildcardSearch);

             regexPattern = regexPattern.Replace(@"\*", ".*?");
             regexPattern = regexPattern.Replace(@"\?", ".");

             // A leading wildcard is swapped for a zero-width group, so the match still has to
             // start at a word boundary.
             if (regexPattern.StartsWith(".*?"))
             {
                 regexPattern = regexPattern.Substring(3);
                 regexPattern = @"(^\b)*?" + regexPattern;
             }
             regexPattern = @"\b" + regexPattern + @"\b";
             return regexPattern;
        }

    }
}
