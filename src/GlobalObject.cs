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

    void Awake()
    {
        houseAnchor = GameObject.Find("houseAnchor");
        lines = GameObject.Find("houseAnchor/lines");
        camera2D = GameObject.Find("Camera2D").GetComponent<Camera>();
    }
}
