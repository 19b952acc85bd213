/*
 * Runs the Refresh tutorial step, in the same sequence as the Magic one: bind the button, wait 1.5
 * seconds, show the button with a count badge, then show the finger and text.
 */
using UnityEngine;
using System.Collections;

public class GoTutorial3 : GoBase {
    public UITexture finger;

    public UITexture text;

    public GoButton refresh;

    private GoNumber refresh_num;

    public GameObject goNumberPrefab;
    public GameObject goNumberContain_Refresh;

    private System.Action<GameObject> clickAction;

    public void SetAction(System.Action<GameObject> click)
    {
        clickAction = click;

        StartCoroutine("ShowContent");
    }

    private int refreshNumber;

    /// <summary>
    /// refreshNumber is read after the wait, so this can follow SetAction within 1.5 seconds.
    /// </summary>
    public void SetValue(int pRefresh)
    {
        refreshNumber = pRefresh;
    }

    private IEnumerator ShowContent()
    {
        refresh.ClickAction = clickAction;

        yield return new WaitForSeconds(1.5f);

        GSCore.SetActive(refresh, true);

        // Creates a new badge under the Refresh container on every run.
        GameObject go = NGUITools.AddChild(goNumberContain_Refresh, goNumberPrefab);
        refresh_num = go.GetComponent<GoNumber>();
        refresh_num.Number = refreshNumber;

        GSCore.SetActive(finger, true);
        GSCore.SetActive(text, true);
    }
}
