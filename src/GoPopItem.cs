/*
 * Board tile view for a DPopItem. Start pops the tile in by scaling from zero and fading in after
 * a 0.25 s delay. The Item setter places or moves the tile to its cell and picks the sprite for
 * its colour. SetSpecial plays a skill effect before applying a new item, and clicks are forwarded
 * to ClickAction.
 */
using UnityEngine;
using System.Collections;
using Love.Pop;

public class GoPopItem : GoBase
{

    public UISprite sprite;

    public string color1SpriteName;

    public string color2SpriteName;

    public string color3SpriteName;

    public string color4SpriteName;

    public string color5SpriteName;

    public GameObject goPopSkillPrefab;

    private DPopItem item;

    protected override void Start()
    {
        base.Start();

        GSCore.SetActive(sprite, true);
        sprite.alpha = 0f;
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.5f, new object[]{"delay", 0.25f, "ease", LeanTweenType.easeOutBack});
        LeanTween.value(gameObject, "UpdateAlpha", 0f, 1f, 0.5f, new object[] { "delay", 0.25f});
    }

    public DPopItem Item
    {
        set
        {
            // The first assignment snaps the tile to its cell; later assignments tween it there
            // over 0.25 s with a back ease.
            if(item == null)
            {
                //刚初始化
                transform.localPosition = new Vector3(GetX(value.X), GetY(value.Y));
            }
            else if(item != null)
            {
                //移动
                LeanTween.moveLocal(gameObject, new Vector3(GetX(value.X), GetY(value.Y)), 0.25f, new object[] {"ease" , LeanTweenType.easeInOutBack});
            }

            item = value;

            OnItemChange();
        }
        get
        {
            return item;
        }
    }

    private void OnItemChange()
    {
        // Colours 0 to 4 map to the five sprite names; any other value leaves the current sprite
        // unchanged.
        switch (Item.Color)
        {
            case 0:
                sprite.spriteName = color1SpriteName;
                break;
            case 1:
                sprite.spriteName = color2SpriteName;
                break;
            case 2:
                sprite.spriteName = color3SpriteName;
                break;
            case 3:
                sprite.spriteName = color4SpriteName;
                break;
            case 4:
                sprite.spriteName = color5SpriteName;
                break;
            default:
                break;
        }
    }

    public void SetSpecial(DPopItem dPopItem)
    {
        StartCoroutine(SetSpecialCoroutine(dPopItem));
    }

    private IEnumerator SetSpecialCoroutine(DPopItem dPopItem)
    {
        NGUITools.AddChild(gameObject, goPopSkillPrefab);

        // The new item is applied only after half a second, while the skill effect child plays.
        yield return new WaitForSeconds(0.5f);

        Item = dPopItem;
    }

    private void UpdateAlpha(float value)
    {
        sprite.alpha = value;
    }

    private void CompleteScale()
    {
        // Reassigning the same item reruns the move tween to its own cell and refreshes the
        // sprite, then the tile scales back to full size.
        Item = Item;
        LeanTween.scale(gameObject, Vector3.one, 0.3f,new object[]{"ease", LeanTweenType.easeOutBack});
    }

    private float GetX(int x)
    {
        // Cells are 53 units wide: column 0 is at -212, column 4 at 0 and column 8 at 212.
        return x * 53 - 212f;
    }

    private float GetY(int y)
    {
        // Row 0 sits at 117 (27 + 90), and each row up adds 53.
        return y * 53 + 27f + 90;
    }

    public System.Action<GameObject> ClickAction
    {
        set;
        get;
    }

    void OnClick()
    {
        ClickAction(gameObject);
    }

}
