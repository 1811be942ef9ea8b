/*
 * Adds nothing to SkillTreeBase, so its rank always reads zero.
 */
using UnityEngine;

public class FasterCritChanceSkillTree : SkillTreeBase
{

}
