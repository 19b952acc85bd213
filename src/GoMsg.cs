/*
 * Single on-screen message. Awake stores the instance, and the static SetValue shows the text at
 * ShowPos at full alpha. After 1.5 s, Hide fades it out over 0.5 s and HideComplete moves it to
 * HidePos.
 */
using UnityEngine;

public class GoMsg : GoBase
{

    public static GoMsg Instance
    {
        private set;
        get;
    }

    public Vector3 ShowPos
    {
        set;
        get;
    }

    public Vector3 HidePos
    {
        set;
        get;
    }

    public UILabel text;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    /// <summary>
    /// Needs an instance that has already run Awake. Cancelling the pending Hide and any running
    /// tweens first lets a new message restart the full 1.5 s display instead of fading part-way.
    /// </summary>
    public static void SetValue(string pText)
    {
        Instance.text.text = pText;
        Instance.CancelInvoke("Hide");
        LeanTween.cancel(Instance.gameObject);
        Instance.transform.localPosition = Instance.ShowPos;
        Instance.GetComponent<UIPanel>().alpha = 1f;
        Instance.Invoke("Hide", 1.5f);
    }

    private void Hide()
    {
        LeanTween.value(gameObject, "HideUpdate", 1f, 0f, 0.5f, new object[]{"onComplete", "HideComplete"});
    }

    private void HideUpdate(float value)
    {
        GetComponent<UIPanel>().alpha = value;
    }

    private void HideComplete()
    {
        transform.localPosition = HidePos;
    }
}
