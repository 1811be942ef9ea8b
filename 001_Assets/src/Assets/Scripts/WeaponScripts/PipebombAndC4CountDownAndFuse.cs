/*
 * Runs the fuse countdown of a placed pipe bomb or C4 copy once StartCountdownAndFuse or
 * StartMyCountdownAndFuse is called. Each frame, Update ticks the time down and, at zero, hands
 * the bomb to the owning player or AI controller's CountdownOver. It also writes the remaining
 * time into floating text that turns to match a camera, and slides a spark graphic along the fuse.
 * Offline, the bomb deletes itself once there is no game mode actuated for gameplay; a server that
 * is not also the host deletes it on the first tick.
 */
using UnityEngine;

public class PipebombAndC4CountDownAndFuse : MonoBehaviour
{
	public DroppableWeapon parentWeapon;
	
	[TooltipAttribute("If true, that means that this bomb has an actual visible fuse.  Really this only applies to pipe bombs.")]
	public bool burningFuseGraphics;
	[TooltipAttribute("Point of our fuse that's farthest pipe bomb itself. Our fuse spark will start here.")]
	public Transform fuseTop;
	[TooltipAttribute("Point of our fuse that's closest to the pipe bomb itself. When the spark gets here, our shit is about to blow")]
	public Transform fuseBottom;
	
	[TooltipAttribute("If true, stop updating because this is either the server computer, or the server computer has destroyed the network pipebomb")]
	public bool online_StopUpdating;
	
	private bool countdownStarted = false;
	/// <summary>
	/// Seconds left; reset from parentWeapon.FuseTime unless the start call passes false.
	/// </summary>
	public float remainingTimeOnCountdown = 0;
	
	public Vector3 countdownTextPosOffset = new Vector3(0, 1.1f, 0);
	private Transform transformForCountdownTextToFollow; //used to follow our fuse or c4
	public ExplosiveCountdownText countdown3dText;
	private Transform fuseBurnGraphic;
	
	void Update()
	{
		if(online_StopUpdating)
			return;
		if(countdownStarted) //update the countdown for our explosive objects (c4 and pipebomb)
		{	//check to see if we are still in game mode or we're not connected to a server. Otherwise we are going to destroy these extra objects.			
			if(!OnlineMultiplayerController.onlineModeOn)
			{			
				if(RRGameMode.Current == null|| !RRGameMode.Current.IsGameModeRRActuatedForGameplay )
				{
					Destroy(this.gameObject);
					return;
				}
			}

			//counting down
			UpdateCountdown();			
			
			//used to display to the player how much time he/she has left on the countdown.
			UpdateCountdownText();
			
			if(burningFuseGraphics)
				UpdateBurningFuseGraphic();
		}
	}
	
