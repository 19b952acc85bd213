/*
 * Runs the first tutorial step: it lays out a fixed group of pop items wired to a caller-supplied
 * click handler, then reveals a pointing finger. SetAction stores the handler and starts
 * CreateDPopItem, which removes old items, waits, spawns new ones and shows the finger last.
 */
using UnityEngine;
using System.Collections;
using Love.Pop;
using System.Collections.Generic;
using Love.Base;

public class GoTutorial1 : GoBase
{
    public UITexture finger;
    public GameObject contain;

    private System.Action<GameObject> clickAction;

    public void SetAction(System.Action<GameObject> click, GameObject goPopItemPrefab)
    {
        clickAction = click;
        // The coroutine is started by name with the prefab as its single argument.
        StartCoroutine("CreateDPopItem", goPopItemPrefab);
    }

    private List<GoPopItem> itemList = new List<GoPopItem>();

    #region 数据实体集合
    /// <summary>
    /// Builds a new list on every read: seven items, all Color 0. Five are in column X=6 (Y 0 to
    /// 4), plus X=5 at Y 3 and 4.
    /// </summary>
    private List<DPopItem> DPopItemList
    {
        get
        {
            List<DPopItem> dPopItemList = new List<DPopItem>();

            #region 齐齐乐
            dPopItemList.Add(new DPopItem() { X = 6, Y = 0, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 6, Y = 1, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 6, Y = 2, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 6, Y = 3, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 6, Y = 4, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 5, Y = 3, Color = 0 });
            dPopItemList.Add(new DPopItem() { X = 5, Y = 4, Color = 0 });
            #endregion
            return dPopItemList;
        }
    }
    #endregion

    /// <summary>
    /// 生成点击特效
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateDPopItem(GameObject goPopItemPrefab)
    {
        // 先移除
        foreach (GoPopItem item in itemList)
        {
            // Destroys the items from any earlier call before clearing the list, so repeated calls
            // do not stack copies.
            Destroy(item.gameObject);
        }
        itemList.Clear();

        yield return new WaitForSeconds(1);

        // 在创建
        foreach (DPopItem item in DPopItemList)
        {
            GameObject go = NGUITools.AddChild(contain, goPopItemPrefab);
            GoPopItem goPopItem = go.GetComponent<GoPopItem>();
            goPopItem.Item = item;
            // Each item takes the handler that was current when it was created.
            goPopItem.ClickAction = clickAction;
            itemList.Add(goPopItem);
        }

        yield return new WaitForSeconds(0.5f);

        GSCore.SetActive(finger, true);
    }
}
