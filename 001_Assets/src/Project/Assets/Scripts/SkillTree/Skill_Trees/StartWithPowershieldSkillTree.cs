/*
 * A skill tree node that adds no members to SkillTreeBase.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithPowershieldSkillTree : SkillTreeBase
{
}
