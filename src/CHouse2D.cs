using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 2D plan: draws the current solution under GlobalObject.houseAnchor in plan units (cm).
/// Walls (with their doors, windows and holes) go under GlobalObject.lines; room floors, points
/// and products under houseAnchor; each object is named by its GUID.
/// </summary>
public class CHouse2D : MonoBehaviour
{
    ShareMathD shareMathD = new ShareMathD();
    /// <summary>The product being rotated and its angle when the rotation began.</summary>
    GameObject rotatingProduct;
    float rotateBeginAngle;

    /// <summary>
    /// Draws the whole plan anew.
    /// </summary>
    public void DrawHouse()
    {
        foreach (Transform child in GlobalObject.houseAnchor.transform)
        {
            if (child.gameObject != GlobalObject.lines)
            {
                DestroyImmediate(child.gameObject);
            }
        }
        foreach (Transform child in GlobalObject.lines.transform)
        {
            DestroyImmediate(child.gameObject);
        }

        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        foreach (RoomDto room in data.RoomList)
        {
            if (room.DeleteStatus == 0)
            {
                CreateFloorGObj(room);
            }
        }
        foreach (RoomWallDto wall in data.WallList)
        {
            if (wall.DeleteStatus == 0)
            {
                CreateWallGObj(wall);
            }
        }
        foreach (RoomPointDto point in data.PointList)
        {
            if (point.DeleteStatus == 0)
            {
                CreatePointGObj(point);
            }
        }
        foreach (RoomProductDto product in data.RoomProductDtoList)
        {
            if (product.DeleteStatus == 0)
            {
                CreateProductGObj(product);
            }
        }
    }

