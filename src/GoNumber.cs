/*
 * Draws an integer as a row of digit sprites. The Number setter reuses existing digit objects,
 * destroys extras from the end and creates missing ones from the prefab. It then recentres the row
 * horizontally.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoNumber : GoBase
{
    public GameObject numberItemPrefab;

    public string format;

    public int numberItemWidth;

    public int numberItemHeight;

    List<GameObject> numbers = new List<GameObject>();

    private int number = 0;

    public int Number
    {
        set
        {
            number = value;

            // Each character of the decimal string becomes one item, including a leading '-' for
            // negatives. Its sprite name is format with that character as {0}.
            string numStr = number.ToString();

            // Trims from the back. Going from 1234 to 56 destroys items 3 and 2, then rewrites
            // items 0 and 1 to '5' and '6'.
            for (int i = numbers.Count; i > numStr.Length; i--)
            {
                Destroy(numbers[i-1]);
                numbers.RemoveAt(i-1);
            }

            for (int i = 0; i < numStr.Length; i++)
            {
                char c = numStr[i];
                if (numbers.Count > i)
                {
                    GameObject goItem = numbers[i];
                    goItem.GetComponent<GoNumberItem>().Number = string.Format(format,c);
                }
                else
                {
                    GameObject goItem = NGUITools.AddChild(gameObject, numberItemPrefab);
                    goItem.GetComponent<GoNumberItem>().Number = string.Format(format,c);
                    goItem.GetComponent<UISprite>().SetDimensions(numberItemWidth, numberItemHeight);
                    goItem.name = (i + 1 < 10) ? string.Format("0{0}",(i+1)) : i.ToString();
                    numbers.Add(goItem);

                    // Newly added children need a UITable relayout; reused children keep their
                    // place.
                    GetComponent<UITable>().repositionNow = true;
                }
            }

            // x = -(count * width + 106) / 2. For 3 digits of width 20, that is -(60 + 106) / 2 =
            // -83.
            transform.localPosition = new Vector3(-(numbers.Count * numberItemWidth + 106f) / 2f, transform.localPosition.y, transform.localPosition.z);
        }
        get
        {
            return number;
        }
    }

}
