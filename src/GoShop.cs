/*
 * Builds a three-tab shop and applies purchases to the player's counters in MgtCore. Start fills
 * the diamond, Magic and Refresh grids from fixed price rows, and each row's button routes back to
 * one Buy_ handler. Diamond and sale-pack buys go through the Android pay call, and their results
 * arrive later in a queued callback. Magic and Refresh exchanges spend diamonds at once. Every
 * successful purchase then calls the update callback that the host passed to SetAction.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GoShop : GoBase
{
    public GoButton button_close;

    public GoButton button_sale;

    /// <summary>
    /// Tab buttons; index 0 is the diamond tab, which Init(0) selects when diamonds run short.
    /// </summary>
    public GoButtonToggle[] button_toggles;

    public GameObject goShopDiamondPrefab;
    public GameObject goShopDiamondContain;


    public GameObject goShopMagicPrefab;
    public GameObject goShopMagicContain;

    public GameObject goShopRefreshPrefab;
    public GameObject goShopRefreshContain;

    /// <summary>
    /// Balance labels; they are written only by SetValue, never by the Buy_ handlers, so the host
    /// must refresh them from updateAction.
    /// </summary>
    public UILabel diamond;

    public UILabel magic;

    public UILabel refresh;

    /// <summary>
    /// 显示优惠活动窗
    /// </summary>
    public System.Action<GameObject> ShowSaleAction { get; set; }
    /// <summary>
    /// 更新
    /// </summary>
    private System.Action updateAction;

    /// <summary>
    /// Marks the first tab as selected before any click and wires every tab to ButtonToggle_Click.
    /// It then creates every shop row and finally binds the sale button.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // 切换按钮

        button_toggles[0].ButtonToggle = true;

        foreach (GoButtonToggle button_toggle in button_toggles)
        {
            button_toggle.GetComponent<GoButton>().ClickAction = ButtonToggle_Click;
        }
        #region 钻石道具

        /*
         * 5 -> 5
         * 10 -> 5
         * 24 -> 6
         * 36 -> 6
         * 65 -> 6.5
         * 150 -> 7.5
         * 255 -> 8.5
         */

        CreateDiamondItem(5, 5, 1);
        // The middle argument is passed in, not computed, and in every row it equals qty divided
        // by money. For example, 150 / 20 = 7.5 and 255 / 30 = 8.5. Changing a price therefore
        // needs a matching middle value.
        CreateDiamondItem(10, 5, 2);
        CreateDiamondItem(24, 6, 4);
        CreateDiamondItem(36, 6, 6);
        CreateDiamondItem(65, 6.5, 10);
        CreateDiamondItem(150, 7.5, 20);
        CreateDiamondItem(255, 8.5, 30);
        // Set after all rows are added so the grid lays out the full set in one pass.
        goShopDiamondContain.GetComponent<UIGrid>().repositionNow = true;
        #endregion

        #region 口红兑换
        /*
         * 1 -> 3
         * 5 -> 15
         * 10 -> 29
         * 15 -> 43
         * 30 -> 85
         * 60 -> 168
         * 90 -> 250
         */

        CreateMagicItem(1, 3);
        // Rows are qty then diamond cost. The cost per unit falls from 3 at qty 1 to about 2.78 at
        // qty 90 (250 / 90).
        CreateMagicItem(5, 15);
        CreateMagicItem(10, 29);
        CreateMagicItem(15, 43);
        CreateMagicItem(30, 85);
        CreateMagicItem(60, 168);
        CreateMagicItem(90, 250);
        goShopMagicContain.GetComponent<UIGrid>().repositionNow = true;
        #endregion

        #region 刷新兑换
        /*
         * 1 -> 2
         * 5 -> 8
         * 10 -> 15
         * 15 -> 22
         * 30 -> 43
         * 60 -> 84
         * 90 -> 125
         */

        CreateRefreshItem(1, 2);
        CreateRefreshItem(5, 8);
        CreateRefreshItem(10, 15);
        CreateRefreshItem(15, 22);
        CreateRefreshItem(30, 43);
        CreateRefreshItem(60, 84);
        CreateRefreshItem(90, 125);
        goShopRefreshContain.GetComponent<UIGrid>().repositionNow = true;
        #endregion

        button_sale.ClickAction = Buy_Sale;
    }

    /// <summary>
    /// Selects a tab by calling Click on that toggle's button, whose ClickAction Start set to
    /// ButtonToggle_Click. The index must be within button_toggles.
    /// </summary>
    public void Init(int index)
    {
        button_toggles[index].GetComponent<GoButton>().Click();
    }

    #region 钻石道具
    /// <summary>
    /// Spawns one diamond row under the diamond grid and stores qty and money on it for
    /// Buy_Diamond. With (65, 6.5, 10), the row shows 65 diamonds, a rate of 6.5 per yuan and a
    /// price of 10.
    /// </summary>
    private void CreateDiamondItem(int qty, double each, int money)
    {
        GameObject go = NGUITools.AddChild(goShopDiamondContain, goShopDiamondPrefab);
        GoShopBuy goShopBuy = go.GetComponent<GoShopBuy>();

        goShopBuy.Money = money;
        goShopBuy.Qty = qty;

        goShopBuy.SetValue(
            string.Format("{0}个钻石", qty),
            string.Format("￥1={0}个", each),
            string.Format("￥{0}", money));

        // The handler receives the row's own GameObject, so it can read Qty and Money back from
        // the row.
        goShopBuy.SetAction(Buy_Diamond);
    }
    #endregion

    #region 道具兑换
    /// <summary>
    /// Same pattern as CreateDiamondItem, but the price is in diamonds and there is no rate label.
    /// Buy_Magic handles the row.
    /// </summary>
    private void CreateMagicItem(int qty, int money)
    {
        GameObject go = NGUITools.AddChild(goShopMagicContain, goShopMagicPrefab);
        GoShopChange goShopChange = go.GetComponent<GoShopChange>();

        goShopChange.Money = money;
        goShopChange.Qty = qty;

        goShopChange.SetValue(
            string.Format("{0}个口红", qty),
            string.Format("{0}个钻石兑换", money));

        goShopChange.SetAction(Buy_Magic);
    }

    private void CreateRefreshItem(int qty, int money)
    {
        GameObject go = NGUITools.AddChild(goShopRefreshContain, goShopRefreshPrefab);
        GoShopChange goShopChange = go.GetComponent<GoShopChange>();

        goShopChange.Money = money;
        goShopChange.Qty = qty;

        goShopChange.SetValue(
            string.Format("{0}个香吻", qty),
            string.Format("{0}个钻石兑换", money));

        goShopChange.SetAction(Buy_Refresh);
    }
    #endregion

    /// <summary>
    /// Clears every toggle, then sets the one that was clicked, so exactly one tab ends selected.
    /// </summary>
    private void ButtonToggle_Click(GameObject go)
    {
        foreach (GoButtonToggle button_toggle in button_toggles)
        {
            button_toggle.ButtonToggle = false;
        }

        go.GetComponent<GoButtonToggle>().ButtonToggle = true;
    }

    public void SetValue(int pDiamond, int pMagic, int pRefresh)
    {
        diamond.text = pDiamond.ToString();
        magic.text = pMagic.ToString();
        refresh.text = pRefresh.ToString();
    }

    /// <summary>
    /// Must be called before any purchase succeeds, because updateAction is invoked without a null
    /// check.
    /// </summary>
    public void SetAction(System.Action<GameObject> pClose, System.Action pUpdate)
    {
        button_close.ClickAction = pClose;
        updateAction = pUpdate;
    }

    /// <summary>
    /// The sale pack passes the fixed price argument "8" and grants 50 diamonds, 8 Magic and 8
    /// Refresh.
    /// </summary>
    private void Buy_Sale(GameObject go)
    {
        Umeng.Analytics.Event("buy_sale_click");
        // The lambda is queued, and MgtAndroidSDK runs it only when its callback fires after the
        // pay call.
        MgtAndroidSDK.Instance.CallAndroidSdk(
            () =>
            {
                string result = MgtAndroidSDK.Instance.CallAndroidSdk<string>(MgtAndroidSDK.CALL_PAY_DATA);
                // An empty pay result counts as a cancelled purchase, and nothing is granted.
                if (string.IsNullOrEmpty(result))
                {
                    GoMsg.SetValue("购买取消，未扣款");
                }
                else
                {
                    Umeng.Analytics.Event("buy_sale_success");
                    MgtCore.Diamond += 50;
                    MgtCore.Magic += 8;
                    MgtCore.Refresh += 8;
                    updateAction();
                    GoMsg.SetValue("成功购买优惠大礼包");
                }
            },
            MgtAndroidSDK.CALL_SDK,
            MgtAndroidSDK.CALL_SDK_PAY,
            "8");
    }

    /// <summary>
    /// The price sent to the pay call is the row's Money as a string.
    /// </summary>
    private void Buy_Diamond(GameObject go)
    {
        GoShopBuy goShopBuy = go.GetComponent<GoShopBuy>();

        Umeng.Analytics.Event("buy_diamond_click", goShopBuy.Qty.ToString());
        // goShopBuy is captured, so the callback credits the row's Qty even though the callback
        // arrives later.
        MgtAndroidSDK.Instance.CallAndroidSdk(
            () =>
            {
                string result = MgtAndroidSDK.Instance.CallAndroidSdk<string>(MgtAndroidSDK.CALL_PAY_DATA);
                if (string.IsNullOrEmpty(result))
                {
                    GoMsg.SetValue("购买取消，未扣款");
                }
                else
                {
                    Umeng.Analytics.Event("buy_diamond_success", goShopBuy.Qty.ToString());
                    MgtCore.Diamond += goShopBuy.Qty;
                    updateAction();
                    GoMsg.SetValue(string.Format("成功购买钻石{0}个", goShopBuy.Qty));
                }
            },
            MgtAndroidSDK.CALL_SDK,
            MgtAndroidSDK.CALL_SDK_PAY,
            goShopBuy.Money.ToString());
    }

    /// <summary>
    /// Spends diamonds locally with no pay call.
    /// </summary>
    private void Buy_Magic(GameObject go)
    {
        GoShopChange goShopChange = go.GetComponent<GoShopChange>();

        Umeng.Analytics.Event("buy_magic_click", goShopChange.Qty.ToString());
        // With 20 diamonds, buying 10 (cost 29) fails here, but buying 5 (cost 15) succeeds and
        // leaves 5.
        if (MgtCore.Diamond < goShopChange.Money)
        {
            // When diamonds run short, the handler jumps to the diamond tab, opens the sale popup
            // if one is hooked up, and then shows the message.
            Init(0);
            if (ShowSaleAction != null)
            {
                ShowSaleAction(null);
            }
            GoMsg.SetValue("钻石不足");
            return;
        }

        Umeng.Analytics.Event("buy_magic_success", goShopChange.Qty.ToString());
        MgtCore.Diamond -= goShopChange.Money;
        MgtCore.Magic += goShopChange.Qty;
        updateAction();
        GoMsg.SetValue(string.Format("成功兑换口红{0}个", goShopChange.Qty));
    }

    /// <summary>
    /// Mirrors Buy_Magic but credits MgtCore.Refresh.
    /// </summary>
    private void Buy_Refresh(GameObject go)
    {
        GoShopChange goShopChange = go.GetComponent<GoShopChange>();

        Umeng.Analytics.Event("buy_refresh_click", goShopChange.Qty.ToString());
        if (MgtCore.Diamond < goShopChange.Money)
        {
            Init(0);
            if (ShowSaleAction != null)
            {
                ShowSaleAction(null);
            }
            GoMsg.SetValue("钻石不足");
            return;
        }

        Umeng.Analytics.Event("buy_refresh_success", goShopChange.Qty.ToString());
        MgtCore.Diamond -= goShopChange.Money;
        MgtCore.Refresh += goShopChange.Qty;
        updateAction();
        GoMsg.SetValue(string.Format("成功兑换香吻{0}个", goShopChange.Qty));
    }
}
