/*
 * Selectable tab-style button. The ButtonToggle setter shows the selected or unselected sprite and
 * shows or hides an optional content object to match. It then calls OnButtonSelectedChange so
 * subclasses can react.
 */
using UnityEngine;

public class GoButtonToggle : GoBase
{
    public UISprite uiSprite;

    public GameObject content;

    public UIAtlas selectedAtlas;

    public string selectedSpriteName;

    public UIAtlas unSelectAtlas;

    public string unSelectSpriteName;

    private bool buttonToggle = false;

    public bool ButtonToggle
    {
        set
        {
            buttonToggle = value;

            // The sprite and the content are both optional; a null reference just skips that part.
            if (uiSprite != null)
            {
                if (buttonToggle)
                {
                    uiSprite.atlas = selectedAtlas;
                    uiSprite.spriteName = selectedSpriteName;
                }
                else
                {
                    uiSprite.atlas = unSelectAtlas;
                    uiSprite.spriteName = unSelectSpriteName;
                }
            }
            
            if (content != null)
            {
                content.SetActive(buttonToggle);
            }
            // This runs on every assignment, even when the value did not change, so overrides must
            // tolerate repeated calls.
            OnButtonSelectedChange();
        }
        get
        {
            return buttonToggle;
        }
    }

    protected virtual void OnButtonSelectedChange()
    {

    }
}
