/*
 * One row of the help bonus table. It writes the level, target score, bonus name and rate; for
 * example, a rate of 30 is shown as "30%".
 */
using UnityEngine;

public class GoHelpBonusItem : GoBase
{
    public UILabel level;

    public UILabel target;

    public UILabel bonus;

    public UILabel rate;

    public void SetValue(int pLevel,int pTarget,string pBonus,int pRate)
    {
        level.text = pLevel.ToString();
        target.text = pTarget.ToString();
        bonus.text = pBonus;
        rate.text = string.Format("{0}%",pRate);

    }
}
