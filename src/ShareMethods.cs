using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Shared state and lookups of the plan: the current solution, its data by GUID and the objects
/// drawn for it, the plan's units and the log files.
/// </summary>
public class ShareMethods : MonoBehaviour
{
    public static ShareMethods shareMethods;
    public static HouseLayoutSolutionDto currentProgramData;

    /// <summary>realSize is in mm, the plan in cm.</summary>
    public static float furnitureScale = 10f;
    /// <summary>Plan units (cm) per 3D unit (m).</summary>
    public static float exceptNum = 100f;
    /// <summary>Width of a drawn plan line, in plan units.</summary>
    public static float lineWidth = 2f;
    public static string currentClickRoomGUID = string.Empty;
    public static MyDeviceType curDeviceType = MyDeviceType.iPad;
    public static bool is3D;
    /// <summary>Two taps closer than this (screen pixels) count as taps on the same place.</summary>
    public static float tapPointDistanceNum = 10f;
    /// <summary>The z of the 2D distance lines, in front of the plan.</summary>
    public static float default2DZNum = -10f;
    /// <summary>How many 3D products the current entry into 3D loads, and how many are loaded.</summary>
    public static int my3DProductAmount;
    public static int my3DProductTheCurrentLoad;
    /// <summary>The custom images placed in the house, by GUID.</summary>
    public static Dictionary<string, HouseUsedCustomImage> usedCustomImageDic = new Dictionary<string, HouseUsedCustomImage>();

    /// <summary>Multi-selection (group building) in 2D: on, the items chosen, their 3D objects and
    /// the room they are in.</summary>
    public bool isAddProductGroup;
    public List<GameObject> currentGroupObjs = new List<GameObject>();
    public List<GameObject> currentGroupObjs3D = new List<GameObject>();
    public string currentGroupInRoomGUID = string.Empty;
    /// <summary>The tint of the members of the selected group in 2D and 3D.</summary>
    public Color currentClickGroupColor = new Color(0.55f, 0.8f, 1f, 1f);
    /// <summary>Measure mode (rulers) in 2D.</summary>
    public bool isMeasuringDistance;
    public DistanceLineController distanceLineController;
    public My3DDragArrow my3DDragArrow;
    /// <summary>The PC user interface's canvas.</summary>
    public GameObject PCCanvasGObj;
    /// <summary>How often each product is used in 3D, by product ID.</summary>
    public Dictionary<ulong, UsedProDto> _3DUsedPro = new Dictionary<ulong, UsedProDto>();
    /// <summary>Decorations waiting for their download, by instance ID, to be set on what they
    /// stand on once the room is loaded.</summary>
    public Dictionary<string, RoomProductDto> willDownloadedShiPin = new Dictionary<string, RoomProductDto>();
    /// <summary>Category IDs of products that only exist in 3D (curtains), as the native app
    /// reports them.</summary>
    public static List<int> onlyCreateIn3DCategorys = new List<int>();

    static Vector2 overlapTapPos = new Vector2(float.MinValue, float.MinValue);
    static int overlapIndex;

    void Awake()
    {
        shareMethods = this;
        distanceLineController = FindComponent<DistanceLineController>("DistanceLineController");
        my3DDragArrow = FindComponent<My3DDragArrow>("my3DDragArrow");
        PCCanvasGObj = GameObject.Find("PCCanvas");
    }

    static T FindComponent<T>(string name) where T : Component
    {
        GameObject obj = GameObject.Find(name);
        return obj != null ? obj.GetComponent<T>() : null;
    }

    /// <summary>
    /// The native app turns measure mode (rulers) on or off; on, the stored rulers are drawn.
    /// </summary>
    public void SetMeasuringDistance(bool isOpen)
    {
        isMeasuringDistance = isOpen;
        if (isOpen && distanceLineController != null)
        {
            distanceLineController.openCeJuRefresh();
        }
    }

    /// <summary>
    /// The native app turns multi-selection (building a group) on or off; off, the selection is
    /// emptied.
    /// </summary>
    public void SetAddProductGroup(bool isOpen)
    {
        isAddProductGroup = isOpen;
        if (!isOpen)
        {
            currentGroupObjs.Clear();
            currentGroupObjs3D.Clear();
            currentGroupInRoomGUID = string.Empty;
        }
        CheckZuHeBtnShowOrHidden();
    }

    public static RoomDto GetRoomDtoDataByGUID(string guid)
    {
        return currentProgramData.RoomList.Find(r => r.gUID == guid);
    }

    public static RoomWallDto GetWallDataByGUID(string guid)
    {
        return currentProgramData.WallList.Find(w => w.gUID == guid);
    }

