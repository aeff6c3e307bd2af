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
        new GameObject("PlatformDefaultValue", typeof(PlatformDefaultValue));
        new GameObject("UnityDownloadTexture", typeof(UnityDownloadTexture));

        GameObject canvas = new GameObject("MobileCanvas", typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        var root = (RectTransform)canvas.transform;
        root.anchorMin = Vector2.zero;
        root.anchorMax = Vector2.one;
        root.sizeDelta = Vector2.zero;
        root.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        BuildLoadingImage(root);
        BuildPlanUI(root);
        BuildAddressPicker(root);
        // A panel PanelManger.LoadPanel opens full screen; until then a box at the top left.
        UI("Panel", root, new Vector2(-660, 240), new Vector2(400, 300)).gameObject.AddComponent<Image>();
        GameObject pcCanvas = new GameObject("PCCanvas", typeof(RectTransform), typeof(Canvas));
        UI("CabinetColliderAlertPanel", pcCanvas.transform, Vector2.zero, new Vector2(400, 100)).gameObject.SetActive(false);
        BuildPlan();
    }

    /// <summary>A blank placeholder material (the Inspector's art).</summary>
    static Material Mat(string name) { return Mat(name, Color.white); }
    static Material Mat(string name, Color color) { return new Material(Shader.Find("Unlit/Color")) { name = name, color = color }; }

    static GameObject Child(string name, Transform parent, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>A prefab (an asset, not in the scene) with the given components.</summary>
    static GameObject Prefab(string name, params System.Type[] components)
    {
        using (EngineHost.AsAsset()) return new GameObject(name, components);
    }

    /// <summary>The plan's scene: the 2D camera (orthographic, a pixel a plan unit, centred on the
    /// plan's origin) with DrawLineTo2D, houseAnchor with its walls' parent and 2D gestures, the 3D
    /// camera orbiting its target with DrawWallSizeInfo, the parents of the 3D objects, and one object
    /// per scene script; then the scripts that find them by name.</summary>
    static void BuildPlan()
    {
        GameObject camera2D = Child("Camera2D", null, typeof(Camera), typeof(UICamera));
        camera2D.transform.position = new Vector3(0, 0, -1000);
        Camera camera = camera2D.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = Screen.height / 2f;
        DrawLineTo2D draw2D = camera2D.AddComponent<DrawLineTo2D>();
        draw2D.skin = new GUISkin();
        draw2D.matGL = Mat("matGL");
        draw2D.matGreen = Mat("matGreen", Color.green);
        draw2D.matHuang = Mat("matHuang");
        draw2D.matHei = Mat("matHei");

        GameObject houseAnchor = Child("houseAnchor", null, typeof(CHouse2D), typeof(TapRecognizer), typeof(DragRecognizer), typeof(LongPressRecognizer), typeof(PinchRecognizer));
        Child("lines", houseAnchor.transform);

        GameObject target = Child("3DTarget", null);
        GameObject camera3D = Child("Camera3D", null, typeof(Camera), typeof(TBOrbit), typeof(DragRecognizer));
        camera3D.GetComponent<TBOrbit>().target = target.transform;
        DrawWallSizeInfo draw3D = camera3D.AddComponent<DrawWallSizeInfo>();
        draw3D.skin = new GUISkin();
        draw3D.matGL = Mat("matGL");
        draw3D.matGreen = Mat("matGreen");
        draw3D.MarginInputParent = marginInputParent;
        draw3D.MarginInputPrefab = Prefab("MarginInput", typeof(RectTransform), typeof(Button), typeof(Image));
        ((RectTransform)draw3D.MarginInputPrefab.transform).sizeDelta = new Vector2(80, 30);
        RectTransform label;
        using (EngineHost.AsAsset()) label = (RectTransform)new GameObject("Text", typeof(RectTransform), typeof(Text)).transform;
        label.SetParent(draw3D.MarginInputPrefab.transform, false);
        label.anchorMin = Vector2.zero;
        label.anchorMax = Vector2.one;
        label.sizeDelta = Vector2.zero;
        Child("CameraRoam", null, typeof(Camera));
        Child("CHouse3D", null, typeof(CHouse3D));

        foreach (string parent in new[] { "tijiaoxianParent", "dingxianParent", "yaoXianParent", "lightsParent", "boDaXianParent",
            "CeilingPartitionParent", "taiYang", "threeDJianTou", "quanJingXiangJi", "weiTiao3DLine", "mapPanelObj2D", "leftDragPointObj",
            "groupDeleteBtn", "lightRange", "biaoChi" })
            Child(parent, null);

        GameObject ruler = Prefab("biaoChiPrefab", typeof(UIWidget), typeof(BoxCollider), typeof(UIButtonMessage));
        ruler.GetComponent<BoxCollider>().size = new Vector3(1, 20, 1);
        ruler.GetComponent<UIButtonMessage>().functionName = "ClickMeasurMent";
        Child("Label", ruler.transform, typeof(UILabel));
        DrawRoomScript drawRoom = Child("DrawRoomScript", null, typeof(DrawRoomScript)).GetComponent<DrawRoomScript>();
        drawRoom.houseParent = houseAnchor.transform;
        drawRoom.biaoChi = GameObject.Find("biaoChi");
        drawRoom.biaoChiPrefab = ruler;

        Child("DownloadAndCreateAssect", null, typeof(DownloadAndCreateAssect));
        Child("DistanceLineController", null, typeof(DistanceLineController));
        Child("RenderCameraController", null, typeof(RenderCameraController));
        Child("RenderLight", null, typeof(RenderLight));
        Child("CreateCADdata", null, typeof(CreateCADdata));
        Child("Go3DScript", null, typeof(Go3DScript));
        Child("AccurateDrawCreateGObj", null, typeof(AccurateDrawCreateGObj)).GetComponent<AccurateDrawCreateGObj>().accurateDraw2DParent = Child("accurateDraw2DParent", null);
        Child("AccurateDrawShareMathods", null, typeof(AccurateDrawShareMathods));
        Child("FastLoadShowRoom", null, typeof(FastLoadShowRoom));
        Child("MobileMiniPanel", null, typeof(MobileMiniPanel)).GetComponent<MobileMiniPanel>().menu = Child("menu", null);
        Child("DrawHouseImage", null, typeof(DrawHouseImage));
        Child("CUserInterface", null, typeof(CUserInterface));
        Child("MobileController", null, typeof(MobileController));
        Child("MargineLine", null, typeof(FurnitureMarginLine));
        GameObject wallSize = Child("WallSizeController", null, typeof(WallSizeController));
        wallSize.GetComponent<WallSizeController>().myLabel = Child("Label", wallSize.transform, typeof(UILabel)).GetComponent<UILabel>();
        // The drag arrow's art: a flat body at its target that a press lands on.
        GameObject arrowBody = Child("arrowBody", Child("my3DDragArrow", null, typeof(My3DDragArrow)).transform, typeof(BoxCollider));
        arrowBody.GetComponent<BoxCollider>().size = new Vector3(0.6f, 0.02f, 0.6f);
        Child("OnTap3DSelectGameObject", null, typeof(OnTap3DSelectGameObject));

        new GameObject("GlobalObject", typeof(GlobalObject));
        new GameObject("ShareMethods", typeof(ShareMethods));
        new GameObject("CSencesController", typeof(CSencesController));
        GlobalObject.leftDragPointObj.SetActive(false);
        GlobalObject.weiTiao3DLine.SetActive(false);
    }

    static Transform marginInputParent;

    /// <summary>The UI canvas parts the plan's scripts use: the 3D distance buttons' parent, the
    /// camera's safe area, the number panel and the cabinet collision alert.</summary>
    static void BuildPlanUI(RectTransform root)
    {
        marginInputParent = UI("MarginInputParent", root, Vector2.zero, Vector2.zero);
        UI("CameraSafe", root, Vector2.zero, new Vector2(Screen.width, Screen.height));
        RectTransform panel = UI("InputNumberPanel", root, Vector2.zero, new Vector2(600, 800));
        panel.gameObject.AddComponent<InputNumberPanel>().facText = UI("facText", panel, Vector2.zero, new Vector2(600, 100)).gameObject;
        panel.Find("facText").gameObject.AddComponent<Text>();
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
    /// template, at the foot of a panel that is closed (taking no pointers) until
    /// PanelManger.LoadPanel opens it full screen.</summary>
    static void BuildAddressPicker(Transform parent)
    {
        RectTransform picker = UI("AddressPicker", parent, Vector2.zero, new Vector2(Screen.width, Screen.height));
        var selector = picker.gameObject.AddComponent<OptionSelector>();
        selector.provice = List("Province", picker, -300);
        selector.city = List("City", picker, 0);
        selector.country = List("District", picker, 300);
        picker.gameObject.SetActive(false);
    }

    static ProvicialSelector List(string name, Transform parent, float x)
    {
        RectTransform view = UI(name + "View", parent, new Vector2(x, -440), new Vector2(280, 150));
        view.gameObject.AddComponent<RectMask2D>();
        RectTransform content = UI(name, view, Vector2.zero, new Vector2(280, 1200));
        content.gameObject.AddComponent<Image>();
        RectTransform item = UI("Item", content, Vector2.zero, new Vector2(280, 30));
        item.gameObject.AddComponent<Text>().raycastTarget = false;
        return content.gameObject.AddComponent<ProvicialSelector>();
    }
}
