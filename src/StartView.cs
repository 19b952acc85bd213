/*
 * Runs the title scene. It creates the music, sound, Android SDK and ad managers when none exist,
 * then wires up the buttons. Start and Resume slide their button off screen and load "Main" when
 * that tween finishes. The shop, help and sale panels open when moved to goShowPos, and
 * Close_Click moves them back to goHidePos. Close_Click records in hasClosed whether it closed
 * anything, and Update uses that flag to decide whether Escape closes a panel or quits.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Umeng;

[AddComponentMenu("11_Core/StartView")]
public class StartView : GoBase 
{
    #region Attribute
    public GoButton button_start;
    public GoButton button_resume;
    public GoButton button_sound;
    public GoButton button_shop;
    public GoButton button_help;
    public GoButton button_sale;
    public GoNumber number_hight_score;
    public UILabel resume_score;

    public Vector3 goHidePos;
    public Vector3 goShowPos;

    public GoHelp goHelpContain;
    public GoShop goShopContain;
    public GoSale goSaleContain;


    public GameObject MgtMusicPrefab;
    public GameObject MgtSoundPrefab;
    public GameObject MgtAndroidSDKPrefab;
    public GameObject MgtAdPrefab;
    #endregion

    /// <summary>
    /// Reset and set by each Close_Click call, then read right after it in Update.
    /// </summary>
    private bool hasClosed = false;

    #region Unity
    protected override void Awake()
    {
        base.Awake();
        LeanTween.init(500);
        #region InstantiateSingleton
        // Each manager is instantiated from its prefab only when its Instance is still null, so an
        // existing one is not duplicated.
        if (MgtMusic.Instance == null)
        {
            Instantiate(MgtMusicPrefab);
        }
        if (MgtSound.Instance == null)
        {
            Instantiate(MgtSoundPrefab);
        }
        if (MgtAndroidSDK.Instance == null)
        {
            Instantiate(MgtAndroidSDKPrefab);
        }
        if (MgtAd.Instance == null)
        {
            Instantiate(MgtAdPrefab);
        }
        #endregion
    }

    protected override void Start()
    {
        base.Start();
        MgtAd.Instance.Init();

        Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "MM");
        number_hight_score.Number = MgtCore.BestScore;

        #region StartStyle
        //Start按钮点击事件
        button_start.ClickAction = delegate(GameObject go)
        {
            // Clearing the saved progress before loading Main starts a new game; the Resume
            // handler instead reloads it through MgtCore.ReloadPref.
            MgtCore.Pref = null;
            // Slides the button to local x 500 over half a second, then calls GoToView on this
            // GameObject.
            LeanTween.moveLocalX(button_start.gameObject, 500, 0.5f,
                new object[] { "ease", LeanTweenType.easeInBack, "onComplete", "GoToView", "onCompleteTarget", gameObject });
        };

        //Resume
        button_resume.ClickAction = delegate(GameObject go)
        {
            // Ignores clicks while the button is disabled, as it is set below when there is no
            // saved progress.
            if (!go.GetComponent<GoButtonEnable>().ButtonEnabled)
            {
                return;
            }
            MgtCore.ReloadPref();
            LeanTween.moveLocalX(button_resume.gameObject, 500, 0.5f,
                new object[] { "ease", LeanTweenType.easeInBack, "onComplete", "GoToView", "onCompleteTarget", gameObject });
        };
        button_resume.GetComponent<GoButtonEnable>().ButtonEnabled = MgtCore.Pref != null;

        //商店点击事件
        button_shop.ClickAction = delegate(GameObject go)
        {
            goShopContain.transform.localPosition = goShowPos;
        };

        //帮助点击事件
        button_help.ClickAction = delegate(GameObject go)
        {
            goHelpContain.transform.localPosition = goShowPos;
        };

        // Both sound effects and music follow the single Setting.Sound flag, and the sound button
        // flips the two together.
        MgtSound.Instance.Sound = MgtCore.Setting.Sound;
        MgtMusic.Instance.Music = MgtCore.Setting.Sound;
        //背景音乐
        if (MgtMusic.Instance.Music)
        {
            MgtMusic.Play(0, 0.5f);
        }
        else
        {
            MgtMusic.Stop();
        }
        //音乐点击事件
        button_sound.ClickAction = delegate(GameObject go)
        {            
            //声音开关
            MgtSound.Instance.Sound = !MgtSound.Instance.Sound;
            //音乐开关
            MgtMusic.Instance.Music = !MgtMusic.Instance.Music;
            if (MgtMusic.Instance.Music)
            {
                MgtMusic.Play(0, 0.5f);
            }
            else
            {
                MgtMusic.Stop();
            }
            MgtCore.Setting.Sound = MgtSound.Instance.Sound;
            // Assigns Setting back to itself after the change; if Setting is a property, this runs
            // its setter with the updated value.
            MgtCore.Setting = MgtCore.Setting;
            //声音按钮状态切换
            button_sound.GetComponent<GoButtonToggle>().ButtonToggle = MgtSound.Instance.Sound;
        };
        button_sound.GetComponent<GoButtonToggle>().ButtonToggle = MgtSound.Instance.Sound;

        //优惠窗口点击事件
        goShopContain.ShowSaleAction = button_sale.ClickAction = delegate(GameObject go)
        {
            goSaleContain.transform.localPosition = goShowPos;
        };

        // Ping-pongs a value between 1 and 0 every second and applies it as the alpha of both sale
        // backgrounds, so the button keeps fading out and back in.
        LeanTween.value(button_sale.gameObject, delegate(float value)
        {
            GoButtonSale goButtonSale = button_sale.GetComponent<GoButtonSale>();
            goButtonSale.background1.alpha = value;          
            goButtonSale.background2.alpha = value;  
        }, 1, 0, 1).setLoopPingPong();


        #endregion

        Invoke("ShowButtonStartAndResume", 0.25f);

        //contain初始化
        goHelpContain.SetAction(Close_Click);
        // The second callback refreshes the shop's counts from MgtCore; the sale panel uses the
        // same callback, so purchases made there also show in the shop.
        goShopContain.SetAction(Close_Click, delegate
        {
            goShopContain.SetValue(MgtCore.Diamond, MgtCore.Magic, MgtCore.Refresh);
        });
        goShopContain.SetValue(MgtCore.Diamond, MgtCore.Magic, MgtCore.Refresh);
        goSaleContain.SetAction(Close_Click, delegate
        {
            goShopContain.SetValue(MgtCore.Diamond, MgtCore.Magic, MgtCore.Refresh);
        });
    }

    /// <summary>
    /// Closes one layer per call. An open sale panel is closed alone and the method returns;
    /// otherwise help and shop are both closed if shown. A panel counts as open only when it sits
    /// exactly at goShowPos, and the GameObject argument is unused.
    /// </summary>
    void Close_Click(GameObject go)
    {
        //优惠消失
        hasClosed = false;
        if (goSaleContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goSaleContain.transform.localPosition = goHidePos;
            return;
        }

        //帮助消失
        if (goHelpContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goHelpContain.transform.localPosition = goHidePos;
        }

        //商店背景消失
        if (goShopContain.transform.localPosition == goShowPos)
        {
            hasClosed = true;
            goShopContain.transform.localPosition = goHidePos;
        }
    }

    void ShowButtonStartAndResume()
    {
        LeanTween.moveLocalX(button_start.gameObject, 0, 0.5f,
                new object[] { "ease", LeanTweenType.easeOutBack });
        LeanTween.moveLocalX(button_resume.gameObject, 0, 0.5f,
                new object[] { "ease", LeanTweenType.easeOutBack, "delay", 0.25f });
        // Shows the saved score beside Resume, or clears the label when there is no saved
        // progress.
        if (MgtCore.Pref != null)
        {
            resume_score.text = string.Format("( {0}分 )", MgtCore.Pref.Score);
        }
        else
        {
            resume_score.text = string.Empty;
        }
    }

    void GoToView()
    {
        Application.LoadLevelAsync("Main");
    }

    protected override void Update()
    {
        base.Update();
        // Escape plays a click if it closed a panel, and quits only when none was open.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Close_Click(null);
            if (hasClosed)
            {
                MgtSound.Play(DSoundType.Click);
                return;
            }
            Application.Quit();
        }
    }
    #endregion
}
