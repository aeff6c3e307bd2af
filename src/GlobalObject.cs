using UnityEngine;

/// <summary>
/// Static references to the scene's cameras, anchors and parents, taken when the scene starts.
/// </summary>
public class GlobalObject : MonoBehaviour
{
    /// <summary>Parent of the 2D plan: points, floors, products; in plan units (cm).</summary>
    public static GameObject houseAnchor;
    /// <summary>Parent of the 2D walls, under houseAnchor.</summary>
    public static GameObject lines;
    public static Camera camera2D;
    /// <summary>The 3D view's orbit camera.</summary>
    public static Camera camera3D;
    /// <summary>The walk-through camera of the 3D view.</summary>
    public static GameObject cameraRoam;
    /// <summary>The button that deletes the group being built in 2D.</summary>
    public static GameObject groupDeleteBtn;
    /// <summary>The frame that shows the light layout range.</summary>
    public static GameObject lightRange;
    /// <summary>The safe-area frame shown over the 3D view while lights are laid out.</summary>
    public static GameObject CameraSafe;
    /// <summary>Parents of the 3D skirting lines, crown lines, waist lines, lights, skirting
    /// areas and ceiling partitions.</summary>
    public static GameObject tijiaoxianParent;
    public static GameObject dingxianParent;
    public static GameObject yaoXianParent;
    public static GameObject lightsParent;
    public static GameObject boDaXianParent;
    public static GameObject CeilingPartitionParent;
    /// <summary>The arrow that marks the camera's place in 3D.</summary>
    public static GameObject threeDJianTou;
    /// <summary>The panorama camera.</summary>
    public static GameObject quanJingXiangJi;
    /// <summary>The fine-tuning line of the 3D selection.</summary>
    public static GameObject weiTiao3DLine;
    /// <summary>The small 2D map shown over the 3D view.</summary>
    public static GameObject mapPanelObj2D;
    /// <summary>The left drag handle of a selected 2D item.</summary>
    public static GameObject leftDragPointObj;
    /// <summary>The sun of the 3D view.</summary>
    public static GameObject taiYang;
    /// <summary>What the 2D camera draws into while the 3D view shows the plan as a map.</summary>
    public static RenderTexture newRenderTexture2D;

    void Awake()
    {
        houseAnchor = GameObject.Find("houseAnchor");
        lines = GameObject.Find("houseAnchor/lines");
        camera2D = GameObject.Find("Camera2D").GetComponent<Camera>();
        GameObject camera3DObj = GameObject.Find("Camera3D");
        camera3D = camera3DObj != null ? camera3DObj.GetComponent<Camera>() : null;
        cameraRoam = GameObject.Find("CameraRoam");
        groupDeleteBtn = GameObject.Find("groupDeleteBtn");
        lightRange = GameObject.Find("lightRange");
        CameraSafe = GameObject.Find("CameraSafe");
        tijiaoxianParent = GameObject.Find("tijiaoxianParent");
        dingxianParent = GameObject.Find("dingxianParent");
        yaoXianParent = GameObject.Find("yaoXianParent");
        lightsParent = GameObject.Find("lightsParent");
        boDaXianParent = GameObject.Find("boDaXianParent");
        CeilingPartitionParent = GameObject.Find("CeilingPartitionParent");
        threeDJianTou = GameObject.Find("threeDJianTou");
        quanJingXiangJi = GameObject.Find("quanJingXiangJi");
        weiTiao3DLine = GameObject.Find("weiTiao3DLine");
        mapPanelObj2D = GameObject.Find("mapPanelObj2D");
        leftDragPointObj = GameObject.Find("leftDragPointObj");
        taiYang = GameObject.Find("taiYang");
        newRenderTexture2D = new RenderTexture(Screen.width, Screen.height, 24);
    }
}
