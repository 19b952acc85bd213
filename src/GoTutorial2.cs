/*
 * Runs the Magic tutorial step. SetAction binds the Magic button at once; after 1.5 seconds the
 * button appears with a count badge, then the finger and text appear.
 */
using UnityEngine;
using System.Collections;

public class GoTutorial2 : GoBase {
    public UITexture finger;

    public UITexture text;

    public GoButton magic;

    private GoNumber magic_num;

    public GameObject goNumberPrefab;
    public GameObject goNumberContain_Magic;
    
    private System.Action<GameObject> clickAction;

    public void SetAction(System.Action<GameObject> click)
    {
        clickAction = click;

        StartCoroutine("ShowContent");
    }

    private int magicNumber;

    /// <summary>
    /// magicNumber is read only after the 1.5-second wait, so calling this shortly after SetAction
    /// still takes effect.
    /// </summary>
    public void SetValue(int pMagic)
    {
        magicNumber = pMagic;
    }

    private IEnumerator ShowContent()
    {
        magic.ClickAction = clickAction;

        yield return new WaitForSeconds(1.5f);

        GSCore.SetActive(magic, true);

        // Spawns a new count badge each time ShowContent runs.
        GameObject go = NGUITools.AddChild(goNumberContain_Magic, goNumberPrefab);
        magic_num = go.GetComponent<GoNumber>();
        magic_num.Number = magicNumber;

        GSCore.SetActive(finger, true);
        GSCore.SetActive(text, true);
    }
}
