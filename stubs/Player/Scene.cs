// Stand-in for the host: what the program's main scene holds, built in code (engine scenes are not
// written). One GameObject per scene script, named as the code finds it, with the Inspector fields
// set; art is blank placeholders.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static void Build()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        BuildPlan();
        new GameObject("PlatformDefaultValue", typeof(PlatformDefaultValue));
        new GameObject("UnityDownloadTexture", typeof(UnityDownloadTexture));

        GameObject canvas = new GameObject("MobileCanvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        var root = (RectTransform)canvas.transform;
        root.anchorMin = Vector2.zero;
        root.anchorMax = Vector2.one;
        root.sizeDelta = Vector2.zero;
        root.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        BuildLoadingImage(root);
        BuildAddressPicker(root);
    }

    /// <summary>The 2D plan: the 2D camera (orthographic, a pixel a plan unit, centred on the
    /// plan's origin), houseAnchor with its walls' parent, and the scripts that find them.</summary>
    static void BuildPlan()
    {
        GameObject camera2D = new GameObject("Camera2D", typeof(Camera));
        camera2D.transform.position = new Vector3(0, 0, -1000);
        Camera camera = camera2D.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = Screen.height / 2f;

        GameObject houseAnchor = new GameObject("houseAnchor", typeof(CHouse2D));
        new GameObject("lines").transform.SetParent(houseAnchor.transform, false);
        new GameObject("GlobalObject", typeof(GlobalObject));
        new GameObject("ShareMethods", typeof(ShareMethods));
        new GameObject("CSencesController", typeof(CSencesController));
    }

    static RectTransform UI(string name, Transform parent, Vector2 position, Vector2 size)
    {
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        rt.sizeDelta = size;
        rt.anchoredPosition = position;
        return rt;
    }

    /// <summary>The loading spinner: an image and its eight frames.</summary>
    static void BuildLoadingImage(Transform parent)
    {
        RectTransform rt = UI("LoadingImage", parent, Vector2.zero, new Vector2(100, 100));
        var spinner = rt.gameObject.AddComponent<LoadingImageFixedUpdate>();
        spinner.tipImage = rt.gameObject.AddComponent<Image>();
        spinner.tipImage.raycastTarget = false;
        spinner.sprite = new Sprite[8];
        for (int i = 0; i < spinner.sprite.Length; i++)
            spinner.sprite[i] = Resources.Load<Sprite>("Loading/loading_" + i);
    }

    /// <summary>The province / city / district picker: each list is a drag-scrolled content
    /// (ProvicialSelector, tall enough to be pressed anywhere in its view) over a hidden Text
    /// template.</summary>
    static void BuildAddressPicker(Transform parent)
    {
        RectTransform picker = UI("AddressPicker", parent, new Vector2(0, -240), new Vector2(900, 150));
        var selector = picker.gameObject.AddComponent<OptionSelector>();
        selector.provice = List("Province", picker, -300);
        selector.city = List("City", picker, 0);
        selector.country = List("District", picker, 300);
    }

    static ProvicialSelector List(string name, Transform parent, float x)
    {
        RectTransform view = UI(name + "View", parent, new Vector2(x, 0), new Vector2(280, 150));
        RectTransform content = UI(name, view, Vector2.zero, new Vector2(280, 1200));
        content.gameObject.AddComponent<Image>();
        RectTransform item = UI("Item", content, Vector2.zero, new Vector2(280, 30));
        item.gameObject.AddComponent<Text>().raycastTarget = false;
        return content.gameObject.AddComponent<ProvicialSelector>();
    }
}