    public static RoomPointDto GetPointDataByGUID(string guid)
    {
        return currentProgramData.PointList.Find(p => p.gUID == guid);
    }

    public static RoomProductDto GetProductDataByGUID(string guid)
    {
        return currentProgramData.RoomProductDtoList.Find(p => p.gUID == guid);
    }

    public static RoomWallDoorDto GetDoorDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallDoorDto door = wall.WallDoorList.Find(d => d.gUID == guid);
            if (door != null)
            {
                return door;
            }
        }
        return null;
    }

    public static RoomWallWindowDto GetWindowDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallWindowDto win = wall.WallWindowList.Find(d => d.gUID == guid);
            if (win != null)
            {
                return win;
            }
        }
        return null;
    }

    public static RoomWallHoleDto GetHoleDataByGUID(string guid)
    {
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            RoomWallHoleDto hole = wall.WallHoleList.Find(d => d.gUID == guid);
            if (hole != null)
            {
                return hole;
            }
        }
        return null;
    }

    public static RoomWallDoorDto searchDoorFromData(string guid)
    {
        return GetDoorDataByGUID(guid);
    }

    public static RoomWallWindowDto searchWindowFromData(string guid)
    {
        return GetWindowDataByGUID(guid);
    }

    public static RoomWallHoleDto searchHoleFromData(string guid)
    {
        return GetHoleDataByGUID(guid);
    }

    /// <summary>
    /// The first object named name (in any case) among the children of parent, at any depth.
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        foreach (Transform child in parent.transform)
        {
            if (string.Equals(child.name, name, StringComparison.OrdinalIgnoreCase))
            {
                return child.gameObject;
            }
            GameObject found = GetSubGameObjectBySubName(child.gameObject, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The 2D object of a wall, under GlobalObject.lines.
    /// </summary>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        return GetSubGameObjectBySubName(GlobalObject.lines, wall.gUID);
    }

    /// <summary>
    /// The 2D object of a product (or group) under parent, by default the plan's houseAnchor.
    /// </summary>
    public static GameObject GetProductGObj(string guid, GameObject parent = null)
    {
        return GetSubGameObjectBySubName(parent != null ? parent : GlobalObject.houseAnchor, guid);
    }

    /// <summary>
    /// The 2D floor of a room, named by the room's GUID.
    /// </summary>
    public static GameObject GetFloorGObj(string roomGUID)
    {
        return GetSubGameObjectBySubName(GlobalObject.houseAnchor, roomGUID);
    }

    /// <summary>
    /// The room's outline: its points, in order, on the plan.
    /// </summary>
    public static List<Vector2> ReturnRoomPointDto(List<string> pointGUIDs)
    {
        List<Vector2> points = new List<Vector2>();
        foreach (string guid in pointGUIDs)
        {
            points.Add(GetPointDataByGUID(guid).MyV2());
        }
        return points;
    }

    public static HouseUsedCustomImage GetUserCustomImageDataByGUID(string guid)
    {
        HouseUsedCustomImage image;
        return guid != null && usedCustomImageDic.TryGetValue(guid, out image) ? image : null;
    }

    /// <summary>
    /// The first object named name among all the children of parent, at any depth.
    /// </summary>
    public static GameObject GetSubGameObjectOnAllChildrenBySubName(GameObject parent, string name)
    {
        return GetSubGameObjectBySubName(parent, name);
    }

    static bool IsUnder(Transform t, GameObject root)
    {
        for (; t != null; t = t.parent)
        {
            if (root != null && t == root.transform)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The 3D object of a product (named by its GUID, with FurnitureInfo3D, outside the 2D plan),
    /// also on a wall the camera hides (inactive).
    /// </summary>
    public static GameObject GetProduct3DGObj(string guid)
    {
        List<FurnitureInfo3D> infos = new List<FurnitureInfo3D>(FindObjectsOfType<FurnitureInfo3D>());
        foreach (GameObject wall in CHouse3D.all3DWallParent)
        {
            if (wall != null)
            {
                infos.AddRange(wall.GetComponentsInChildren<FurnitureInfo3D>(true));
            }
        }
        foreach (FurnitureInfo3D info in infos)
        {
            if (info.gameObject.name == guid && !IsUnder(info.transform, GlobalObject.houseAnchor))
            {
                return info.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The 3D object of a wall (CHouse3D.all3DWallParent, named by the wall's GUID).
    /// </summary>
    public static GameObject getWallObjectByGUID(string guid)
    {
        foreach (GameObject wall in CHouse3D.all3DWallParent)
        {
            if (wall != null && wall.name == guid)
            {
                return wall;
            }
        }
        return null;
    }

    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        return getWallObjectByGUID(wall.gUID);
    }

    public static void GetWallBeginAndEndPoint(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        beginPoint = GetPointDataByGUID(wall.BeginPointGUID);
        endPoint = GetPointDataByGUID(wall.EndPointGUID);
    }

    /// <summary>
    /// The wall's outline on the plan: the line between its points is one face and its whole
    /// thickness lies on the right of begin->end (the side the distance lines of DrawLineTo2D and
    /// DrawWallSizeInfo take off), joined at each point to the neighbouring walls: [0] begin and
    /// [1] end of the body's face, [2] end and [3] begin of the line's face. The bounding lists
    /// are the same four points.
    /// </summary>
    public static List<Vector2> GetWallVertexs(RoomWallDto wall, out List<Vector2> wallBoundingPoint, out List<Vector2> wallBoundingPointToDrawPanel, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
        Vector2 lineBegin, bodyBegin, bodyEnd, lineEnd;
        WallCorners(wall, wall.BeginPointGUID, endPoint.MyV2(), out lineBegin, out bodyBegin);
        WallCorners(wall, wall.EndPointGUID, beginPoint.MyV2(), out bodyEnd, out lineEnd);
        List<Vector2> vertexs = new List<Vector2> { bodyBegin, bodyEnd, lineEnd, lineBegin };
        wallBoundingPoint = new List<Vector2>(vertexs);
        wallBoundingPointToDrawPanel = new List<Vector2>(vertexs);
        return vertexs;
    }

    /// <summary>
    /// The wall's two outline corners at one of its points (pointGUID), seen from the point along
    /// the wall towards other: left and right of that direction. Each side meets the nearest
    /// neighbouring wall on that side, where their faces cross; with no neighbour there, or one in
    /// line, the corner is straight out from the point.
    /// </summary>
    static void WallCorners(RoomWallDto wall, string pointGUID, Vector2 other, out Vector2 left, out Vector2 right)
    {
        Vector2 p = GetPointDataByGUID(pointGUID).MyV2();
        Vector2 d = (other - p).normalized;
        left = p + LeftOf(d) * FaceOffset(wall, pointGUID, true);
        right = p - LeftOf(d) * FaceOffset(wall, pointGUID, false);
        RoomWallDto leftWall = null, rightWall = null;
        float leftTurn = 360f, rightTurn = 360f;
        Vector2 leftDir = Vector2.zero, rightDir = Vector2.zero;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == wall || w.DeleteStatus != 0 || (w.BeginPointGUID != pointGUID && w.EndPointGUID != pointGUID))
            {
                continue;
            }
            Vector2 e = ((w.BeginPointGUID == pointGUID ? w.MyEPV2() : w.MyBPV2()) - p).normalized;
            float turn = Mathf.Atan2(d.x * e.y - d.y * e.x, Vector2.Dot(d, e)) * Mathf.Rad2Deg;
            turn = turn < 0 ? turn + 360f : turn;
            if (turn > 0 && turn < leftTurn)
            {
                leftTurn = turn;
                leftWall = w;
                leftDir = e;
            }
            if (turn > 0 && 360f - turn < rightTurn)
            {
                rightTurn = 360f - turn;
                rightWall = w;
                rightDir = e;
            }
        }
        if (leftWall != null)
        {
            left = FacesCross(left, d, p - LeftOf(leftDir) * FaceOffset(leftWall, pointGUID, false), leftDir, left);
        }
        if (rightWall != null)
        {
            right = FacesCross(right, d, p + LeftOf(rightDir) * FaceOffset(rightWall, pointGUID, true), rightDir, right);
        }
    }

    static Vector2 LeftOf(Vector2 d)
    {
        return new Vector2(-d.y, d.x);
    }

    /// <summary>
    /// How far a wall's face on the left (leftSide) or right, seen from pointGUID along the wall,
    /// stands from its line: the thickness on the body's side (right of begin->end), else 0.
    /// </summary>
    static float FaceOffset(RoomWallDto wall, string pointGUID, bool leftSide)
    {
        return (wall.BeginPointGUID == pointGUID) != leftSide ? (float)wall.thickness : 0;
    }

    /// <summary>
    /// Where the line through a along da crosses the line through b along db; otherwise (parallel)
    /// the given fallback.
    /// </summary>
    static Vector2 FacesCross(Vector2 a, Vector2 da, Vector2 b, Vector2 db, Vector2 fallback)
    {
        float cross = da.x * db.y - da.y * db.x;
        if (Mathf.Abs(cross) < 0.0001f)
        {
            return fallback;
        }
        float t = ((b.x - a.x) * db.y - (b.y - a.y) * db.x) / cross;
        return a + da * t;
    }

    /// <summary>
    /// The middle of the wall's body at distance along its line from the begin point.
    /// </summary>
    public static Vector2 WallBodyPoint(RoomWallDto wall, float distance)
    {
        Vector2 begin = wall.MyBPV2(), dir = (wall.MyEPV2() - begin).normalized;
        return begin + dir * distance - LeftOf(dir) * ((float)wall.thickness / 2f);
    }

    /// <summary>
    /// The point of a wall distance plan units from its begin point, towards its end point.
    /// </summary>
    public static Vector2 GetDisStartPointLocation(string wallGUID, double distance)
    {
        RoomWallDto wall = GetWallDataByGUID(wallGUID);
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        return begin + (end - begin).normalized * (float)distance;
    }

    /// <summary>
    /// The walls of a room that are in the plan and not deleted.
    /// </summary>
    public List<RoomWallDto> getCurrentRoomAllWallData(RoomDto room)
    {
        List<RoomWallDto> walls = new List<RoomWallDto>();
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto wall = GetWallDataByGUID(guid);
            if (wall != null && wall.DeleteStatus == 0)
            {
                walls.Add(wall);
            }
        }
        return walls;
    }

    /// <summary>
    /// The room's outline cleared of what does not close it: its walls that are not deleted and
    /// whose both points are the room's, and its points that such walls join (at least two).
    /// </summary>
    public void clearInRoomPointAndWall(RoomDto room, out List<string> inRoomPoints, out List<string> inRoomWalls)
    {
        inRoomPoints = new List<string>();
        inRoomWalls = new List<string>();
        Dictionary<string, int> joins = new Dictionary<string, int>();
        foreach (RoomWallDto wall in getCurrentRoomAllWallData(room))
        {
            if (!room.PointGUIDList.Contains(wall.BeginPointGUID) || !room.PointGUIDList.Contains(wall.EndPointGUID))
            {
                continue;
            }
            inRoomWalls.Add(wall.gUID);
            foreach (string point in new[] { wall.BeginPointGUID, wall.EndPointGUID })
            {
                joins[point] = joins.ContainsKey(point) ? joins[point] + 1 : 1;
            }
        }
        foreach (string guid in room.PointGUIDList)
        {
            RoomPointDto point = GetPointDataByGUID(guid);
            if (point != null && point.DeleteStatus == 0 && joins.ContainsKey(guid) && joins[guid] >= 2 && !inRoomPoints.Contains(guid))
            {
                inRoomPoints.Add(guid);
            }
        }
    }

    /// <summary>
    /// The outline of a room (its points that are in the plan and not deleted).
    /// </summary>
    static List<Vector2> RoomOutline(RoomDto room)
    {
        List<Vector2> points = new List<Vector2>();
        foreach (string guid in room.PointGUIDList)
        {
            RoomPointDto point = GetPointDataByGUID(guid);
            if (point != null && point.DeleteStatus == 0)
            {
                points.Add(point.MyV2());
            }
        }
        return points;
    }

    /// <summary>
    /// Whether p is inside the polygon (even-odd rule; points on the outline may go either way).
    /// </summary>
    static bool InPolygon(List<Vector2> polygon, Vector2 p)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector2 a = polygon[i], b = polygon[j];
            if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// How many of the walls a ray from p crosses, along +x (alongX) or along +y.
    /// </summary>
    static int RayCrossings(List<string> wallGUIDs, Vector2 p, bool alongX, Dictionary<string, RoomPointDto> pointDic, Dictionary<string, RoomWallDto> wallDic)
    {
        int crossings = 0;
        if (!alongX)
        {
            p = new Vector2(p.y, p.x);
        }
        foreach (string guid in wallGUIDs)
        {
            RoomWallDto wall = null;
            if (wallDic != null)
            {
                wallDic.TryGetValue(guid, out wall);
            }
            else
            {
                wall = GetWallDataByGUID(guid);
            }
            if (wall == null || wall.DeleteStatus != 0)
            {
                continue;
            }
            RoomPointDto bp = null, ep = null;
            if (pointDic != null)
            {
                pointDic.TryGetValue(wall.BeginPointGUID, out bp);
                pointDic.TryGetValue(wall.EndPointGUID, out ep);
            }
            else
            {
                GetWallBeginAndEndPoint(wall, out bp, out ep);
            }
            if (bp == null || ep == null)
            {
                continue;
            }
            Vector2 a = bp.MyV2(), b = ep.MyV2();
            if (!alongX)
            {
                a = new Vector2(a.y, a.x);
                b = new Vector2(b.y, b.x);
            }
            if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
            {
                crossings++;
            }
        }
        return crossings;
    }

    /// <summary>
    /// Whether p is inside the room the walls enclose, by a ray along +x.
    /// </summary>
    public static bool GuidelinesRay_X(List<string> wallGUIDs, Vector2 p, Dictionary<string, RoomPointDto> pointDic, Dictionary<string, RoomWallDto> wallDic)
    {
        return RayCrossings(wallGUIDs, p, true, pointDic, wallDic) % 2 == 1;
    }

    /// <summary>
    /// Whether p is inside the room the walls enclose, by a ray along +y.
    /// </summary>
    public static bool GuidelinesRay_Y(List<string> wallGUIDs, Vector2 p, Dictionary<string, RoomPointDto> pointDic, Dictionary<string, RoomWallDto> wallDic)
    {
        return RayCrossings(wallGUIDs, p, false, pointDic, wallDic) % 2 == 1;
    }

    /// <summary>
    /// Whether p is outside the room the walls enclose.
    /// </summary>
    public static bool TriangleInPolygonOuter(List<string> wallGUIDs, Vector2 p)
    {
        return RayCrossings(wallGUIDs, p, true, null, null) % 2 == 0;
    }

    public static bool TriangleInPolygonOuterOtherV2(List<string> wallGUIDs, Vector2 p)
    {
        return TriangleInPolygonOuter(wallGUIDs, p);
    }

    /// <summary>
    /// Whether p is outside the polygon.
    /// </summary>
    public static bool isInPolygonOuterByVecs(List<Vector2> polygon, Vector2 p)
    {
        return !InPolygon(polygon, p);
    }

    /// <summary>
    /// Whether p is inside the polygon of points (not on its outline).
    /// </summary>
    public static bool contPoint2Polygon2(List<Vector2> points, Vector2 p, Dest.Math.Polygon2 polygon)
    {
        for (int i = 0; i < points.Count; i++)
        {
            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(points[i], points[(i + 1) % points.Count], p))
            {
                return false;
            }
        }
        return InPolygon(points, p);
    }

    /// <summary>
    /// The GUID of the room (not deleted) whose outline holds the plan point, or null.
    /// </summary>
    public static string GetLoactionInRoomInside(Vector2 p)
    {
        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus == 0 && InPolygon(RoomOutline(room), p))
            {
                return room.gUID;
            }
        }
        return null;
    }

    public static string GetLoactionInRoomInside_lantavia(Vector2 p)
    {
        return GetLoactionInRoomInside(p);
    }

    /// <summary>
    /// The smallest and the largest corner of the points' bounding box.
    /// </summary>
    public static void getLeftDownAndRightUpPoint(List<Vector2> points, out Vector2 leftDown, out Vector2 rightUp)
    {
        leftDown = new Vector2(float.MaxValue, float.MaxValue);
        rightUp = new Vector2(float.MinValue, float.MinValue);
        foreach (Vector2 p in points)
        {
            leftDown = new Vector2(Math.Min(leftDown.x, p.x), Math.Min(leftDown.y, p.y));
            rightUp = new Vector2(Math.Max(rightUp.x, p.x), Math.Max(rightUp.y, p.y));
        }
    }

    /// <summary>
    /// The points of a room, or of every room (not deleted) when room is null.
    /// </summary>
    static List<Vector2> RoomOrHousePoints(RoomDto room)
    {
        if (room != null)
        {
            return RoomOutline(room);
        }
        List<Vector2> points = new List<Vector2>();
        foreach (RoomDto r in currentProgramData.RoomList)
        {
            if (r != null && r.DeleteStatus == 0)
            {
                points.AddRange(RoomOutline(r));
            }
        }
        if (points.Count == 0)
        {
            foreach (RoomPointDto point in currentProgramData.PointList)
            {
                if (point != null && point.DeleteStatus == 0)
                {
                    points.Add(point.MyV2());
                }
            }
        }
        return points;
    }

    /// <summary>
    /// The length (x) and width (y) of the room's bounding box, in plan units.
    /// </summary>
    public static void GetRoomMaxLengthAndWidth(RoomDto room, out float maxLength, out float maxWidth)
    {
        Vector2 leftDown, rightUp;
        getLeftDownAndRightUpPoint(RoomOrHousePoints(room), out leftDown, out rightUp);
        maxLength = rightUp.x - leftDown.x;
        maxWidth = rightUp.y - leftDown.y;
    }

    /// <summary>
    /// The centre of the room's bounding box (the whole house when room is null); size is the
    /// larger side of the box, in plan units.
    /// </summary>
    public static Vector2 GetRoomCenter(RoomDto room, out float size)
    {
        Vector2 leftDown, rightUp;
        getLeftDownAndRightUpPoint(RoomOrHousePoints(room), out leftDown, out rightUp);
        size = Math.Max(rightUp.x - leftDown.x, rightUp.y - leftDown.y);
        return (leftDown + rightUp) / 2f;
    }

    /// <summary>
    /// The centre of the room's bounding box (the whole house when room is null), with half its
    /// height (midX), half its length along x (midY) and half its width along y (midZ), in plan
    /// units.
    /// </summary>
    public static Vector2 getRoomCenterAndMaxSize(RoomDto room, out float midX, out float midY, out float midZ)
    {
        float length, width, size;
        GetRoomMaxLengthAndWidth(room, out length, out width);
        midX = returnRoomHeight(room) * exceptNum / 2f;
        midY = length / 2f;
        midZ = width / 2f;
        return GetRoomCenter(room, out size);
    }

    /// <summary>
    /// The room's height in 3D units (metres): the house height of the solution, in metres (CreateCADdata
    /// takes it times 1000 for millimetres).
    /// </summary>
    public static float returnRoomHeight(RoomDto room)
    {
        return (float)currentProgramData.houseHeight;
    }

    /// <summary>
    /// The centre of a 3D wall face on the plan (plan units).
    /// </summary>
    static Vector2 FaceCenterOnPlan(GameObject face)
    {
        WallMeshInfo info = face.GetComponent<WallMeshInfo>();
        IEnumerable<Vector3> corners = info != null && info.points.Count > 0 ? info.points : (IEnumerable<Vector3>)face.GetComponent<MeshFilter>().mesh.vertices;
        Vector3 sum = Vector3.zero;
        int count = 0;
        foreach (Vector3 c in corners)
        {
            sum += face.transform.TransformPoint(c);
            count++;
        }
        return new Vector2(sum.x, sum.z) / count * exceptNum;
    }

    /// <summary>
    /// The room (not deleted, holding the wall) that a face of the wall's 3D object looks into, or
    /// null.
    /// </summary>
    public static RoomDto GetWallMeshInRoom(RoomWallDto wall, GameObject face)
    {
        if (wall == null || face == null)
        {
            return null;
        }
        Vector2 begin = wall.MyBPV2(), end = wall.MyEPV2();
        Vector2 mid = WallBodyPoint(wall, Vector2.Distance(begin, end) / 2f);
        Vector2 across = mid - (begin + end) / 2f;
        Vector2 faceSide = Vector2.Dot(FaceCenterOnPlan(face) - mid, across) > 0 ? across : across * -1f;
        Vector2 probe = mid + faceSide.normalized * ((float)wall.thickness / 2f + 1f);
        foreach (RoomDto room in currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus == 0 && room.WallGUIDList.Contains(wall.gUID) && InPolygon(RoomOutline(room), probe))
            {
                return room;
            }
        }
        return null;
    }

    /// <summary>
    /// The skirting line and the crown line of one face ("a" or "b") of a wall, named
    /// "wallGUID_side_tijiaoxian" and "wallGUID_side_dingxian" under their parents.
    /// </summary>
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID, string side, out GameObject tiJiaoXian, out GameObject dingXian)
    {
        tiJiaoXian = GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallGUID + "_" + side + "_tijiaoxian");
        dingXian = GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallGUID + "_" + side + "_dingxian");
    }

    /// <summary>
    /// The four corners of a 2D object's BoxCollider bounds on the plan (houseAnchor's space, in
    /// plan axes, a turned box's bounds): [0] (min x, min y), [1] (min x, max y), [2] (max x,
    /// min y), [3] (max x, max y), so 0-1, 1-3, 3-2 and 2-0 are its edges, 0-2 its size along the
    /// plan's x and 0-1 along its y, as ZFTools.ReCaculateFurnitureSize reads them.
    /// </summary>
    public static List<Vector2> get2DGObjBoxColliderFourCorners(GameObject obj)
    {
        Bounds bounds = obj.GetComponent<BoxCollider>().bounds;
        Vector2 min = GlobalObject.houseAnchor.transform.InverseTransformPoint(bounds.min);
        Vector2 max = GlobalObject.houseAnchor.transform.InverseTransformPoint(bounds.max);
        return new List<Vector2> { min, new Vector2(min.x, max.y), new Vector2(max.x, min.y), max };
    }

    /// <summary>
    /// The 2D item under a screen point: the front one, or, when the same place is tapped again,
    /// the next one behind it in turn. Null when no item is there.
    /// </summary>
    public static GameObject OverlapProductSuperstratum(Vector2 screenPos)
    {
        List<GameObject> stack = new List<GameObject>();
        RaycastHit[] hits = Physics.RaycastAll(GlobalObject.camera2D.ScreenPointToRay(screenPos));
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.CompareTag("Furniture") && !stack.Contains(hit.collider.gameObject))
            {
                stack.Add(hit.collider.gameObject);
            }
        }
        if (stack.Count == 0)
        {
            CancelOverlapProductSuperstratum();
            return null;
        }
        overlapIndex = Vector2.Distance(overlapTapPos, screenPos) < tapPointDistanceNum ? (overlapIndex + 1) % stack.Count : 0;
        overlapTapPos = screenPos;
        return stack[overlapIndex];
    }

    /// <summary>
    /// Forgets the last tap, so the next one takes the front item again.
    /// </summary>
    public static void CancelOverlapProductSuperstratum()
    {
        overlapTapPos = new Vector2(float.MinValue, float.MinValue);
        overlapIndex = 0;
    }

    /// <summary>
    /// Shows or hides the plan's points in 2D.
    /// </summary>
    public static void showOrHidden2DRoomPoint(bool show)
    {
        foreach (RoomPointDto point in currentProgramData.PointList)
        {
            GameObject obj = GetSubGameObjectBySubName(GlobalObject.houseAnchor, point.gUID);
            if (obj != null)
            {
                obj.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Switches the 3D view's scripts (CHouse3D, DrawWallSizeInfo) on or off; on, the 3D house is
    /// built from the current plan.
    /// </summary>
    public static void open3DScript()
    {
        Set3DScriptsEnabled(true);
        CHouse3D.cHouse3D.Create3DHouse();
    }

    public static void close3DScript()
    {
        Set3DScriptsEnabled(false);
    }

    static void Set3DScriptsEnabled(bool value)
    {
        if (CHouse3D.cHouse3D != null)
        {
            CHouse3D.cHouse3D.enabled = value;
        }
        if (DrawWallSizeInfo.current != null)
        {
            DrawWallSizeInfo.current.enabled = value;
        }
    }

    /// <summary>
    /// Turns the 3D camera's orbit (drag and pinch) on or off.
    /// </summary>
    public void set3DCameraTBOrbitEnabled(bool value)
    {
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
        {
            GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = value;
        }
    }

    /// <summary>
    /// Back in 2D, the room that was chosen in 3D is selected on the plan.
    /// </summary>
    public void setRender2DRoom(RoomDto room)
    {
        if (room != null && DrawRoomScript.drawRoomScript != null)
        {
            DrawRoomScript.drawRoomScript.TapSelectRoom(room);
        }
    }

    /// <summary>
    /// Tells the native app whether to show the group ("组合") button: only while items are
    /// multi-selected.
    /// </summary>
    public static void CheckZuHeBtnShowOrHidden()
    {
        NativeApp.Call("fnZuHeBtnShowOrHidden", shareMethods.isAddProductGroup && shareMethods.currentGroupObjs.Count > 1);
    }

    /// <summary>
    /// Tells the native app whether the batch texture change button applies: only in 3D.
    /// </summary>
    public void SetBatchChangeTexturesBtnStatus()
    {
        NativeApp.Call("fnSetBatchChangeTexturesBtnStatus", is3D);
    }

    /// <summary>
    /// Whether the signed-in customer's company is SolriTia (its rules apply), as the native app
    /// reported it.
    /// </summary>
    public bool curCompanyIsSolriTia()
    {
        return CSencesController.Instance != null && string.Equals(CSencesController.Instance.companyName, "SolriTia", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Whether products of this category only exist in 3D (curtains): they take no part in the
    /// plan's drawings and lights.
    /// </summary>
    public bool isOnlyCreateIn3D(int categoryID)
    {
        return onlyCreateIn3DCategorys.Contains(categoryID);
    }

    /// <summary>
    /// Whether the product is a wall painting (its catalogue sort is defaultPinHua).
    /// </summary>
    public bool CheckRoomProductIsPinHua(RoomProductDto product)
    {
        Products pro = product != null ? CSencesController.Instance.fnGetProducts(product.productID) : null;
        return pro != null && pro.proSort == ProduceSortList.defaultPinHua;
    }

    /// <summary>
    /// The 3D object of the column a product is mounted on, or null.
    /// </summary>
    public GameObject GetOnZhuZiMeshGObj(RoomProductDto product)
    {
        return string.IsNullOrEmpty(product.onZhuZiGUID) ? null : GetProduct3DGObj(product.onZhuZiGUID);
    }

    /// <summary>
    /// The front face (-z) of a column's bounds in world space: [0] bottom left, [1] top left,
    /// [2] top right, [3] bottom right.
    /// </summary>
    public List<Vector3> GetZhuZiMeshV3s(GameObject column)
    {
        Renderer renderer = column.GetComponentInChildren<Renderer>();
        Bounds b = renderer != null ? renderer.bounds : column.GetComponentInChildren<Collider>().bounds;
        Vector3 min = b.min, max = b.max;
        return new List<Vector3>
        {
            new Vector3(min.x, min.y, min.z),
            new Vector3(min.x, max.y, min.z),
            new Vector3(max.x, max.y, min.z),
            new Vector3(max.x, min.y, min.z)
        };
    }

    /// <summary>
    /// A texture resized to width x height (bilinear).
    /// </summary>
    public Texture2D ScaleTexture(Texture2D source, int width, int height)
    {
        return ZFTools.ScaleTexture(source, width, height);
    }

    /// <summary>
    /// The local file URL of a solution's file: file://persistentDataPath/Furnitures/programId/fileName.
    /// </summary>
    public static string ReturnChoosePath(string fileName, string programId)
    {
        return "file://" + Application.persistentDataPath + "/Furnitures/" + programId + "/" + fileName;
    }

    /// <summary>
    /// Writes the first length bytes to the file at path, making its folder.
    /// </summary>
    public static void CreateAssetsFile(string path, byte[] bytes, int length)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            stream.Write(bytes, 0, length);
        }
    }

    /// <summary>
    /// The default render lights: every one a new light (new GUID) with white colour, neutral
    /// temperature and the settings of its kind. Sizes are in mm, heights (marginFloor) in mm.
    /// </summary>
    static LightDto NewLight(string size, int angleX, double marginFloor, double brightness, int temperature)
    {
        LightDto light = new LightDto();
        light.productGUID = Guid.NewGuid().ToString();
        light.coordinate = "0_0";
        light.targetPointion = "0_0_0";
        light.size = size;
        light.color = "#FFFFFF";
        light.angleX = angleX;
        light.marginFloor = marginFloor;
        light.brightness = brightness;
        light.temperature = temperature;
        return light;
    }

    /// <summary>A window (area) light: a vertical panel that glows into the room.</summary>
    public static LightDto createDefaultWindowLight()
    {
        LightDto light = NewLight("1000_1000", 90, 1000, 4, 6500);
        light.isWindowsLight = true;
        return light;
    }

    /// <summary>A ceiling spotlight of a home, shining down from marginFloor.</summary>
    public static LightDto createDefaultXiDingDengSheDeng_Home(float marginFloor)
    {
        LightDto light = NewLight("100_100", -90, marginFloor, 3, 4000);
        light.SetLightDistribution = true;
        return light;
    }

    /// <summary>A spotlight on a feature wall of a home, shining down from marginFloor.</summary>
    public static LightDto createDefaultZaoXingQiangSheDeng_Home(float marginFloor)
    {
        LightDto light = NewLight("100_100", -90, marginFloor, 800, 4000);
        light.SetLightDistribution = true;
        return light;
    }

    /// <summary>A spotlight on a feature wall (plywood or paint scheme) with the given brightness.</summary>
    public static LightDto createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(float marginFloor, int brightness)
    {
        LightDto light = NewLight("100_100", -90, marginFloor, brightness, 4000);
        light.SetLightDistribution = true;
        return light;
    }

    /// <summary>A fill light (a small panel facing down) at marginFloor.</summary>
    public static LightDto createDefaultBuGuang(float marginFloor)
    {
        return NewLight("300_300", -90, marginFloor, 1, 5000);
    }

    /// <summary>A downlight set in the ceiling of a room roomHeight (mm) high.</summary>
    public static LightDto createDefaultTongDeng(int roomHeight)
    {
        LightDto light = NewLight("100_100", -90, roomHeight - 10, 2, 4000);
        light.SetLightDistribution = true;
        return light;
    }

    /// <summary>A spotlight shining down from marginFloor.</summary>
    public static LightDto createDefaultSheDeng(int marginFloor)
    {
        LightDto light = NewLight("100_100", -90, marginFloor, 3, 4000);
        light.SetLightDistribution = true;
        return light;
    }

    public void AddLogStrMessage(string message, bool isError = false)
    {
        WriteLog("Log.txt", message);
    }

    public void AddDiagnosisLogStrMessage(string message, bool isError = false)
    {
        WriteLog("Diagnosis.txt", message);
    }

    static void WriteLog(string fileName, string message)
    {
        File.AppendAllText(Path.Combine(Application.persistentDataPath, fileName), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
    }
}
