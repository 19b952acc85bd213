/*
 * Waits two seconds after Start, then loads the scene named "Start" asynchronously.
 */
using UnityEngine;
using System.Xml.Serialization;
[AddComponentMenu("11_Core/SplashView")]
public class SplashView : GoBase {

    protected override void Start ()
    {
        base.Start();
        Invoke("GoToView", 2);
    }

    void GoToView() 
    {
        Application.LoadLevelAsync("Start");
    }
}
