/*
 * Dialog with a close button and a confirm button, both bound by the caller.
 */
using UnityEngine;

public class GoUseRefresh : GoBase {
    public GoButton button_close;

    public GoButton button_confirm;

    public void SetAction(System.Action<GameObject> pClose, System.Action<GameObject> pConfirm)
    {
        button_close.ClickAction = pClose;
        button_confirm.ClickAction = pConfirm;
    }
}
