/*
 * A shop entry that shows its price as "<n> Gold". Its buy button either shows the
 * not-enough-money notice or takes the gold and spawns objPrice at the player's position.
 */
using UnityEngine;

public class ItemsPriceShop : MonoBehaviourSample {
    #region[Properties]
    [SerializeField]
    private GameObject objPrice;
    [SerializeField]
    private int numberCoin = 0;
    [Space]
    [SerializeField]
    private UnityEngine.UI.Text textCoint;
    #endregion

    protected override void Start() {
        base.Start();

        UpdateItems();
    }

    private void UpdateItems () {
        textCoint.text = numberCoin.ToString() + " Gold";
    }

    public void EventButtonBuyItems() {
        // Equal gold is enough: with 50 gold and a price of 50, the purchase goes through.
        if (GameManager.instance.GetGold() < numberCoin) {
            DisplayGameLevelManager.instance.displayShop.ShowDisplayNotEnoughMoney(numberCoin);
        } else {
            GameLevelManager.instance.LossCoin(numberCoin);

            // The reward spawns with no rotation at the player's current position, unparented.
            Instantiate(objPrice, PlayerManager.instance.tfPlayer.position, Quaternion.identity);
        }
    }
}
