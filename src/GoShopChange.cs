/*
 * Holds one diamond-priced exchange row with a single text label and a button, and carries the Qty
 * and Money values for the shop's handlers.
 */
using UnityEngine;

public class GoShopChange : GoBase
{
    public int Money { get; set; }

    public int Qty { get; set; }

    public UILabel left;

    public GoButton button_change;

    public UILabel button_text;

    public void SetValue(string pLeft, string pRight)
    {
        left.text = pLeft;
        button_text.text = pRight;
    }

    public void SetAction(System.Action<GameObject> pChange)
    {
        // Passes the row's GameObject so the handler can read Qty and Money from it.
        button_change.ClickAction = (go) => { pChange(gameObject); };
    }
}
