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
    /// <summary>The product or the door, window or hole a 2D drag moves, and the finger's last
    /// point on the plan.</summary>
    GameObject draggedProduct;
    GameObject draggedOpening;
    Vector2 dragLastPlanPoint;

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
    /// A wall: its outline (ShareMethods.GetWallVertexs: the line between its points one face, the
    /// whole thickness on its right, joined to the neighbouring walls), and its doors, windows
    /// and holes. The outline runs from the line's begin corner round the body, so that its
    /// closing edge is the line's face (the side away from the wall's room), as CreateCADdata
    /// reads it.
    /// </summary>
    GameObject CreateWallGObj(RoomWallDto wall)
    {
        GameObject obj = NewChild(wall.gUID, GlobalObject.lines, "Wall");
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 dir = (end - begin).normalized;
        List<Vector2> bounding, boundingToDrawPanel;
        RoomPointDto beginPoint, endPoint;
        List<Vector2> vertexs = ShareMethods.GetWallVertexs(wall, out bounding, out boundingToDrawPanel, out beginPoint, out endPoint);
        List<Vector2> corners = new List<Vector2> { vertexs[3] };
        AddJointPoint(corners, vertexs[3], vertexs[0], begin, end);
        corners.Add(vertexs[0]);
        corners.Add(vertexs[1]);
        AddJointPoint(corners, vertexs[1], vertexs[2], end, begin);
        corners.Add(vertexs[2]);
        List<Vector3> outline = new List<Vector3>();
        foreach (Vector2 c in corners)
        {
            outline.Add(new Vector3(c.x, c.y, PlatformDefaultValue.wallZNum));
        }
        SetMesh(obj, outline, Triangulate(corners));
        obj.AddComponent<MeshCollider>();
        // The wall's back sprite, just behind its outline: what a ruler to the wall is measured on.
        GameObject back = NewChild("Sprite_B", obj, "Wall");
        Vector2 middle = ShareMethods.WallBodyPoint(wall, Vector2.Distance(begin, end) / 2);
        back.transform.localPosition = new Vector3(middle.x, middle.y, PlatformDefaultValue.wallZNum + 1);
        back.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        back.AddComponent<BoxCollider>().size = new Vector3(Vector2.Distance(begin, end), (float)wall.thickness, 1);

        foreach (RoomWallDoorDto door in wall.WallDoorList)
        {
            if (door.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, door.gUID, "Door", 1, door.distanceFromStart, door.realSize, door.FlipStatus);
            }
        }
        foreach (RoomWallWindowDto win in wall.WallWindowList)
        {
            if (win.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, win.gUID, "Window", 2, win.distanceFromStart, win.realSize, win.FlipStatus);
            }
        }
        foreach (RoomWallHoleDto hole in wall.WallHoleList)
        {
            if (hole.DeleteStatus == 0)
            {
                CreateOpeningGObj(obj, wall, hole.gUID, "Hole", 3, hole.distanceFromStart, hole.realSize, hole.FlipStatus);
            }
        }
        return obj;
    }

    /// <summary>
    /// Where the wall's end edge (a to b) leaves its point outside (at a T, or beside a wall of
    /// another thickness), the outline goes round by the point, so that the junction is filled
    /// and the end's edges meet the point (CreateCADdata drops them there).
    /// </summary>
    static void AddJointPoint(List<Vector2> outline, Vector2 a, Vector2 b, Vector2 point, Vector2 otherPoint)
    {
        if (Cross(a, b, point) * Cross(a, b, otherPoint) < -0.01f)
        {
            outline.Add(point);
        }
    }

    /// <summary>
    /// A door, window or hole on its wall: at the point of the wall's line distanceFromStart from
    /// its begin point (what its distances along the wall are measured from), its collider over
    /// the wall's body, as wide as its realSize and as deep as the wall, mirrored as its
    /// FlipStatus says.
    /// </summary>
    void CreateOpeningGObj(GameObject wallObj, RoomWallDto wall, string guid, string tag, int type, double distanceFromStart, string realSize, string flipStatus)
    {
        GameObject obj = NewChild(guid, wallObj, tag);
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 center = Vector2.MoveTowards(begin, end, (float)distanceFromStart);
        obj.transform.localPosition = new Vector3(center.x, center.y, PlatformDefaultValue.wallZNum - 1);
        obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(end.y - begin.y, end.x - begin.x) * Mathf.Rad2Deg);
        Vector2 flip = ChangeProduct.FlipSigns(flipStatus);
        obj.transform.localScale = new Vector3(flip.x, flip.y, 1);
        float width = float.Parse(realSize.Split('_')[0]) / ShareMethods.furnitureScale;
        BoxCollider collider = obj.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, (float)wall.thickness, 1);
        collider.center = new Vector3(0, -(float)wall.thickness / 2 * flip.y, 0);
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
    /// in mm), mirrored as its FlipStatus says, with a collider, an image and its FurnitureInfo3D.
    /// A product on the floor lies in front of the walls; one on a wall at the floor's level,
    /// its collider through the floor, so that the ray along its back (DrawLineTo2D.refreshWallSize)
    /// meets its room's floor.
    /// </summary>
    GameObject CreateProductGObj(RoomProductDto product)
    {
        GameObject obj = NewChild(product.gUID, GlobalObject.houseAnchor, "Furniture");
        string[] coordinate = product.coordinate.Split('_');
        string[] size = product.realSize.Split('_');
        float length = float.Parse(size[0]) / ShareMethods.furnitureScale;
        float width = float.Parse(size[1]) / ShareMethods.furnitureScale;
        obj.transform.localPosition = new Vector3(float.Parse(coordinate[0]), float.Parse(coordinate[1]), string.IsNullOrEmpty(product.wallGUID) ? PlatformDefaultValue.wallZNum - 2 : 0);
        obj.transform.localEulerAngles = new Vector3(0, 0, (float)product.angle);
        Vector2 flip = ChangeProduct.FlipSigns(product.FlipStatus);
        obj.transform.localScale = new Vector3(flip.x, flip.y, 1);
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
    /// <summary>
    /// A 2D tap (TapRecognizer on houseAnchor). A tap on a button (a ruler, a distance label) is
    /// the button's click only. In group mode the tapped product joins or leaves the
    /// multi-selection; otherwise DrawLineTo2D selects what the tap hits (UICamera.lastHit) and
    /// shows its distance lines, or hides them when nothing is selected; a tap on a room's floor
    /// selects the room.
    /// </summary>
    void OnTap(TapGesture gesture)
    {
        int finger = gesture.Fingers[0].Index;
        GameObject hit = HitObject(gesture.Position);
        if (hit != null && hit.GetComponent<UIButtonMessage>() != null)
        {
            return;
        }
        DrawRoomScript.drawRoomScript.ontapGObj = hit;
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            DrawLineTo2D.current.onTapAddProductToGroup(gesture.Position);
            ShareMethods.CheckZuHeBtnShowOrHidden();
            return;
        }
        DrawLineTo2D.current.OnDragMoveBegin(finger, gesture.Position, My2DFingerGestureType.My2DFingerTap);
        if (hit != null && hit.CompareTag("Floor"))
        {
            DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID(hit.name));
        }
        if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            DrawLineTo2D.current.OnDragMoveUpDate(finger, gesture.Position, Vector2.zero);
        }
        else
        {
            DrawLineTo2D.current.OnDragMoveEnd();
        }
    }

    /// <summary>
    /// A 2D drag (DragRecognizer on houseAnchor): it begins on what the finger went down on; a
    /// product there becomes the selection and follows the finger (a member of a group with its
    /// whole top-level group: the group's 2D node), its coordinate kept in its data and its
    /// distance lines (and rulers in measure mode) following; a door, window or hole there moves
    /// along its own wall (MoveOpening), its two distances following; the drag's end hides the
    /// lines.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        int finger = gesture.Fingers[0].Index;
        DrawLineTo2D draw = DrawLineTo2D.current;
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            draggedProduct = null;
            draggedOpening = null;
            GameObject hit = HitObject(gesture.StartPosition);
            if ((hit != null && hit.GetComponent<UIButtonMessage>() != null) || ShareMethods.shareMethods.isAddProductGroup || CSencesController.Instance.IsLock2Dand3D)
            {
                return;
            }
            draw.OnDragMoveBegin(finger, gesture.StartPosition, My2DFingerGestureType.My2DFingerDown);
            if (hit != null && hit.CompareTag("Furniture"))
            {
                if (draw.currentDrawLine2DProductObj != hit)
                {
                    draw.setCurDrawLine2DObj(hit, gesture.StartPosition);
                }
                DrawRoomScript.drawRoomScript.ontapGObj = hit;
                draggedProduct = ChangeProduct.GroupNodeOf(hit, false);
                dragLastPlanPoint = PlanPoint(gesture.StartPosition);
            }
            else if (hit != null && hit == draw.currentDrawLine2DProductObj && (hit.CompareTag("Door") || hit.CompareTag("Window") || hit.CompareTag("Hole")))
            {
                draggedOpening = hit;
                dragLastPlanPoint = PlanPoint(gesture.StartPosition);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (draggedProduct == null && draggedOpening == null)
            {
                return;
            }
            Vector2 planPoint = PlanPoint(gesture.Position);
            Vector2 move = planPoint - dragLastPlanPoint;
            dragLastPlanPoint = planPoint;
            if (draggedOpening != null)
            {
                MoveOpening(draggedOpening, move);
                draw.OnDragMoveUpDate(finger, gesture.Position, gesture.DeltaMove);
                return;
            }
            Vector3 pos = draggedProduct.transform.localPosition + (Vector3)move;
            draggedProduct.transform.localPosition = pos;
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(draggedProduct.name);
            if (dto != null)
            {
                dto.coordinate = pos.x + "_" + pos.y;
            }
            HouseGroupProduct draggedGroup = GroupController.Instance.GetHouseGroupProductByGUID(draggedProduct.name);
            if (draggedGroup != null)
            {
                draggedGroup.coordinate = ChangeProduct.ToCoordinate(ChangeProduct.GetCoordinate(draggedGroup.coordinate) + move);
                foreach (string guid in GroupController.Instance.GetGroupAllSubProduct(draggedGroup))
                {
                    RoomProductDto member = ShareMethods.GetProductDataByGUID(guid);
                    member.coordinate = ChangeProduct.ToCoordinate(ChangeProduct.GetCoordinate(member.coordinate) + move);
                }
            }
            draw.OnDragMoveUpDate(finger, gesture.Position, gesture.DeltaMove);
            if (ShareMethods.shareMethods.isMeasuringDistance)
            {
                ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(draggedProduct);
            }
        }
        else
        {
            draggedProduct = null;
            draggedOpening = null;
            draw.OnDragMoveEnd();
        }
    }

    /// <summary>
    /// Moves a door, window or hole along its wall's line by the move's part along it, kept within
    /// the wall (its half width from either end), its distanceFromStart kept in its data.
    /// </summary>
    static void MoveOpening(GameObject opening, Vector2 move)
    {
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(opening.transform.parent.name);
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 dir = (end - begin).normalized;
        Vector3 pos = opening.transform.localPosition;
        float half = opening.GetComponent<BoxCollider>().size.x / 2;
        float distance = Mathf.Clamp(Vector2.Dot((Vector2)pos - begin + move, dir), half, Vector2.Distance(begin, end) - half);
        Vector2 center = begin + dir * distance;
        opening.transform.localPosition = new Vector3(center.x, center.y, pos.z);
        FurnitureMarginLine.SetDistanceFromStart(opening.GetComponent<FurnitureInfo3D>(), distance);
    }

    /// <summary>
    /// A ruler leg's click (its UIButtonMessage targets houseAnchor): the ruler's distance goes to
    /// be edited (DistanceLineController.ClickMeasurMent).
    /// </summary>
    void ClickMeasurMent(GameObject ruler)
    {
        ShareMethods.shareMethods.distanceLineController.ClickMeasurMent(ruler);
    }

    /// <summary>
    /// What the 2D camera sees at the screen point: the object of UICamera.lastHit, or null.
    /// </summary>
    static GameObject HitObject(Vector2 screenPos)
    {
        UICamera.Raycast(screenPos);
        return UICamera.lastHit.collider != null ? UICamera.lastHit.collider.gameObject : null;
    }

    /// <summary>
    /// The plan point (houseAnchor's space) under a screen point.
    /// </summary>
    static Vector2 PlanPoint(Vector2 screenPos)
    {
        return GlobalObject.houseAnchor.transform.InverseTransformPoint(GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0)));
    }
}
