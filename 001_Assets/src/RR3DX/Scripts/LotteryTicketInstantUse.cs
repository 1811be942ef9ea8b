/*
 * Instant-use item that picks one outcome with Rul.RandElement and gives cash, more max health,
 * more nitro or nothing.
 */
using UnityEngine;
using RUL;

public class LotteryTicketInstantUse : InstantUseBase
{
    protected override void ApplyInstantUseToPlayer(RRPlayer player)
    {
        // Outcomes 1 and 2 both award a weighted random cash amount, 3 adds 10 max health, 4
        // raises max and current nitro by 10, and 5 gives nothing.
        int thingThatHappens = Rul.RandElement<int>(new[] { 1, 2, 3, 4, 5 }, new[] { 0.25f, 0.25f, 0.05f, 0.05f });
        
        switch (thingThatHappens)
        {
            case 1:
                int amountOfMoney = Rul.RandElement<int>(new[] { 1000, 100, 50, 25, 10 }, new[] { 0.04f, 0.1f, 0.15f, 0.3f });
                player.stats.AddToCash(amountOfMoney, true);
                break;

            case 2:
                int amountOfMoney2 = Rul.RandElement<int>(new[] { 1000, 100, 50, 25, 10 }, new[] { 0.04f, 0.1f, 0.15f, 0.3f });
                player.stats.AddToCash(amountOfMoney2, true);
                break;

            case 3:
                player.stats.currentMaxHealth += 10;
                break;

            case 4:
                player.stats.actualMaxNitro += 10;
                player.stats.CurrentNitro += 10;
                break;

            case 5:
                break;
        }
    }
}
