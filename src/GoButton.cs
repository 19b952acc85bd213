/*
 * Generic button. NGUI's OnClick runs the assigned ClickAction, plays the click sound unless
 * PlaySound is off, and then blocks further clicks for half a second.
 */
using UnityEngine;

public class GoButton : GoBase
{
    //播放声音开关
    public bool PlaySound = true;

    public System.Action<GameObject>ClickAction
    {
        set;
        get;
    }

    void OnClick()
    {
        if (ClickAction != null)
        {
            ClickAction(gameObject);
        }

        if (PlaySound)
        {
            MgtSound.Play(DSoundType.Click);
        }

        // With the collider off, NGUI delivers no clicks until ResetBoxCollider turns it back on
        // 0.5 s later.
        collider.enabled = false;
        Invoke("ResetBoxCollider", 0.5f);
    }

    private void ResetBoxCollider()
    {
        collider.enabled = true;
    }

    public void Click()
    {
        // SendMessage reaches OnClick on every component of this object, so a code-driven click
        // gets the same sound and lockout.
        SendMessage("OnClick");
    }
}
