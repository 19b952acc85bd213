/*
 * Lets the player pick one option from a set of toggles. The trigger object is shown while nothing
 * is picked and hidden once a pick is made. Init resets to no selection, and Selected reports the
 * pick as a zero-based number.
 */
using UnityEngine;

public class GoUseMagic : GoBase
{
    public GoButton button_close;

    public GoButtonToggle[] button_toggles;

    public GameObject trigger;

    protected override void Start()
    {
        base.Start();
        // 切换按钮
        foreach (GoButtonToggle button_toggle in button_toggles)
        {
            button_toggle.GetComponent<GoButton>().ClickAction = ButtonToggle_Click;
        }
    }

    /// <summary>
    /// Shows the trigger and clears every toggle, so Selected returns -1 until the next click.
    /// </summary>
    public void Init()
    {
        trigger.SetActive(true);
        foreach (GoButtonToggle button_toggle in button_toggles)
        {
            button_toggle.ButtonToggle = false;
        }
    }

    private void ButtonToggle_Click(GameObject go)
    {
        foreach (GoButtonToggle button_toggle in button_toggles)
        {
            button_toggle.ButtonToggle = false;
        }

        go.GetComponent<GoButtonToggle>().ButtonToggle = true;
        trigger.SetActive(false);
    }


    /// <summary>
    /// Parses the first selected toggle's selectedSpriteName as an integer and subtracts one; a
    /// name of "3" gives 2. It returns -1 when no toggle is set.
    /// </summary>
    public int Selected
    {
        get
        {
            foreach (GoButtonToggle button_toggle in button_toggles)
            {
                if (button_toggle.ButtonToggle)
                {
                    return System.Convert.ToInt32(button_toggle.selectedSpriteName) - 1;
                }
            }
            return -1;
        }
    }

    public void SetAction(System.Action<GameObject> pClose)
    {
        button_close.ClickAction = pClose;
    }
}
