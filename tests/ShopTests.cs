/*
 * Exercises the start screen's shop and sale panel. It covers exchanging diamonds for lipstick and
 * kiss, the path when diamonds run short, and buying diamonds or the gift pack through the billing
 * bridge. There an empty PayData acts as a cancelled payment and "paid" as a completed one.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void ShopExchangesDiamondsAndWithoutEnoughShowsTheSale()
    {
        MgtCore.Diamond = 20;
        Start();
        Run("click button_shop");
        string screen = Show();
        // Tab 0 (diamonds) is open first, and the other tabs' prefabs aren't built yet.
        Assert.Contains("goShopContain/button_toggles0: on", screen);
        Assert.Contains("goShopDiamondPrefab(Clone)/left: 5个钻石", screen);
        Assert.DoesNotContain("goShopMagicPrefab", screen);
        Assert.DoesNotContain("goShopRefreshPrefab", screen);

        Run("click goShopContain/button_toggles1", "click goShopMagicPrefab(Clone)/button_change");
        // One lipstick costs 3 diamonds, so 20 goes to 17, and magic goes from the default 3 to 4.
        Assert.Equal(17, MgtCore.Diamond);
        Assert.Equal(4, MgtCore.Magic);
        screen = Show();
        Assert.Contains("GoMsg/text: 成功兑换口红1个", screen);
        Assert.Contains("goShopContain/diamond: 17", screen);
        // Switching tabs removes the diamond prefabs.
        Assert.DoesNotContain("goShopDiamondPrefab", screen);

        Run("wait 0.5", "click goShopContain/button_toggles2", "click goShopRefreshPrefab(Clone)/button_change 2");
        // This exchange costs 8 diamonds for 5 kisses, so 17 goes to 9 and refresh goes from 3 to
        // 8.
        Assert.Equal(9, MgtCore.Diamond);
        Assert.Equal(8, MgtCore.Refresh);
        screen = Show();
        Assert.Contains("goShopContain/button_toggles1: off", screen);
        Assert.Contains("goShopContain/button_toggles2: on", screen);
        Assert.Contains("GoMsg/text: 成功兑换香吻5个", screen);

        // With 1 diamond the exchange fails and nothing changes. The sale panel opens, and the
        // shop is back on tab 0.
        MgtCore.Diamond = 1;
        Run("wait 0.5", "click goShopRefreshPrefab(Clone)/button_change");
        Assert.Equal(1, MgtCore.Diamond);
        Assert.Equal(8, MgtCore.Refresh);
        screen = Show();
        Assert.Contains("GoMsg/text: 钻石不足", screen);
        Assert.True(Shown(Find<StartView>().goSaleContain));
        Assert.Contains("goShopContain/button_toggles0: on", screen);

        // The message is gone after about two seconds.
        Run("wait 2.1");
        Assert.DoesNotContain("GoMsg/text", Show());
    }

    [Fact]
    public void BuyingDiamondsAddsThemOnlyWhenPaid()
    {
        Start();
        // PayData is empty, so the purchase is cancelled and diamonds stay at 10.
        Run("click button_shop", "click goShopDiamondContain/goShopDiamondPrefab(Clone)/button_buy", "wait 0.1");
        Assert.Contains("GoMsg/text: 购买取消，未扣款", Show());
        Assert.Equal(10, MgtCore.Diamond);

        AndroidJavaObject.PayData = "paid";
        Run("wait 0.5", "click goShopDiamondContain/goShopDiamondPrefab(Clone)/button_buy", "wait 0.1");
        // Once paid, 10 + 5 = 15.
        Assert.Equal(15, MgtCore.Diamond);
        Assert.Contains("GoMsg/text: 成功购买钻石5个", Show());
    }

    [Fact]
    public void GiftPackFromTheSalePanelAndTheShopAddsOnlyWhenPaid()
    {
        Start();
        Run("click button_sale", "click goSaleContain/button_ok", "wait 0.1");
        // The sale panel stays open after a cancelled purchase.
        Assert.True(Shown(Find<StartView>().goSaleContain));
        Assert.Contains("GoMsg/text: 购买取消，未扣款", Show());
        Assert.Equal(10, MgtCore.Diamond);

        AndroidJavaObject.PayData = "paid";
        Run("wait 0.5", "click goSaleContain/button_ok", "wait 0.1");
        // The pack adds 50 diamonds and 8 of each item, so 10 becomes 60 and 3 becomes 11.
        Assert.Equal(60, MgtCore.Diamond);
        Assert.Equal(11, MgtCore.Magic);
        Assert.Equal(11, MgtCore.Refresh);
        Assert.Contains("GoMsg/text: 成功购买优惠大礼包", Show());

        Run("click goSaleContain/button_close", "click button_shop", "click goShopContain/button_sale", "wait 0.1");
        // PayData is still "paid", so the shop's sale button buys the same pack again and 60
        // becomes 110.
        Assert.Equal(110, MgtCore.Diamond);
        Assert.Contains("goShopContain/diamond: 110", Show());
    }
}
