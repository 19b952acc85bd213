/*
 * Panel with close, home, exit and restart buttons. SetAction gives each caller-supplied callback
 * to its GoButton, which runs it with the button's GameObject on click.
 */
using UnityEngine;

public class GoBack : MonoBehaviour
{
    public GoButton button_close;

    public GoButton button_home;

    public GoButton button_exit;

    public GoButton button_restart;

    public void SetAction(System.Action<GameObject> pClose, System.Action<GameObject> pHome, System.Action<GameObject> pExit, System.Action<GameObject> pRestart)
    {
        button_close.ClickAction = pClose;
        button_home.ClickAction = pHome;
        button_exit.ClickAction = pExit;
        button_restart.ClickAction = pRestart;
    }
}
