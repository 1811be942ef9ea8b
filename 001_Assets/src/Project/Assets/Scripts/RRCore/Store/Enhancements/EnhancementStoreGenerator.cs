/*
 * Chooses which enhancement the store offers a player. Initialize must run first, since it fills
 * totalNumberOfEnhancements. GetItemToPutInStore then draws candidates with RRUtility.GetStoreItem
 * and rejects any that were picked in the last eight calls, are ruled out for this level or
 * profile, or are already held at their cap. If the player holds nearly every enhancement, or
 * twenty draws fail, it returns an item from InstantUseStoreGenerator instead.
 */
using BradaNo.Tools;
using BradaNo.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class EnhancementStoreGenerator : MonoBehaviour
{
    [SerializeField]
    private List<StoreItemBase> ListOfAllEnhancements;
    [SerializeField]
    private InstantUseStoreGenerator instantUseGenerator;

    /// <summary>
    /// Sum of MaxAllowedAmountOfEnhancement over every EnhancementBase in ListOfAllEnhancements; it
    /// stays 0 until Initialize runs.
    /// </summary>
    private int totalNumberOfEnhancements;

    private Queue<StoreItemBase> lastEnhancements = new Queue<StoreItemBase>();

    private bool isInitialized;

    public StoreItemBase GetItemToPutInStore(RRPlayer player)
    {
        bool foundAnItem = false;
        // The variable needs a starting value. The cast throws if the list is empty or if its
        // first entry is not an EnhancementBase.
        EnhancementBase itemFound = (EnhancementBase)ListOfAllEnhancements[0];

        // With a total of 30, for example, a player holding 21 or more enhancements gets an
        // instant-use item. Before Initialize the total is 0, so any count passes the 0 > -10
        // test.
        if(player.actor.currentPlayerEnhancementList.Count > (totalNumberOfEnhancements - 10))
        {
            PDLogger.LogWarning(this, "It seems like our player has almost every available enhancement. This shouldn't be possible.");
            PDLogger.LogWarning(this, "This method is probably putting enhancements in the store that we already have.");
            return instantUseGenerator.GetItemToPutInStore(player);
        }
        int counter = 0; //Infinite loop protection
        while (foundAnItem == false)
        {
            counter++;
            if(counter > 20)
            {
                return instantUseGenerator.GetItemToPutInStore(player);
            }

            int countOfTimesPlayerHasEnhancement = 0;
            itemFound = (EnhancementBase)RRUtility.GetStoreItem(ListOfAllEnhancements);


            if (lastEnhancements.Contains(itemFound))
            {
                //Recently offered, so pick again
            }
            else if (itemFound.GetComponent<CashGainUpEnhancement>() && (RRGameMode.Current.CurrentLevelIndex == RRGameMode.Current.NumberOfLevels - 1))
            {
                continue;
            }
            else if (itemFound.GetComponent<WeaponGroupUpEnhancement>() && (Manager<RROverseer>.Instance.GeneralData.WeaponGroupsTwoLevels.Contains(itemFound.GetComponent<WeaponGroupUpEnhancement>().weaponGroupToEnhance)) && (SavedDataManager.CurrentProfileSave.unlockTwoStarGuns))
            {
                continue;
            }
            else
            {

                foreach (EnhancementBase enhancement in player.actor.currentPlayerEnhancementList)
                {
                    
                    if (IsSameEnhancement(enhancement, itemFound))
                    {
                        
                        // Stackable enhancements count every copy the player holds. Single ones
                        // stop at the first match, which leaves the count at 1.
                        if (itemFound.MaxAllowedAmountOfEnhancement > 1) //Enhancements like weapon enhancements that have 3 during the game, I need to denote that
                        {
                            countOfTimesPlayerHasEnhancement++;
                        }
                        else //Enhancements like health increase that show up just once, but can show up indefinitely before purchase, I need to denote that
                        {
                            countOfTimesPlayerHasEnhancement = 1;
                            break;
                        }
                    }
                }


                //If the player doesn't have the enhancement
                //Or if the player does have the enhancement and it's a weapon level enhancement, give them either max or 1 level above what they have.
                if (countOfTimesPlayerHasEnhancement == 0 || countOfTimesPlayerHasEnhancement < itemFound.MaxAllowedAmountOfEnhancement)
                {
                    // The item is accepted when the player holds fewer copies than the cap, such
                    // as 2 of a group capped at 3. A single enhancement that is already held gives
                    // 1 < 1, so it is drawn again.
                    foundAnItem = true;
                }
            }
        }
        lastEnhancements.Enqueue(itemFound);

        if (lastEnhancements.Count > 8)
        {
            lastEnhancements.Dequeue();
        }

        return itemFound;
    }


    /// <summary>
    /// Items match when they share a runtime type and, for weapon group upgrades, also target the
    /// same group. Because the types are equal, w2 is non-null whenever w1 is.
    /// </summary>
    public bool IsSameEnhancement(EnhancementBase item1, EnhancementBase item2)
    {
        if (item1.GetType() == item2.GetType())
        {
            WeaponGroupUpEnhancement w1 = item1 as WeaponGroupUpEnhancement;
            WeaponGroupUpEnhancement w2 = item2 as WeaponGroupUpEnhancement;

            if(w1 != null)
            {
                if(w1.weaponGroupToEnhance == w2.weaponGroupToEnhance)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        return false;
    }


    public void Initialize()
    {
        // This guard stops a second call from adding the caps to the total twice.
        if(isInitialized == false)
        {
            InitializeEnhancements();
            isInitialized = true;
        }
    }
    /// <summary>
    /// Each item's Initialize is called before its cap is read, because WeaponGroupUpEnhancement
    /// sets its cap there from its group size. Entries that are not EnhancementBase are skipped.
    /// </summary>
    private void InitializeEnhancements()
    {
        foreach (StoreItemBase enhancement in ListOfAllEnhancements)
        {
            EnhancementBase e = enhancement as EnhancementBase;
            if(e != null)
            {
                e.Initialize();

                totalNumberOfEnhancements += e.MaxAllowedAmountOfEnhancement;
            }
        }
    }
}
