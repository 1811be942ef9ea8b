/*
 * Shows one player's number, money and XP from RRGameMode.Current on each refresh, and hides its
 * content when the mode has no player at that index.
 */
using UnityEngine;

public class PlayerCurrencyDisplay : MonoBehaviour
{
    [SerializeField]
    UILabel playerLabel;

    [SerializeField]
    UILabel moneyLabel;

    [SerializeField]
    UILabel xpLabel;

    [SerializeField]
    GameObject contentParent;

    [SerializeField]
    LocalizedString playerNumberFormat;

    /// <summary>
    /// Cached amounts let RefreshDisplay skip rewriting a label whose value has not changed;
    /// Initialize resets them to -1, so non-negative amounts are written on the next refresh.
    /// </summary>
    int playerIndex = -1;
    int lastMoneyAmount = -1;
    int lastXpAmount = -1;

    public UILabel MoneyLabel
    {
        get
        {
            return moneyLabel;
        }
    }

    public void Initialize(int playerIndex)
    {
        this.playerIndex = playerIndex;

        // The player index is 0-based, so index 0 is shown as player 1.
        playerLabel.text = string.Format(playerNumberFormat.Value, playerIndex + 1);

        lastMoneyAmount = -1;
        lastXpAmount = -1;
    }

    public void RefreshDisplay()
    {
        if (playerIndex < RRGameMode.Current.Players.Count)
        {
            RRPlayer player = RRGameMode.Current.Players[playerIndex];

            int amount = player.stats.currentMoney;
            if (amount != lastMoneyAmount)
            {
                lastMoneyAmount = amount;
                moneyLabel.text = amount.ToString();
            }

            int xpAmount = player.stats.currentXP;
            if (xpAmount != lastXpAmount)
            {
                lastXpAmount = xpAmount;
                xpLabel.text = xpAmount.ToString();
            }

            contentParent.SetActive(true);
        }
        else
        {
            contentParent.SetActive(false);
        }
    }
}
