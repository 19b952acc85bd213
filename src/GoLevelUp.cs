/*
 * Level-cleared panel. Awake swaps in the ad image under the same condition as the other result
 * panels, and SetValue shows the bonus quantity won with the icon for its type.
 */
using UnityEngine;
using Love.Pop;

public class GoLevelUp : GoBase
{
    public UILabel bonus;

    public UISprite diamond;

    public UISprite magic;

    public UISprite refresh;

    public UITexture texture_Bg;

    public UITexture texture_Ad;

    protected override void Awake()
    {
        base.Awake();

        if (MgtAd.Instance.Ad != null && MgtAd.Instance.Texture != null)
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

    /// <summary>
    /// With hasBonus false, the text is cleared and all icons are hidden whatever dBonusItem holds.
    /// With hasBonus true, Type Diamond and Qty 3, the label ends in "x3" and only the diamond icon
    /// shows; Type None gives an empty label and no icon.
    /// </summary>
    public void SetValue(DBonusItem dBonusItem,bool hasBonus)
    {
        if (hasBonus)
        {
            bonus.text = dBonusItem.Type == DBonusType.None ? string.Empty : string.Format("奖励：    x{0}", dBonusItem.Qty);
            GSCore.SetActive(diamond, dBonusItem.Type == DBonusType.Diamond);
            GSCore.SetActive(magic, dBonusItem.Type == DBonusType.Magic);
            GSCore.SetActive(refresh, dBonusItem.Type == DBonusType.Refresh);
        }
        else
        {
            bonus.text = string.Empty;
            GSCore.SetActive(diamond, false);
            GSCore.SetActive(magic, false);
            GSCore.SetActive(refresh, false);
        }
    }
}
