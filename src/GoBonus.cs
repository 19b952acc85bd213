/*
 * Shows the count of hearts left at once, and counts the bonus label up from 0 to pBonus over one
 * second.
 */
using UnityEngine;

public class GoBonus : GoBase
{
    public UILabel bonus;

    public UILabel remain;

    public void SetValue(int pBonus, int pRemain)
    {
        remain.text = string.Format("剩余{0}个心心未消除", pRemain);
        // LeanTween calls UpdateBonus by name with each interpolated value.
        LeanTween.value(gameObject, "UpdateBonus", 0f, pBonus, 1f);
    }

    private void UpdateBonus(int value)
    {
        bonus.text = string.Format("奖励 [ff5e79]{0}[-] 分", value);
    }
}
