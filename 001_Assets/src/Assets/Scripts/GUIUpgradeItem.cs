/*
 * Drives one upgrade button in a skill tree. It works out a display state from the linked skill
 * and the player's XP, styles the button for that state, and on click spends XP to raise the
 * skill's rank. InitializeItem must run first: it stores the player, the purchase callback and the
 * tooltip, and it wires up the select and click handlers. After a purchase, the callback lets the
 * owning menu re-run CheckForStateChange on every item. That method picks the state and then
 * updates the rank fill, the cost text and the progress lines.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUIUpgradeItem : GUIInteractable 
{
	[SerializeField]
	private GUIAnimator selectionAnimator;
	[SerializeField]
	private SkillTreeBase upgradeItem;
	[SerializeField]
	private AudioClip purchasedSound;
	[SerializeField]
	private AudioClip cantAffordSound;
	[SerializeField]
	private Color cantAffordCostColor = Color.red;
	[SerializeField]
	private Color maxedOutColor = Color.gray;
	[SerializeField]
	private Color normalColor = Color.white;
	[SerializeField]
	private LocalizedString maxedOutText;
	[SerializeField]
	private UIButton nguiButton;
	[SerializeField]
	private UIButtonScale buttonScale;
	[SerializeField]
	private UISprite itemSprite;
	[SerializeField]
	private UILabel costLabel;
	[SerializeField]
	private UISprite rankIndicatorSprite;
	[SerializeField]
	private LocalizedString xpAmountFormatText;
	[SerializeField]
	private SpriteReference disabledSprite;
	[SerializeField]
	private AnimatorStateReference cantAffordAnimation;
	[SerializeField]
	private AnimatorStateReference maxedOutAnimation;
	[SerializeField]
	private AnimatorStateReference purchasedAnimation;
	[SerializeField]
	private GameObject progressLines;

	private RRPlayer player;
	private System.Action<int> onItemPurchased;
	private GUITooltip tooltip;

	/// <summary>
	/// Last state applied by GoToState. OnClick reads this rather than checking the skill again, so
	/// it is only as current as the last CheckForStateChange call.
	/// </summary>
	private State currentState;
	private enum State
	{
		None,
		Locked,
		CantAfford,
		Available,
		Maxed,
		Disabled
	}

	/// <summary>
	/// Leaves the old state first, then applies the new state's interactivity and colours. Leaving
	/// Disabled is the only exit that undoes anything, by reactivating the cost label's object, and
	/// a repeat Disabled call returns early. Every state except Disabled stays clickable, so
	/// OnClick can give feedback for locked, unaffordable or maxed items.
	/// </summary>
	private void GoToState(State newState)
	{
		if(currentState == State.Disabled && newState == State.Disabled)
		{
			return;
		}
		switch( currentState )
		{
		case State.None:
		case State.Locked:
				break;
		case State.CantAfford:
				break;
		case State.Available:
				break;
		case State.Maxed:
				break;
		case State.Disabled:
				costLabel.gameObject.SetActive(true);
				break;
		default:
				BradaNo.Tools.Logging.PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				break;
		}

		switch( newState )
		{
		case State.None:
		case State.Locked:
				IsInteractive = true;
				IsPressable = true;
				IsClickable = true;
				buttonScale.enabled = false;
				itemSprite.color = Color.gray;
				costLabel.color = Color.gray;
				break;
		case State.CantAfford:
				IsInteractive = true;
				IsPressable = true;
				IsClickable = true;
				costLabel.color = cantAffordCostColor;
				costLabel.enabled = true;
				buttonScale.enabled = false;
				break;
		case State.Available:
				IsInteractive = true;
				IsPressable = true;
				IsClickable = true;
				costLabel.enabled = true;
				buttonScale.enabled = true;
				costLabel.color = normalColor;
				break;
		case State.Maxed:
				IsInteractive = true;
				IsPressable = true;
				IsClickable = true;
				buttonScale.enabled = false;
				costLabel.color = maxedOutColor;
				break;
		case State.Disabled:
				IsInteractive = false;
				IsPressable = false;
				IsClickable = false;
				costLabel.enabled = false;
				buttonScale.enabled = false;
				rankIndicatorSprite.enabled = false;
				break;
		default:
				BradaNo.Tools.Logging.PDLogger.LogErrorFormat(this, "Unimplemented {0}: {1}", currentState.GetType(), currentState);
				break;
		}

		currentState = newState;
	}

	public SkillTreeBase UpgradeItem
	{
		get
		{
			return upgradeItem;
		}
	}

	public bool CanAfford
	{
		get
		{
			// Having exactly the cost counts as affordable: 100 XP against a cost of 100 returns
			// true.
			return player.stats.currentXP >= UpgradeItem.XPCost;
		}
	}

	public bool IsMaxed
	{
		get
		{
			// Counts as maxed only when the current rank equals the max rank exactly.
			return UpgradeItem.CurrentSkillRank == UpgradeItem.MaxSkillRank;
		}
	}

	public bool IsLocked
	{
		get
		{
			// Locked while any prerequisite is still at rank 0. A skill with no prerequisites is
			// never locked.
			for (int i = 0; i < upgradeItem.PreRequisiteSkills.Count; i++)
			{
				if (upgradeItem.PreRequisiteSkills[i].CurrentSkillRank == 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	public bool IsDisabled
	{
		get
		{
			return UpgradeItem.IsDisabled;
		}
	}

	public void InitializeItem(RRPlayer player, System.Action<int> onItemPurchased, GUITooltip tooltip)
	{
		// Must run before any select or click, because those handlers use the player and tooltip
		// stored here. A disabled skill shows the disabled sprite in place of its own.
		onSelect = OnSelect;
		onClick = OnClick;
			
		itemSprite.Set(upgradeItem.Sprite);
		costLabel.enabled = false;
		this.player = player;
		this.onItemPurchased = onItemPurchased;
		this.tooltip = tooltip;
		if (upgradeItem.IsDisabled == true)
			itemSprite.Set(disabledSprite);
		
		CheckForStateChange();
	}
	
	/// <summary>
	/// The order of the checks sets priority: disabled beats locked, locked beats maxed, and maxed
	/// beats unaffordable. So a locked skill the player also can't afford shows as Locked, and
	/// clicking it plays the can't-afford feedback.
	/// </summary>
	public void CheckForStateChange()
	{
		// @HACK
		if (!Application.isPlaying)
		{
			// The class also runs in the editor, where outside play mode the item previews as
			// Available.
			GoToState(State.Available);
		}
		else if (upgradeItem == null)
		{
			GoToState(State.None);
		}
		else if (upgradeItem.IsDisabled)
		{
			GoToState(State.Disabled);
		}
		else if (IsLocked)
		{
			GoToState(State.Locked);
		}
		else if (IsMaxed)
		{
			GoToState(State.Maxed);
		}
		else if (!CanAfford)
		{
			GoToState(State.CantAfford);
		}
		else
		{
			GoToState(State.Available);
		}

		// Fill is current rank over max rank, so rank 2 of 4 gives 0.5.
		rankIndicatorSprite.fillAmount = (float)upgradeItem.CurrentSkillRank / (float)upgradeItem.MaxSkillRank;
		if (currentState != State.Maxed)
		{
			costLabel.text = string.Format(xpAmountFormatText.Value, upgradeItem.XPCost);
		}
		else
		{
			costLabel.text = maxedOutText.Value;
		}
		
		// Progress lines are optional and are shown once the skill has at least one rank.
		if (progressLines)
		{
			if (upgradeItem.CurrentSkillRank > 0)
			{
				progressLines.SetActive(true);
			}
			else
			{
				progressLines.SetActive(false);
			}
		}
	}

	void OnSelect(bool isSelected, int playerIndex)
	{
		if (isSelected)
		{
			tooltip.Show(selectionCollider, upgradeItem.Description, GUITooltip.Side.Bottom);
		}
		else
		{
			tooltip.Hide(true);
		}
	}
	
	/// <summary>
	/// Follows first prerequisites down the tree until it reaches an enabled skill. If a disabled
	/// skill's prerequisite list is null it returns null. If that list is empty it returns the
	/// disabled skill itself.
	/// </summary>
	SkillTreeBase GetFirstAbledSkill(SkillTreeBase skill)
	{
		while (skill.IsDisabled)
		{
			if (skill.PreRequisiteSkills == null)
			{
				return null;
			}
			
			if (skill.PreRequisiteSkills.Count > 0) 
			{
				skill = skill.PreRequisiteSkills[0];
			}
			else
			{
				return skill;
			}
		}
		return skill;
	}

	void OnClick(int playerIndex)
	{
		// Purchase order is: spend XP, raise the rank, then add and apply the skill. This way the
		// refresh triggered by the callback sees the new rank and the remaining XP.
		if (currentState == State.Available)
		{
			player.stats.currentXP -= upgradeItem.XPCost;
			upgradeItem.CurrentSkillRank++;
			upgradeItem.AddSkillToPlayer(player);
			upgradeItem.ApplySkillToPlayer();

			// Jump to end
			if (upgradeItem.GetComponent<SkipLevelsSkillTree>() != null)
			{
				RRGameMode.Current.ForceReturnToMainMenu = true;
			}
			
			if (onItemPurchased != null) onItemPurchased(playerIndex);
			
			GUIManager.PlayGUISound(purchasedSound, 1f, 1f);
		}
		else if (currentState == State.CantAfford || currentState == State.Locked)
		{
			selectionAnimator.PlayAnimation(cantAffordAnimation);
			GUIManager.PlayGUISound(cantAffordSound, 1f, 1f);
		}
		else if (currentState == State.Maxed)
		{
			selectionAnimator.PlayAnimation(maxedOutAnimation);
			GUIManager.PlayGUISound(cantAffordSound, 1f, 1f);
		}		
	}
}
