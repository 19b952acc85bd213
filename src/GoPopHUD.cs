/*
 * Floating text. LabelText writes to the label, Update keeps the text upright by resetting its
 * local rotation every frame, and CompleteMove destroys the object.
 */
using UnityEngine;

public class GoPopHUD : GoBase
{
    public UILabel text;

    private string labelText;
    public string LabelText
    {
        set
        {
            labelText = value;
            text.text = labelText;
        }
        get
        {
            return labelText;
        }
    }

    /// <summary>
    /// Nothing in this class calls this; it is reached by name.
    /// </summary>
    void CompleteMove()
    {
        Destroy(gameObject);
    }

    protected override void Update()
    {
        base.Update();

        transform.localRotation = Quaternion.identity;
    }
}
