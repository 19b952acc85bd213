/*
 * Locks the screen to portrait and keeps the NGUI UIRoot's manual height matched to the screen
 * shape. Start and every FixedUpdate call RealTimeAdjust, which does nothing unless the screen
 * size has changed.
 */
using UnityEngine;
using System;

public class GoRoot : GoBase
{
    private UIRoot uiRoot;

    private int screenWidth;

    private int screenHeight;

    public int ManualWidth = 480;
    public int ManualHeight = 800;

    protected override void Awake()
    {
        base.Awake();

        Screen.orientation = ScreenOrientation.Portrait;

        uiRoot = GetComponent<UIRoot>();
    }

    protected override void Start()
    {
        base.Start();

        RealTimeAdjust(); //时时自动适配屏幕
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        RealTimeAdjust(); //时时自动适配屏幕
    }

    private void RealTimeAdjust()
    {
        // screenWidth and screenHeight start at 0, so the first call computes the height.
        if (screenWidth == Screen.width && screenHeight == Screen.height)
        {
            return;
        }

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // A screen taller than the 800/480 ratio gets a height that keeps the width at 480. For
        // example, 1080x2340 gives round(480 / 1080 * 2340) = 1040; otherwise the height stays at
        // 800.
        if (Convert.ToSingle(screenHeight) / screenWidth > Convert.ToSingle(ManualHeight) / ManualWidth)
        {
            uiRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(ManualWidth) / screenWidth * screenHeight);
        }
        else
        {
            if (uiRoot.manualHeight != ManualHeight)
            {
                uiRoot.manualHeight = ManualHeight;
            }
        }
    }
}
