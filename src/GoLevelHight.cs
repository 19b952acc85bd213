/*
 * High-score result panel with a score line and revival and restart buttons. In Awake, if MgtAd
 * holds both an ad record and its texture, the ad image replaces the background. It is sized by
 * MgtAd from the texture and the widget's current size, and opens the ad's NavUri when clicked.
 */
using UnityEngine;

public class GoLevelHight : GoBase
{
    public UILabel score;

    public GoButton button_revival;

    public GoButton button_restart;

    public UITexture texture_Bg;

    public UITexture texture_Ad;

    protected override void Awake()
    {
        base.Awake();

        // This is checked once, at creation. Without an ad or a loaded texture, the default
        // background stays and the ad widget keeps its scene state.
        if (MgtAd.Instance.Ad != null && MgtAd.Instance.Texture!=null)
        {
            MgtAd.AdjustDimensionsByTexture(texture_Ad, MgtAd.Instance.Texture, texture_Ad.width, texture_Ad.height);
            texture_Ad.mainTexture = MgtAd.Instance.Texture;
            texture_Ad.GetComponent<GoButton>().ClickAction = (button) =>
            {
                Application.OpenURL(MgtAd.Instance.Ad.NavUri);
            };

            GSCore.SetActive(texture_Bg, false);
            GSCore.SetActive(texture_Ad, true);
        }
    }

    public void SetAction(System.Action<GameObject> pRevival, System.Action<GameObject> pRestart)
    {
        button_revival.ClickAction = pRevival;
        button_restart.ClickAction = pRestart;
    }

    public void SetValue(int pScore)
    {
        score.text = string.Format("本局得分：{0}", pScore);
    }
}
