/*
 * Sale pack offer. Start binds the OK button to Buy_Sale, and SetAction supplies the close
 * callback and a refresh callback. Buy_Sale records a Umeng analytics event, starts an Android SDK
 * payment, and handles the result in a callback.
 */
using UnityEngine;

public class GoSale : GoBase
{
    public GoButton button_close;

    public GoButton button_ok;

    System.Action updateAction;

    protected override void Start()
    {
        base.Start();

        button_ok.ClickAction = Buy_Sale;
    }

    public void SetAction(System.Action<GameObject> pClose,System.Action pUpdate)
    {
        button_close.ClickAction = pClose;
        updateAction = pUpdate;
    }

    void Buy_Sale(GameObject go)
    {
        Umeng.Analytics.Event("buy_sale_click");
        
        MgtAndroidSDK.Instance.CallAndroidSdk(() =>
        {
            string data = MgtAndroidSDK.Instance.CallAndroidSdk<string>(MgtAndroidSDK.CALL_PAY_DATA);
            // Empty pay data counts as a cancelled purchase. Any other value grants 50 diamonds, 8
            // magic and 8 refresh, then calls updateAction, which SetAction must already have set.
            if (string.IsNullOrEmpty(data))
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
        }, MgtAndroidSDK.CALL_SDK, MgtAndroidSDK.CALL_SDK_PAY, "8");
    }

}
