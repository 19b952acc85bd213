/*
 * In-game header showing level, target and score. The score label counts from the last score shown
 * to the new one over one second.
 */
using UnityEngine;

public class GoInfo : GoBase
{

    public UILabel score;

    public UILabel level;

    public UILabel target;

    public void SetValue(int pLevel,int pTarget,int pScore)
    {
        level.text = string.Format("关卡：{0}", pLevel);
        target.text = string.Format("目标：{0}", pTarget);
        LeanTween.value(gameObject, "UpdateScore", oScore, pScore, 1f);
        oScore = pScore;
    }

    /// <summary>
    /// Holds the last score passed to SetValue and is used as the next tween's start value; it is 0
    /// before the first call.
    /// </summary>
    private int oScore;
    private void UpdateScore(int value)
    {
        score.text = string.Format("分数：{0}", value);
    }
}