    static GameObject NewChild(string name, GameObject parent, string tag)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.transform.SetParent(parent.transform, false);
        return obj;
    }

    static Mesh SetMesh(GameObject obj, List<Vector3> vertices, int[] triangles)
    {
        Mesh mesh = obj.AddComponent<MeshFilter>().mesh;
        mesh.SetVertices(vertices);
        mesh.triangles = triangles;
        obj.AddComponent<MeshRenderer>();
        return mesh;
    }

    /// <summary>
    /// A room's floor: its outline as a mesh and a child "AreaLabel" with the area in m².
    /// </summary>
    GameObject CreateFloorGObj(RoomDto room)
    {
        GameObject floor = NewChild(room.gUID, GlobalObject.houseAnchor, "Floor");
        List<Vector2> outline = ShareMethods.ReturnRoomPointDto(room.PointGUIDList);
        List<Vector3> vertices = new List<Vector3>();
        Vector2 center = Vector2.zero;
        foreach (Vector2 p in outline)
        {
            vertices.Add(p);
            center += p;
        }
        SetMesh(floor, vertices, Triangulate(outline));
        floor.AddComponent<MeshCollider>();

        GameObject label = NewChild("AreaLabel", floor, "Untagged");
        label.transform.localPosition = center / outline.Count;
        float area = shareMathD.PolygonAreas(outline.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
        label.AddComponent<UILabel>().text = area.ToString("F2") + "㎡";
        return floor;
    }

    /// <summary>
    /// Triangles of a simple polygon, by cutting off its ears.
    /// </summary>
    public static int[] Triangulate(List<Vector2> points)
    {
        List<int> left = new List<int>();
        for (int i = 0; i < points.Count; i++)
        {
            left.Add(i);
        }
        float turn = 0;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 a = points[i], b = points[(i + 1) % points.Count];
            turn += a.x * b.y - b.x * a.y;
        }
        List<int> triangles = new List<int>();
        while (left.Count > 2)
        {
            bool cut = false;
            for (int i = 0; i < left.Count && !cut; i++)
            {
                int ia = left[(i + left.Count - 1) % left.Count], ib = left[i], ic = left[(i + 1) % left.Count];
                Vector2 a = points[ia], b = points[ib], c = points[ic];
                if (Cross(a, b, c) * turn <= 0)
                {
                    continue;
                }
                bool empty = true;
                foreach (int j in left)
                {
                    if (j != ia && j != ib && j != ic && Cross(a, b, points[j]) * turn > 0 && Cross(b, c, points[j]) * turn > 0 && Cross(c, a, points[j]) * turn > 0)
                    {
                        empty = false;
                    }
                }
                if (empty)
                {
                    triangles.AddRange(new[] { ia, ib, ic });
                    left.RemoveAt(i);
                    cut = true;
                }
            }
            if (!cut)
            {
                break;
            }
        }
        return triangles.ToArray();
    }

    static float Cross(Vector2 a, Vector2 b, Vector2 c)
    {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    /// <summary>
    /// A wall: its outline, thickness/2 to both sides of the line between its points, and its
    /// doors, windows and holes.
    /// </summary>
    GameObject CreateWallGObj(RoomWallDto wall)
    {
        GameObject obj = NewChild(wall.gUID, GlobalObject.lines, "Wall");
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 dir = (end - begin).normalized;
        Vector2 side = new Vector2(-dir.y, dir.x) * ((float)wall.thickness / 2f);
        float z = PlatformDefaultValue.wallZNum;
        List<Vector3> outline = new List<Vector3>
        {
            new Vector3(begin.x + side.x, begin.y + side.y, z),
            new Vector3(end.x + side.x, end.y + side.y, z),
            new Vector3(end.x - side.x, end.y - side.y, z),
            new Vector3(begin.x - side.x, begin.y - side.y, z)
        };
        SetMesh(obj, outline, new[] { 0, 1, 2, 0, 2, 3 });
        obj.AddComponent<MeshCollider>();

        foreach (RoomWallDoorDto door in wall.WallDoorList)
        {
            if (door.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, door.gUID, "Door", 1, door.distanceFromStart, door.realSize);
            }
        }
        foreach (RoomWallWindowDto win in wall.WallWindowList)
        {
            if (win.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, win.gUID, "Window", 2, win.distanceFromStart, win.realSize);
            }
        }
        foreach (RoomWallHoleDto hole in wall.WallHoleList)
        {
            if (hole.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, hole.gUID, "Hole", 3, hole.distanceFromStart, hole.realSize);
            }
        }
        return obj;
    }

    /// <summary>
    /// A door, window or hole on its wall: centred distanceFromStart from the wall's begin point,
    /// as wide as its realSize and as deep as the wall.
    /// </summary>
    void CreateOpeningGObj(GameObject wallObj, RoomWallDto wall, string guid, string tag, int type, double distanceFromStart, string realSize)
    {
        GameObject obj = NewChild(guid, wallObj, tag);
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 center = Vector2.MoveTowards(begin, end, (float)distanceFromStart);
        obj.transform.localPosition = new Vector3(center.x, center.y, PlatformDefaultValue.wallZNum - 1);
        obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(end.y - begin.y, end.x - begin.x) * Mathf.Rad2Deg);
        float width = float.Parse(realSize.Split('_')[0]) / ShareMethods.furnitureScale;
        obj.AddComponent<BoxCollider>().size = new Vector3(width, (float)wall.thickness, 1);
        FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
        info.myType = type;
        info.myProGUID = guid;
        info.parentTag = "wall";
        info.parentWall = wallObj;
    }

    /// <summary>
    /// A point of the plan, where walls meet.
    /// </summary>
    void CreatePointGObj(RoomPointDto point)
    {
        GameObject obj = NewChild(point.gUID, GlobalObject.houseAnchor, "Untagged");
        obj.transform.localPosition = new Vector3((float)point.x, (float)point.y, PlatformDefaultValue.wallZNum - 1);
        obj.AddComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 1);
    }

    /// <summary>
    /// A product: at its coordinate ("x_y") and angle, sized by its realSize ("length_width_height"
    /// in mm), with a collider, an image and its FurnitureInfo3D.
    /// </summary>
    GameObject CreateProductGObj(RoomProductDto product)
    {
        GameObject obj = NewChild(product.gUID, GlobalObject.houseAnchor, "Furniture");
        string[] coordinate = product.coordinate.Split('_');
        string[] size = product.realSize.Split('_');
        float length = float.Parse(size[0]) / ShareMethods.furnitureScale;
        float width = float.Parse(size[1]) / ShareMethods.furnitureScale;
        obj.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), PlatformDefaultValue.wallZNum - 2);
        obj.transform.localEulerAngles = new Vector3(0, 0, (float)product.angle);
        obj.AddComponent<BoxCollider>().size = new Vector3(length, width, 1);
        UITexture image = obj.AddComponent<UITexture>();
        image.width = Mathf.RoundToInt(length);
        image.height = Mathf.RoundToInt(width);

        FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
        info.myType = 0;
        info.myProGUID = product.gUID;
        Products catalogue = CSencesController.Instance.fnGetProducts(product.productID);
        if (catalogue != null)
        {
            info.myProSort = catalogue.proSort;
            info.dtoParms = catalogue;
        }
        info.parentTag = string.IsNullOrEmpty(product.wallGUID) ? "floor" : "wall";
        info.parentWall = string.IsNullOrEmpty(product.wallGUID) ? ShareMethods.GetFloorGObj(product.RoomDtoGuid) : ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(product.wallGUID));
        return obj;
    }

    /// <summary>
    /// A rotation of the product begins: its angle now is kept.
    /// </summary>
    public void BeginRotateProduct(GameObject product)
    {
        if (product == null)
        {
            return;
        }
        rotatingProduct = product;
        rotateBeginAngle = product.transform.localEulerAngles.z;
    }

    /// <summary>
    /// A rotation of the product ends: with isSave, a changed angle in the plan is written into
    /// the product's data.
    /// </summary>
    public void EndRotateProduct(GameObject product, bool isSave)
    {
        if (product == null)
        {
            return;
        }
        float angle = product.transform.localEulerAngles.z;
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(product.name);
        if (isSave && dto != null && (product != rotatingProduct || angle != rotateBeginAngle))
        {
            dto.angle = angle;
        }
        rotatingProduct = null;
    }
}
