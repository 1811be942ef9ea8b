/*
 * Base component for a purchasable skill: it holds a localized name and description, an XP price
 * that grows with rank, prerequisites and the stat amount that subclasses apply. Subclasses
 * override CurrentSkillRank to keep the rank in the saved profile. They also override
 * ApplySkillToPlayer to change player stats after calling the base, which marks the skill applied.
 */
using BradaNo.Tools;
using System.Collections.Generic;
using System.Threading;
using System.Globalization;
using UnityEngine;

public class SkillTreeBase : MonoBehaviour
{
    [Tooltip("The name of the skill")]
    [SerializeField]
    private LocalizedString skillName;

    [Tooltip("The description of the skill for the upgrade tree")]
    [SerializeField]
    private LocalizedString description;

    [SerializeField]
    [Tooltip("The format of the description for displaying numerical (or other) values")]
    private DescriptionFormat format;
    /// <summary>
    /// Chooses how Description fills its {0} placeholder.
    /// </summary>
    private enum DescriptionFormat
    {
        None,
        Percentage,
        WholeNumber
    }

    [Tooltip("The amount to alter the stat by, if this applies")]
    public float amountToAlterStatBy;

    [SerializeField]
    private SpriteReference sprite;

    [Tooltip("List of required skills in order to unlock this skill")]
    public List<SkillTreeBase> PreRequisiteSkills;

    [SerializeField]
    private bool disableSkillPurchase;

	/// <summary>
	/// Set by AddSkillToPlayer and read by subclasses when they apply their stat change.
	/// </summary>
	protected RRPlayer player;
    protected bool haveWeAddedThisSkillToAPlayer = false;
	protected bool haveWeAppliedThisSkillToAPlayer = false;

    [SerializeField]
    [Tooltip("The price of this skill in experience for the store, this will be multiplied by a value or modified somehow to account for increased experience from progression")]
    private int basePriceInExperience = 1;

    [Tooltip("We can have more than one level of some skills. This is the max limit of how many of this skill we can have")]
    [SerializeField]
    protected int maxAllowedAmountOfSkill = 1;

    public string Name { get { return skillName.Value; } }

    public SpriteReference Sprite { get { return sprite; } }
    public int MaxSkillRank { get { return maxAllowedAmountOfSkill; } }
    /// <summary>
    /// The price rises by 50 for each rank already owned: a base of 100 at rank 2 costs 200.
    /// </summary>
    public virtual int XPCost { get { return basePriceInExperience + (50 * CurrentSkillRank); } }
    public bool IsDisabled { get { return disableSkillPurchase; } }

    /// <summary>
    /// The base rank always reads 0 and ignores writes, so XPCost here is just the base price.
    /// </summary>
    public virtual int CurrentSkillRank { get { return 0; } set { } }

    /// <summary>
    /// Returns the description for this skill, filled in with amountToAlterStatBy as a percentage or a whole number depending on the format.
    /// </summary>
    public string Description
    {
        get
        {
            // P1 gives a percentage with one decimal, so 0.05 becomes 5.0% under an English
            // culture once Start has removed the space.
            if (format == DescriptionFormat.Percentage)
            {
                return string.Format(description.Value, amountToAlterStatBy.ToString("P1"));
            }
            else if (format == DescriptionFormat.WholeNumber)
            {
                // The plain float text is used, so 10 gives "10" and 2.5 gives "2.5".
                return string.Format(description.Value, amountToAlterStatBy.ToString());
            }
            else
            {
                return description.Value;
            }
        }
    }

    /// <summary>
    /// Records the player on the instance this is called on, then parents a copy of this skill's
    /// object under the player's actor.
    /// </summary>
    public virtual void AddSkillToPlayer(RRPlayer player)
    {
        this.player = player;

        GameObject newSkill = Instantiate(this.gameObject);
        newSkill.transform.parent = player.actor.transform;
    }

    public virtual void ApplySkillToPlayer()
    {
		// Subclasses call this first, so the flag is set before their stat change.
		haveWeAppliedThisSkillToAPlayer = true;
    }

    public void Start()
    {
        // The thread's culture may be read-only, so a clone is changed instead. Pattern 1 writes
        // percentages as n% with no space, and the change holds for all later formatting on this
        // thread.
        CultureInfo customCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
        customCulture.NumberFormat.PercentPositivePattern = 1;
        Thread.CurrentThread.CurrentCulture = customCulture;
    }
}
