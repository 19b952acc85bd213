/*
 * Sets the text of a tip label.
 */
using UnityEngine;

public class GoTip : GoBase {
    public UILabel tip;

    public void SetValue(string pTip)
    {
        tip.text = pTip;
    }
}
