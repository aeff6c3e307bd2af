/*
 * Static helpers built around the scene object named MobileCanvas. GetRoot finds it and makes sure
 * it has a Canvas and a CanvasScaler that scales with screen size. It caches root, which LoadPanel
 * then uses to activate a child panel by path and stretch it over its parent. CombineInfo
 * serializes design-layout request data to JSON and passes it to CSencesController. Two properties
 * test whether the first touch lies over UI, and the older one returns the name of the hit or
 * selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// Unity 面板管理
/// </summary>
public class PanelManger
{
    private static GameObject root;
    private static Canvas canvas;
    public static CanvasScaler scaler;

    /// <summary>
    /// Searches the scene on every call and overwrites the cached root. If MobileCanvas is missing,
    /// it returns null and leaves root null.
    /// </summary>
    public static GameObject GetRoot()
    {
        root = GameObject.Find("MobileCanvas");
        if (root == null)
        {
            return null;
        }
        canvas = root.GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = root.AddComponent<Canvas>();
        }
        if (canvas != null)
        {
            scaler = canvas.GetComponent<CanvasScaler>();
        }
        if (scaler == null)
        {
            scaler = canvas.transform.gameObject.AddComponent<CanvasScaler>();
        }
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        return root;
    }

    public static GameObject LoadPanel(string path)
    {
        // The scene is searched only while root is unset, and a missing MobileCanvas leaves root
        // null for the lookup below.
        if (root == null)
        {
            GetRoot();
        }
        // The path is relative to the root, and Transform.Find also returns inactive children, so
        // hidden panels can be loaded.
        GameObject panel = root.transform.Find(path).gameObject;
        panel.SetActive(true);
        RectTransform rect = panel.GetComponent<RectTransform>();
        // Zero inset and size on the left and top edges, followed by full 0–1 anchors, make the
        // rect fill its parent with no offset.
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        // Resets rotation and scale so that earlier transforms do not distort the loaded panel.
        panel.transform.localEulerAngles = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        return panel;
    }

    /// <summary>
    /// 获取设计/方案数据
    /// </summary>
    /// <param name="drawWay">获取方案方式:1在线封装,2端上封装</param>
    /// <param name="scanJson"></param>
    /// <param name="mobileIndex"></param>
    /// <param name="scanJsonID"></param>
    public static void CombineInfo(int drawWay = 1, string scanJson = null, int mobileIndex = -1, string scanJsonID=null)
    {
        // With the defaults, ProvideVersion is 1, mobileSelectDrawType is -1, and ScanningJsonUrl
        // and ScanningID are null.
        string Content = JsonMapper.ToJson(new DesignHouseLayoutInfoData { ProvideVersion = drawWay, ScanningJsonUrl = scanJson, mobileSelectDrawType = mobileIndex,ScanningID= scanJsonID });
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(Content);
    }

    public static bool IsClickOnUGUI
    {
        get
        {
            // Any non-empty name from the older check counts as a hit, including a selected object
            // when there is no touch.
            if (!string.IsNullOrEmpty(IsClickOnUGUI_old))
                return true;

            //IA没有EventSystem.current.currentSelectedGameObject和Raycaster的注册，IsPointerOverGameObject()方法无效！

            PointerEventData eventData = new PointerEventData(EventSystem.current);//参数不为空，否则报错

            // Only touch input is checked here, so with no touches the result is false.
            if (Input.touchCount > 0)
            {
                eventData.pressPosition = Input.GetTouch(0).position;
                eventData.position = Input.GetTouch(0).position;

                List<RaycastResult> list = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, list);
                // A raycast result of any kind counts as being over UI.
                return list.Count > 0;
            }
            return false;
        }
    }


    /// <summary>
    /// 是否点击在了UI
    /// </summary>
    /// <returns></returns>
    /// <remarks>
    /// eventData总会不为空，所以得手动控制List<RaycastResult>的结果数量
    /// </remarks>
    public static string IsClickOnUGUI_old
    {
        get
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            // With no touch, the ray is cast at the screen origin (0,0), so UI at that corner can
            // be reported.
            float x = Input.touchCount > 0 ? Input.GetTouch(0).position.x : 0;
            float y = Input.touchCount > 0 ? Input.GetTouch(0).position.y : 0;
            eventData.position = new Vector2(x, y);
            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, list);
            if (list.Count > 0)
            {
                return list[0].gameObject.name;
            }
            // Falls back to the EventSystem's selected object when nothing lies under the point.
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return EventSystem.current.currentSelectedGameObject.name;
            }
            return null;
        }
    }
}
