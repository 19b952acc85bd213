/*
 * Yes/no dialog that passes both button handlers to the caller and exposes a nullable Result. Init
 * clears Result to null, and this class never sets it to true or false.
 */
using UnityEngine;

public class GoUseRevival : GoBase {
    public GoButton button_no;

    public GoButton button_yes;

    public bool? Result { get; set; }

    public void Init()
    {
        Result = null;
    }

    public void SetAction(System.Action<GameObject> pNo, System.Action<GameObject> pYes)
    {
        button_no.ClickAction = pNo;
        button_yes.ClickAction = pYes;
    }
}
