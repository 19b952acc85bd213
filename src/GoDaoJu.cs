/*
 * Item bar for three consumables: diamond, magic and refresh. Start creates a GoNumber counter
 * under each container, SetValue writes the counts into them, and SetAction wires each item
 * button's callback.
 */
using UnityEngine;

public class GoDaoJu : GoBase
{

    public GoButton diamond;

    public GoButton magic;

    public GoButton refresh;

    private GoNumber diamond_num;

    private GoNumber magic_num;

    private GoNumber refresh_num;

    public GameObject goNumberPrefab;

    public GameObject goNumberContain_Diamond;

    public GameObject goNumberContain_Magic;

    public GameObject goNumberContain_Refresh;

    protected override void Start()
    {
        base.Start();

        // The shared prefab is instantiated under each container. The counter fields are assigned
        // only here, so SetValue must not run before this Start.
        GameObject go1 = NGUITools.AddChild(goNumberContain_Diamond, goNumberPrefab);
        diamond_num = go1.GetComponent<GoNumber>();
        GameObject go2 = NGUITools.AddChild(goNumberContain_Magic, goNumberPrefab);
        magic_num = go2.GetComponent<GoNumber>();
        GameObject go3 = NGUITools.AddChild(goNumberContain_Refresh, goNumberPrefab);
        refresh_num = go3.GetComponent<GoNumber>();
    }

    public void SetValue(int pDiamond,int pMagic,int pRefresh)
    {
        diamond_num.Number = pDiamond;
        magic_num.Number = pMagic;
        refresh_num.Number = pRefresh;
    }

    public void SetAction(System.Action<GameObject> pDiamond, System.Action<GameObject> pMagic, System.Action<GameObject> pRefresh)
    {
        diamond.ClickAction = pDiamond;
        magic.ClickAction = pMagic;
        refresh.ClickAction = pRefresh;
    }
}
