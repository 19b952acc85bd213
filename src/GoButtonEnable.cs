/*
 * Switches a button between its enabled and disabled looks. The setter swaps the atlas and sprite
 * name and turns the collider on or off, so a disabled button receives no clicks.
 */
using UnityEngine;

public class GoButtonEnable : GoBase
{
    public UISprite uiSprite;

    public UIAtlas enableAtlas;

    public string enableSpriteName;

    public UIAtlas disableAtlas;

    public string disableSpriteName;

    /// <summary>
    /// Only the stored flag starts false; the sprite and collider keep their scene state until
    /// ButtonEnabled is first assigned.
    /// </summary>
    private bool buttonEnabled = false;

    public bool ButtonEnabled
    {
        set
        {
            buttonEnabled = value;

            if (buttonEnabled)
            {
                uiSprite.atlas = enableAtlas;
                uiSprite.spriteName = enableSpriteName;
                collider.enabled = true;
            }
            else
            {
                uiSprite.atlas = disableAtlas;
                uiSprite.spriteName = disableSpriteName;
                collider.enabled = false;
            }
        }
        get
        {
            return buttonEnabled;
        }
    }
}
