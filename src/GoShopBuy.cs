/*
 * Holds one priced diamond row: its labels, its buy button and the Qty and Money values that the
 * shop reads back on click.
 */
using UnityEngine;

public class GoShopBuy : GoBase
{
    public int Money { get; set; }

    public int Qty { get; set; }

    public UILabel left;

    public UILabel middle;

    public GoButton button_buy;

    public UILabel button_text;

    public void SetValue(string pLeft, string pMiddle, string pRight)
    {
        left.text = pLeft;
        middle.text = pMiddle;
        button_text.text = pRight;
    }

    public void SetAction(System.Action<GameObject> pBuy)
    {
        // Passes this row's GameObject, not the button's, so the handler can
        // GetComponent<GoShopBuy>.
        button_buy.ClickAction = (go) => { pBuy(gameObject); };
    }
}
