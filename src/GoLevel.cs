/*
 * Level intro panel. It writes the level number, required score and bonus chance, shows the bonus
 * line only when the level has a bonus type, and shows only the icon for that type.
 */
using UnityEngine;
using Love.Pop;

public class GoLevel : GoBase
{
    public UILabel level;

    public UILabel bonus;

    public UILabel target;

    public UISprite diamond;

    public UISprite magic;

    public UISprite refresh;

    public void SetValue(int pLevel, int pTarget, DBonusItem dBonusItem)
    {
        level.text = string.Format("关卡 {0}", pLevel);
        target.text = string.Format("要求得分：[ff5e79]{0}[-]",pTarget);
        bonus.text = string.Format("过关奖励：{0}%概率得",dBonusItem.Percent);

        
        GSCore.SetActive(bonus, dBonusItem.Type != DBonusType.None);

        // For example, Type Magic leaves only the magic sprite active, while None hides all three
        // icons along with the label.
        GSCore.SetActive(diamond, dBonusItem.Type == DBonusType.Diamond);
        GSCore.SetActive(magic, dBonusItem.Type == DBonusType.Magic);
        GSCore.SetActive(refresh, dBonusItem.Type == DBonusType.Refresh);
    }
}
