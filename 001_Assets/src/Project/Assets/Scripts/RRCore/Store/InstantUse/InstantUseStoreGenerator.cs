/*
 * Picks an instant-use store item by taking one draw from ListOfAllInstantUseItems through
 * RRUtility.GetStoreItem. The loop accepts the first draw, so it runs only once.
 */
using BradaNo.Tools;
using System.Collections.Generic;
using UnityEngine;


public class InstantUseStoreGenerator : MonoBehaviour
{
    [SerializeField]
    private List<StoreItemBase> ListOfAllInstantUseItems;
    public StoreItemBase LotteryTicket;
    public StoreItemBase SmallHealthItem;
    public StoreItemBase ReviveAllies;

    private Queue<StoreItemBase> LastInstantUseItems = new Queue<StoreItemBase>();

    public StoreItemBase GetItemToPutInStore(RRPlayer player)
    {
        bool foundAnItem = false;
        InstantUseBase itemFound = (InstantUseBase)ListOfAllInstantUseItems[0];
        while(foundAnItem == false)
        {
            itemFound = (InstantUseBase)RRUtility.GetStoreItem(ListOfAllInstantUseItems);

            foundAnItem = true;
        }

        LastInstantUseItems.Enqueue(itemFound);

        // Only the four most recent picks are kept, so a fifth enqueue drops the oldest.
        if(LastInstantUseItems.Count > 4)
        {
            LastInstantUseItems.Dequeue();
        }

        return itemFound;
    }
}
