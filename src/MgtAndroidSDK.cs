/*
 * Persistent singleton that calls methods on the current Android activity through the Java bridge.
 * Calls that pass a callback add it to a static FIFO queue. Each call to CallBackAndroidSdk runs
 * the oldest queued callback, so replies must arrive in request order. The generic overload
 * returns a value straight from the call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MgtAndroidSDK : GoBase
{
    public const string CALL_SDK = "CallSdk";
    public const int CALL_SDK_PAY = 3;

    public const string CALL_PAY_DATA = "GetPayData";

    public static MgtAndroidSDK Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        this.name = Instance.GetType().Name;
        DontDestroyOnLoad(this.gameObject);
    }

    private class GameAndroidSdkItem
    {
        public System.Action CallBack { get; set; }
    }

    /// <summary>
    /// Static, so the queue is shared across instances and survives scene loads.
    /// </summary>
    private static Queue<GameAndroidSdkItem> androidSdkItemList = new Queue<GameAndroidSdkItem>();

    /// <summary>
    /// The string argument is ignored. Each call removes and runs at most one callback, and a call
    /// with an empty queue does nothing.
    /// </summary>
    private void CallBackAndroidSdk(string temp)
    {
        if (androidSdkItemList.Count > 0)
        {
            GameAndroidSdkItem item = androidSdkItemList.Dequeue();
            if (item.CallBack != null)
            {
                item.CallBack();
            }
        }
    }

    public void CallAndroidSdk(string methodName, params object[] args)
    {
        CallAndroidSdk(null, methodName, args);
    }

    public void CallAndroidSdk(System.Action callBackAction, string methodName, params object[] args)
    {
        // A null callback is not queued, so it takes no place in the reply order.
        if (callBackAction != null)
        {
            androidSdkItemList.Enqueue(new GameAndroidSdkItem()
            {
                CallBack = callBackAction,
            });
        }

        using (AndroidJavaObject _javaObj = getJavaObject())
        {
            _javaObj.Call(methodName, args);
        }
    }

    public T CallAndroidSdk<T>(string methodName, params object[] args)
    {
        using (AndroidJavaObject _javaObj = getJavaObject())
        {
            return _javaObj.Call<T>(methodName, args);
        }
    }

    /// <summary>
    /// The UnityPlayer class wrapper is disposed here, while the returned activity object is
    /// disposed by the caller's using block.
    /// </summary>
    private AndroidJavaObject getJavaObject()
    {
        using (AndroidJavaClass _player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            return _player.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