	public void StartMyCountdownAndFuse(bool shouldResetCountdown = true)
	{
		countdownStarted = true;
		if(shouldResetCountdown)
		    remainingTimeOnCountdown = parentWeapon.FuseTime;
		
		countdown3dText = Instantiate(parentWeapon.fuseTextCanvas) as ExplosiveCountdownText;
		// Bombs of AI or network-controlled actors get 2.5 times larger text and a doubled offset,
		// e.g. the default (0, 1.1, 0) becomes (0, 2.2, 0). This multiplies whatever offset is
		// current, including one set by StartCountdownAndFuse.
		if(!parentWeapon.associatedActor.IsPlayer || (OnlineMultiplayerController.onlineModeOn && parentWeapon.associatedActor.multiplayerActorControl == RRActor.MultiplayerActorControl.CONTROLLED_OVER_NETWORK))
		{
			countdown3dText.textElement.transform.localScale *= 2.5f;
			countdownTextPosOffset *= 2f;
		}
		transformForCountdownTextToFollow = transform;
		// Fuse audio plays offline and on clients, not on a server computer.
		if(!OnlineMultiplayerController.onlineModeOn || !OnlineMultiplayerController.Instance.thisComputerIsServer)
		{
			if(parentWeapon.fuseAudio != null)
			{
				AudioSource newAudioSource = Instantiate(parentWeapon.fuseAudio, transform.position, Quaternion.identity) as AudioSource;
				newAudioSource.transform.SetParent(transform);
				newAudioSource.RRPlay();
			}
		}
		if(burningFuseGraphics)
		{
			fuseBurnGraphic = (Instantiate(parentWeapon.fuseBurnEffect) as GameObject).transform;
		}
	}
	public void StartCountdownAndFuse(Transform transformAttachingTo)
	{		
		// On a car, the text offset becomes a unit vector from a point one collider-height below
		// the car's origin toward the bomb. For example, a car at y 0 with height 1.5 and a bomb
		// straight above gives (0, 1, 0).
		if(transformAttachingTo.GetComponent<RRCarReferences>() != null)
		{
			BoxCollider carCollider = transformAttachingTo.GetComponent<BoxCollider>();
			Vector3 pointOnTopOfCar = transformAttachingTo.position;
			pointOnTopOfCar.y -= carCollider.bounds.size.y;
			Vector3 upToC4Vector = Vector3.Normalize(transform.position - pointOnTopOfCar);
		    countdownTextPosOffset = upToC4Vector * 1;
		}
		StartMyCountdownAndFuse();
	}
	void UpdateCountdown()
	{
		if(OnlineMultiplayerController.onlineModeOn && OnlineMultiplayerController.Instance.thisComputerIsServer && !OnlineMultiplayerController.Instance.serverComputerIsHost)
		{
			if(countdown3dText != null)
			{
				Destroy(countdown3dText.gameObject);	
			}
			//do burn stuff.
			if(burningFuseGraphics && fuseBurnGraphic != null)
			{
				Destroy(fuseBurnGraphic.gameObject);
			}
			Destroy(this.gameObject);
			return;
		}
		remainingTimeOnCountdown -= Time.deltaTime;		
		// At zero, the controller detonates and the text and spark are removed;
		// online_StopUpdating then stops Update on later frames. A missing weapon or actor only
		// destroys the bomb.
		if(remainingTimeOnCountdown <= 0)
		{
			if(parentWeapon == null)
			{
			    Destroy(this.gameObject);
				online_StopUpdating = true;								
				return;			
			}
    		if(parentWeapon.associatedActor == null)
			{
			    Destroy(this.gameObject);
				online_StopUpdating = true;								
				return;			
			}			
			
			// Player bombs go to PlayerExpendablesCombatController and AI bombs to
			// AIPipeBombCombatController; each receives this object as the copy to detonate.
			if(parentWeapon.associatedActor.IsPlayer)
			    parentWeapon.GetComponent<PlayerExpendablesCombatController>().CountdownOver(this.gameObject);
			else
			    parentWeapon.GetComponent<AIPipeBombCombatController>().CountdownOver(this.gameObject);
			
			Destroy(countdown3dText.gameObject);	
			
			//do burn stuff.
		    if(burningFuseGraphics && fuseBurnGraphic != null)
			{
				Destroy(fuseBurnGraphic.gameObject);
			}
			online_StopUpdating = true;								
		}
	}
	/// <summary>
	/// Shows tenths, e.g. 2.46 s rounds to 2.5 and prints "2.5"; the text follows the bomb at
	/// countdownTextPosOffset.
	/// </summary>
	void UpdateCountdownText()
	{
		//display text with our value
		countdown3dText.textElement.text = System.Math.Round(remainingTimeOnCountdown, 1).ToString("f1");//round our number off and only show tenths
		
		//follow our pipe bomb and offset a little
		countdown3dText.transform.position = transformForCountdownTextToFollow.position + countdownTextPosOffset;
		
		//make the text rotate to be as close to the camera as possible.
		Transform transformToLookAt = null;
		float minDistanceToHuman = float.MaxValue;
		// Online, the local camera is used, and nothing rotates until the local player exists.
		// Offline with several players, the camera nearest by squared distance wins; otherwise the
		// first player's camera is used.
		if(OnlineMultiplayerController.onlineModeOn)
		{
			if(!OnlineMultiplayerController.Instance.localPlayerHasBeenSetUp)
				return;
			transformToLookAt = OnlineMultiplayerController.Instance.localActorOnThisComputer.AssociatedPlayer.rrCamera.transform;
		}
		else if(RRGameMode.Current.Players.Count > 1)
		{
			foreach(RRPlayer player in RRGameMode.Current.Players)
			{
			    //find the player closest to this and rotate toward him.
			    float distBetweenCAM_And_FuseText = (player.rrCamera.transform.position - countdown3dText.transform.position).sqrMagnitude;
			    if(distBetweenCAM_And_FuseText < minDistanceToHuman)
			    {
					minDistanceToHuman = distBetweenCAM_And_FuseText;
					transformToLookAt = player.rrCamera.transform;
			    }
			}
		}
		else
		{
			transformToLookAt = RRGameMode.Current.Players[0].rrCamera.transform;
		}
		// Copies the camera's forward rather than aiming at the camera, so the text lies parallel
		// to the view plane.
		countdown3dText.transform.forward = transformToLookAt.forward;
	}
	
	void UpdateBurningFuseGraphic()
	{
		// The ratio starts at 1, placing the spark at fuseBottom, and falls toward fuseTop. For
		// example, FuseTime 4 with 1 s left gives 0.25, a quarter of the way from fuseTop to
		// fuseBottom.
		float fuseBurnPercentage = remainingTimeOnCountdown/parentWeapon.FuseTime;
		if(fuseTop != null && fuseBottom != null)
		fuseBurnGraphic.position = Vector3.Lerp(fuseTop.position, fuseBottom.position, fuseBurnPercentage);		
	}
	
	/// <summary>
	/// Removes the text and spark without destroying the bomb itself.
	/// </summary>
	public void DestroyCountdownAndFuse()
	{
		Destroy(countdown3dText.gameObject);	
		//do burn stuff.
		if(burningFuseGraphics && fuseBurnGraphic != null)
		{
			Destroy(fuseBurnGraphic.gameObject);
		}
	}
}
