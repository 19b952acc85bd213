/*
 * Help panel with tabs and a bonus table. Start turns on the first tab, routes every tab's
 * GoButton click to ButtonToggle_Click, and fills the table with a header row plus one row per
 * level built from DPopManager data. ButtonToggle_Click leaves only the clicked tab selected.
 */
using Love.Pop;
using UnityEngine;

public class GoHelp : GoBase
{
    public GoButton button_close;

    public GoButtonToggle[] button_toggles;

    public GameObject goHelpBonusHeaderPrefab;

    public GameObject goHelpBonusItemPrefab;

    public GameObject goHelpBonusContain;

    protected override void Start()
    {
        base.Start();

        // Only the first tab is set here; the other tabs keep their scene state until a click
        // resets them.
        button_toggles[0].ButtonToggle = true;

        foreach (GoButtonToggle item in button_toggles)
        {
            item.GetComponent<GoButton>().ClickAction = ButtonToggle_Click;
        }

        // i = 0 builds the header row and i = 1 to 48 each build one level row, giving 49 rows in
        // all.
        for (int i = 0; i < 49; i++)
        {
            GameObject goHelpBonusSource = i == 0 ? goHelpBonusHeaderPrefab : goHelpBonusItemPrefab;
            GameObject goHelpBonus = NGUITools.AddChild(goHelpBonusContain, goHelpBonusSource);

            if (i > 0)
            {
                int level = i;
                DBonusItem dBonusItem = DPopManager.GetBonusItem(level);
                // Bonus types other than the three cases below keep the placeholder "-".
                string name = "-";
                switch (dBonusItem.Type)
                {
                    case DBonusType.Diamond:
                        name = "钻石";
                        break;
                    case DBonusType.Magic:
                        name = "口红";
                        break;
                    case DBonusType.Refresh:
                        name = "香吻"; 
                        break;
                }
                goHelpBonus.GetComponent<GoHelpBonusItem>().SetValue(level, DPopManager.GetTargetScore(level), name, dBonusItem.Percent);
            }
        }

        // Asks the UIGrid to lay out the newly added rows on its next update.
        goHelpBonusContain.GetComponent<UIGrid>().repositionNow = true;
    }

    void ButtonToggle_Click(GameObject go)
    {
        foreach (GoButtonToggle item in button_toggles)
        {
            item.ButtonToggle = false;
        }

        go.GetComponent<GoButtonToggle>().ButtonToggle = true;
    }

    public void SetAction(System.Action<GameObject> pClose)
    {
        button_close.ClickAction = pClose;
    }
}
