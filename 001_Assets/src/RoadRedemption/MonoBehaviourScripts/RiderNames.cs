using UnityEngine;
using System.Collections;
using System;
using Steamworks;
using RUL;
using BradaNo.Tools;

/// <summary>
/// Supplies random rider names from inspector lists, and can append to or replace the non-gang list
/// with names fetched from a server.
/// </summary>
public class RiderNames : MonoBehaviour 
{

	//--CONSTANTS--//

	// NUM CONST
	private const int MinRiderNamesFromSQLDatabaseForReplace = 51; // in the minimum # of names we must have pulled down from the server for us to REPLACE our generic rider names with those on the server

	// STRING CONST
	private const string invalidAuthKeyString = "INVALID AUTH TICKET";
	/// <summary>
	/// The parse assumes the reply starts with this marker followed by one delimiter, e.g.
	/// "CHARACTER_NAME_RETRIEVE_SUCCESS|A|B" yields ["A", "B"].
	/// </summary>
	private const string RiderNamesFromServerSuccessMsg = "CHARACTER_NAME_RETRIEVE_SUCCESS";

	//--VARIABLES--//

	[SerializeField]
	[Tooltip("The names of enemies that aren't associated with a particular gang.")]
	private string[] riderNames;

	[Tooltip("A random name from this list will be given to each enemy in the sigma gang.")]
	public string[] sigmaNames;

	[Tooltip("A random name from this list will be given to each enemy in the phantom gang.")]
	public string[] phantomNames;

	[Tooltip("A random name from this list will be given to each enemy in the reapear gang.")]
	public string[] reaperNames;

	[Tooltip("A random name from this list will be given to each enemy in the jackal gang - the gang that the player belongs to.")]
	public string[] jackalNames;

	[Tooltip("A random name from this list will be given to every police enemy.")]
	public string[] copNames;

	// FLAG VARIABLES
	private bool didSanitizeArray = false;			// whether or not we've removed all of the blank entries in our rider name array exposed on the inspector for designers to use

	//--PROPERTIES--//

	// GENERIC GETTER
	string[] NonGangMemberNames
	{ 
		get 
		{
			// in case the designer left in some empty entries on our riderNames array, we want to first sterilize it of those blank entries
			if (didSanitizeArray == false) 
			{
				// The flag is set before cleaning, so cleaning runs once. Names appended by the
				// server pull after the first read never go through RemoveNullEntries.
				didSanitizeArray = true;
				riderNames = riderNames.RemoveNullEntries(); // remove the blank entries from our initial riderName variable that the designer set via the inspector, so that we can ensure we don't have any "blank" rider names in this array
			}

			return riderNames;

		} 
	}

	// GENERIC GETTER
	public string RandomNonGangAssociatedNames
	{
		get
		{
			return NonGangMemberNames.RandElement(); // choose a randomly selected rider name from our list
		}
	}

	/*	-----------------------
	 *  PUBLIC SERVER REQUEST
	 * -----------------------*/

