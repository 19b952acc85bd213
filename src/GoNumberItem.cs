/*
 * One digit sprite. Setting Number stores the string and uses it directly as the sprite name. The
 * sprite is fetched in Awake, so Number must be set after Awake.
 */
using UnityEngine;

public class GoNumberItem : GoBase
{
    private UISprite sprite;

    private string number;

    protected override void Awake()
    {
        base.Awake();

        sprite = GetComponent<UISprite>();
    }

    public string Number
    {
        set
        {
            number = value;
            sprite.spriteName = number;
        }
        get
        {
            return number;
        }
    }
}
