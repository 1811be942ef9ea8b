/*
 * A skill tree node that maps its rank to the profile's startWithGun flag: any value above 0 is
 * stored as true and read back as 1.
 */
using BradaNo.Tools;
using UnityEngine;

public class StartWithGunSkillTree : SkillTreeBase
{
    public override int CurrentSkillRank
    {
        get
        {
            return (SavedDataManager.CurrentProfileSave.startWithGun) ? 1 : 0;
        }
        set
        {
            SavedDataManager.CurrentProfileSave.startWithGun = (value > 0);
        }
    }
}