	/// <summary>
	/// Confirms user's ownership of Road Redemption via their SteamId and a SteamAuthTicket then retrievies any new rider names on our SQL server
	/// </summary>
	public IEnumerator AttemptToPullRiderNamesOffOfServer()
	{
		

		// if somehow we're in online mode AND this is the server, abort this operation as we don't want to do this on the server 
		if(OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer)
		{
			// The server instance skips the fetch.
			yield break;
		}

		string steamUserID = SteamUser.GetSteamID().ToString();						// the user's unique identifier in Steam
		string rrOwnershipAuthTicket = RequestSteamValidationTicketToProveOwnership();		// a cryptographically signed user token assigned by Steam that verifies that this user is one - the validation of this ticket can only be performed by the server

		// Test to ensure we actually got a valid session authentication ticket from Steam
		if(invalidAuthKeyString == rrOwnershipAuthTicket)
		{
			// Failure is signalled by the sentinel string, not by null.
			Debug.LogError("Couldn't verify this user's ownership of road redemption because we couldn't get a valid authentication ticket from Steam to check in the first place!  Aborting attempt to get rider names from server.");
			yield break;
		}

		// The base address comes from RR_WEB_SERVER, falling back to the built-in one. The values
		// are not URL-escaped; the ticket is hex digits only.
		string entryPointUrl = (System.Environment.GetEnvironmentVariable("RR_WEB_SERVER") ?? "https://ridernames.example") + "/roadRedemption/GetRiderNamesFromServer.php?steamID=" + steamUserID + "&authTicket=" + rrOwnershipAuthTicket;

		// create WWW object to talk to our server
		WWW www = new WWW(entryPointUrl);

		// wait for return from server before proceeding
		yield return www;

		// Check for Errors connecting to our website
		if(www.error != null)
		{
			Debug.LogError ("Website connection error for rider names server: " + www.error);
			Debug.LogError("Aborting attempt to pull rider names from server.  No worries.");
			yield break; 
		}

		// Check for website ownership validation failure messages
		if(www.text == "UNABLE_TO_VERIFY_RR_OWNERSHIP" ||
		   www.text == "UNABLE_TO_VERIFY_STEAM_USER")
		{
			Debug.LogError ("Unable to authenticate user as a Steam user and/or owner of Road Redemption.  Aborting attempt to pull rider names from server");
			yield break; 
		}

		// Check for SQL server connection error messages
		if(www.text == "DATABASE_CONNECT_FAIL" ||
		   www.text == "UNABLE_TO_SELECT_DATABASE")
		{
			Debug.LogError ("we could not access our SQL database with all of the rider names. Aborting attempt to pull rider names from server");
			yield break; 
		}

		// Check if we successfully pulled down some rider names from the server
		if(www.text.Contains(RiderNamesFromServerSuccessMsg))
		{
			// skip past the "success" message and the delimiter that follows it to reach the actual rider name data
			string riderNamesWithSuccessMessageRemoved = www.text.Remove(0, RiderNamesFromServerSuccessMsg.Length + 1);

			// break the string up into our individual rider names
			String[] riderNamesFromServer = riderNamesWithSuccessMessageRemoved.Split('|'); // remember, | = our delimiter

			// determine whether we should APPEND our rider names array with the ones pulled from the server, or replace it entirely
			if(riderNamesFromServer.Length < MinRiderNamesFromSQLDatabaseForReplace)
			{
				// Fewer than 51 server names are appended, e.g. 30 names on 100 local ones gives
				// 130. At 51 or more the local list is replaced.
				int riderNameOriginalLength = riderNames.Length;	// cache the size of our original array length so we know where to do the append to
				
				// make our array bigger before we perform the append so that we have enough room in our array to append to it
				Array.Resize(ref riderNames, riderNameOriginalLength + riderNamesFromServer.Length); // grow our rider name array so it can hold the names from the server in addition to the ones that came with the client build
				
				
				// blast our new rider names into our original array via appending
				Array.Copy (riderNamesFromServer, 0, riderNames, riderNameOriginalLength, riderNamesFromServer.Length);
				Debug.Log ("Generic rider names appended with those on server!");
			}
			else // we have MORE than our generic names, so replace our generic rider name array with these new ones
			{
				// Every inspector name is dropped, and the server's array is used as-is.
				riderNames = riderNamesFromServer;
				Debug.Log ("Generic rider names replaced by those on server!");
			}
		}
		else // something unexpected happened - just log an error with the server
		{
			Debug.LogError("Something went wrong with our attempt to pull rider names from our server.  www.text: " + www.text);
			Debug.LogError("Aborting attempt to pull rider names from server");
		}
	
	}
	
	/*	-----------------
	 *  PRIVATE METHODS
	 * -----------------*/

	/// <summary>
	/// Requests a Steam Session Authentication Ticket (used to authenticate users as Steam Users)
	/// </summary>
	/// <returns>The ticket.</returns>
	private string RequestSteamValidationTicketToProveOwnership()
	{
		Debug.Log ("Requesting a session authorization ticket from Steam.");
		
		// GetAuthSessionTicket writes the real length to ticketSize; only that many bytes are
		// encoded.
		byte[] binaryBlob = new byte[1024]; // just our entirely arbitrary buffer that we create for holding onto the returned authentication ticket, to be converted to a string for easy sending later (assuming it's small enough of course, if it grows larger than this buffer size, it will be truncated and almost certainly be invalid
		uint ticketSize; // the size of the ticket after our call via "out" keyword
		HAuthTicket steamSessionTicketIdentifier = SteamUser.GetAuthSessionTicket(binaryBlob, 1024, out ticketSize); // calling this generic steam stuff will hit up Steam our behalf to get a Steam session authentication ticket that verifies that this user is who they say they are	
		
		// Steam reports failure with HAuthTicket.Invalid. The sentinel returned here is what the
		// caller checks.
		if(steamSessionTicketIdentifier == HAuthTicket.Invalid) // we ran into some issue trying to get a Steam session ticket, so just exit early (since all code beyond this point will occur with corrupted data if we ever ran into this "Invalid" case
		{
			Debug.Log ("Invalid Steam Session Ticket.  User could not be properly verified as a Steam user.");

			return invalidAuthKeyString;

		}
		
		// BitConverter produces "0A-1B"-style text. Stripping the dashes leaves plain hex, so n
		// bytes become 2n characters.
		string rrOwnershipAuthTicket = BitConverter.ToString(binaryBlob, 0, (int)ticketSize).Replace("-", string.Empty); // converting our original binary blob into a string that we can send over the internet
		
		Debug.Log ("Results of SteamUser.GetAuthSessionTicket(Ticket, 1024, out pcbTicket): ticket status = " + steamSessionTicketIdentifier + " -- ticket size = " + ticketSize);
		
		return rrOwnershipAuthTicket;
	}
}
