/*
 * Drag-to-scroll vertical picker for a list of strings. Init clones the first child as a template
 * for each text. The selected index Value maps to the rect's local y as Value * itemHeight -
 * MinPos. While the pointer is held, Update moves the rect by the per-frame mouse delta and clamps
 * it between -MinPos and MaxPos. On release the rect snaps to the nearest item and CallBack
 * receives that item's text. Init must run before the other members are used, since it sets
 * currentRect, the template and the node list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ProvicialSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Header("单个item的高度")]
    public float itemHeight = 30;
    /// <summary>
    /// Called with the selected text after Init, after SetCurrentPos and after each pointer
    /// release; a null callback is skipped.
    /// </summary>
    public Action<string> CallBack;
    //索引
    public int Value { get; private set; }


    private bool clickDown = false;
    private Vector3 originsMousePos;
    private float offset = 0;
    private RectTransform currentRect;

    private List<string> values = new List<string>();
    /// <summary>
    /// Clones in creation order, so node[i] is item i. The list is kept and reused across repeated
    /// Init calls.
    /// </summary>
    private List<ItemNode> node;

    private GameObject prefab;
    //子节点数量
    public int ChildCount
    {
        // Counts only active children, so the hidden template and any clones beyond the current
        // text count add no height.
        get
        {
            int count = 0;
            if (this.currentRect != null && this.currentRect.childCount > 0)
            {
                for (int j = 0; j < this.currentRect.childCount; j++)
                {
                    if (this.currentRect.GetChild(j).gameObject.activeSelf)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
    }
    //的高度
    private float CurrentRectHeight { get { return ChildCount * itemHeight; } }
    //指定的坐标
    public Vector3 CurrentRectLoacalPos
    {
        get { return currentRect != null ? currentRect.transform.localPosition : Vector3.zero; }
        private set { if (currentRect != null) currentRect.transform.localPosition = value; }
    }
    //坐标最小值
    private float MinPos { get { return CurrentRectHeight / 2f; } }
    //坐标最大值
    private float MaxPos { get { return MinPos - itemHeight; } }

    //按索引获取文本
    public string this[int index]
    {
        // Reads node directly, so index must be below node.Count. After a shorter re-Init,
        // node.Count can be larger than the number of texts shown.
        get { return node[index].text.text; }
    }

    /// <summary>
    /// 初始化并生成所有设置的文本
    /// </summary>
    /// <param name="texts"></param>
    public void Init(List<string> texts)
    {
        // Init can be called again: existing clones are reused, and only the first texts.Count of
        // them are shown.
        currentRect = transform.GetComponent<RectTransform>();
        //克隆物体的克隆源
        prefab = currentRect.GetChild(0).gameObject;
        //克隆源的activeSelf设为false
        prefab.SetActive(false);

        Value = 0;

        // Create hides every clone first; this loop then shows only the first texts.Count and sets
        // their text.
        if (Create(texts.Count))
        {
            for (int i = 0; i < texts.Count; i++)
            {
                node[i].item.SetActive(true);
                node[i].text.text = texts[i];
            }
        }

        // Placing the rect at -MinPos matches the position rule for Value 0, so the first item
        // starts selected.
        currentRect.localPosition = new Vector3(currentRect.localPosition.x, -MinPos, 0);

        //调用回调函数,为了设置Text文本
        if (CallBack != null) CallBack(node[Value].text.text);
    }

    /// <summary>
    /// 以输入值为中心，这样城市的名字会永远处于中心
    /// </summary>
    /// <param name="name"></param>
    public void SetCurrentPos(string name)
    {
        if (string.IsNullOrEmpty(name))
            return;

        // Keeps the first node whose text matches. If none matches, Value stays as it was and the
        // rect is re-centred on that item.
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].text.text.Equals(name))
            {
                Value = i;
                break;
            }
        }
        // Uses the same index-to-position rule as OnPointerUp, so the named item lands exactly
        // where a release would snap it.
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);


        if (CallBack != null)
            CallBack(node[Value].text.text);
    }


    /// <summary>
    /// 克隆克隆源
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool Create(int count)
    {
        //prefab等于空，说明没有克隆源
        if (prefab == null)
        {
            return false;
        }
        //如果没有声明就实列化一个
        if (node == null)
        {
            node = new List<ItemNode>();
        }
        //从node.Count开始克隆，也就是如果要重复多次调用Init函数的话，生成的克隆体会覆盖掉之前生成的
        for (int i = node.Count; i < count; i++)
        {
            //生成克隆体
            var itemGo = GameObject.Instantiate(prefab, currentRect);
            //克隆体的名字是自身顺序
            itemGo.name = i.ToString();
            //实列化一个ItemNode类
            var itemNode = new ItemNode();
            //给类中的item赋值为该克隆体自身
            itemNode.item = itemGo;
            //同样给类中的text赋值为克隆体上的Text组件
            itemNode.text = itemGo.GetComponent<Text>();
            //改克隆体上面的Text组件即可改变每个克隆体上要显示的文本
            node.Add(itemNode);
        }
        //循环将克隆体全部设为不显示
        for (int i = 0; i < node.Count; i++)
        {
            // Hides every clone, including those kept from an earlier Init; the caller then shows
            // only the ones it needs.
            node[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// 鼠标左键按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Records the start point in screen pixels from Input.mousePosition, matching the
        // positions that Update reads each frame.
        originsMousePos = Input.mousePosition;
        clickDown = true;
    }

    /// <summary>
    /// 鼠标左键松开
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        clickDown = false;
        // Example: 5 items of height 30 give MinPos 75 and MaxPos 45. A release at y = -20 gives
        // round(55 / 30) = 2, and the next line snaps y to 2 * 30 - 75 = -15.
        Value = (int)Mathf.Round((currentRect.transform.localPosition.y + MinPos) / itemHeight);
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);

        //调用回调函数，为了修改该对象下面的Text文本
        if (CallBack != null) CallBack(node[Value].text.text);
    }


    /// <summary>
    /// Runs every frame but moves the rect only between pointer down and pointer up.
    /// </summary>
    private void Update()
    {
        //鼠标左键松开，则不执行以下内容
        if (clickDown)
        {
            //初始化存储鼠标距左下角的坐标位置
            Vector3 mousePos = Input.mousePosition;
            //存储当前移动的距离
            offset = mousePos.y - originsMousePos.y;
            //不停的改变鼠标初始坐标
            originsMousePos = mousePos;
            //改变当前窗口坐标
            CurrentRectLoacalPos += new Vector3(0, offset);

            //当前窗口距离左上角的坐标
            float posY = CurrentRectLoacalPos.y;

            //超过最大值或者最小值的时候， 移动最大/小距离
            if (posY > MaxPos || posY < -MinPos)
            {
                // Clamps to MaxPos when the last frame moved upward, and to -MinPos otherwise.
                posY = offset > 0 ? MaxPos : -MinPos;
                //让当前的坐标等于最大/小距离
                CurrentRectLoacalPos = new Vector3(0, posY, 0);
            }

        }
    }


    /// <summary>
    /// Pairs a clone with its Text component, so changing the text does not need another
    /// GetComponent call.
    /// </summary>
    public class ItemNode
    {
        public GameObject item;
        public Text text;
    }
}
