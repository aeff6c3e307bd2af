/*
 * Generates a room's automatic lighting: it rebuilds roomDto.addLightList, and usually
 * roomDto.sunDto, from the room's walls, windows, doors, holes and products under one of several
 * schemes (two Home schemes, an office scheme, and the plywood, paint and balance packages). Most
 * public entry points clear addLightList, refill the static allWallDic and allPointDic from
 * ShareMethods.currentProgramData, and pick a main window before calling the private helpers. Most
 * helpers read those two tables, so the refill has to come first. Each stage runs in its own
 * try/catch that discards the exception, so a failing stage keeps the lights it already added and
 * the next stage still runs. The ceiling stages share one approach: reduce the wall outline to its
 * corners, grid the room on their distinct x and y values, light the cells no wall crosses, and
 * merge lit cells that share an edge.
 */
using Dest.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member shown is static apart from the nested Region data holder. Working state lives in
/// the static wall, point and category collections below, which every call for every room reuses,
/// so a helper sees whatever the most recent entry point loaded into them.
/// </summary>
public class RenderLight : MonoBehaviour
{
    /// <summary>
    /// One rectangular grid cell during ceiling-light placement, with its four corners and the
    /// light or lights created for it. The overlap pass of each ceiling method compares the corner
    /// lists of two cells. When the cells share exactly one edge, it removes their lights and
    /// replaces both cells with one cell over their combined box.
    /// </summary>
    public class Region
    {
        /// <summary>
        /// Corners are stored in the order (x0,y0), (x0,y1), (x1,y0), (x1,y1). Cells are compared
        /// with List.Contains, which matches exact Vector2 values, so only corners taken from the
        /// same grid arrays ever match.
        /// </summary>
        public List<Vector2> Dots = new List<Vector2>();
        /// <summary>
        /// Holds the lights returned by calculationCeilLight_SolriTia2 or
        /// calculationCeilLight_PlywoodOrPaint. When the cell is merged, every entry is removed
        /// from roomDto.addLightList before the merged cell's lights are created.
        /// </summary>
        public List<LightDto> lights = new List<LightDto>();
        /// <summary>
        /// Only createDefCeilLinghtArea uses this field; it stores the single result of SetlightDto
        /// here. The default new LightDto is always replaced before a region is kept, because a
        /// region whose SetlightDto result is null is never added to the list.
        /// </summary>
        public LightDto light = new LightDto();
    }

    /// <summary>
    /// 仅有功能  计算 太阳 墙壁窗光晕  天花板灯光 筒灯 产品轮廓灯
    /// </summary>
    /// <param name="roomDto"></param>
    public static void setSolritia1ByHome(RoomDto roomDto)
    {
        // A null room returns before anything is touched, so the room's earlier lights and sun
        // stay as they were.
        if (roomDto == null)
            return;
        //全自动必须清空
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Emptying the list makes every run a full rebuild, so lights from an earlier run or
        // another scheme are dropped first. The room area computed next is the polygon area of the
        // room's points divided by exceptNum twice; createCeilLight_Home compares it with 15.
        roomDto.addLightList.Clear();
        //房间面积计算
        double roomArea = DrawRoomScript.drawRoomScript.
            shareMathD.PolygonAreas(ShareMethods.
            ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) /
            ShareMethods.exceptNum / ShareMethods.exceptNum;
        // The product categories treated as shape walls are fetched from CSencesController only
        // while the static list is still empty. The first call loads them and later calls for any
        // room reuse them; an empty answer from the controller means it is asked again next time.
        if (CSencesController.Instance != null && zaoXingQiangCategorys!=null && zaoXingQiangCategorys.Count == 0)
        {
            CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
        }
        // The wall and point tables are refilled from the whole program's WallList and PointList
        // on every run, not only from this room. The helpers below therefore see current data,
        // including walls and points that also border neighbouring rooms.
        if (allWallDic == null)
            allWallDic = new Dictionary<string, RoomWallDto>();
        allWallDic.Clear();
        if (allPointDic == null)
            allPointDic = new Dictionary<string, RoomPointDto>();
        allPointDic.Clear();
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            // Null entries are skipped, and when two walls share a GUID only the first one in
            // WallList is kept.
            if (wallDto == null || allWallDic.ContainsKey(wallDto.gUID) == true)
                continue;
            allWallDic.Add(wallDto.gUID, wallDto);
        }
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            // Points follow the same rule: nulls are skipped and the first occurrence of a GUID is
            // kept.
            if (pointDto == null || allPointDic.ContainsKey(pointDto.gUID) == true)
                continue;
            allPointDic.Add(pointDto.gUID, pointDto);
        }
        // The main window is the undeleted window with the largest product of the first and third
        // realSize parts; a tie goes to the window whose wall has the greater getWinDepth. It
        // stays null when the room has no window whose size parses, and the sun and door stages
        // then use their fallbacks.
        RoomWallWindowDto mainLight = null;
        float windowArea = 0;
        float mainLightDepth = 0;
        // Walls of this room are visited in WallGUIDList order. A GUID missing from the table, a
        // deleted wall, or a wall with an unknown endpoint is skipped, so its windows never
        // compete.
        foreach (string wallGuid in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGuid) == true)
                wallDto = allWallDic[wallGuid];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto temp in wallDto.WallWindowList)
                {
                    if (temp == null || temp.DeleteStatus == 1)
                        continue;
                    float relSize = 0;
                    // realSize must split on '_' into exactly three parts; the first and third are
                    // multiplied and the middle part is ignored. For "1500_240_1200" the score is
                    // 1,800,000. A window whose size does not parse is left out of the choice
                    // without an error.
                    string[] tempSizes = temp.realSize.Split('_');
                    float tempLength = 0, tempWidth = 0;
                    if (tempSizes.Length == 3
                        && float.TryParse(tempSizes[0], out tempLength)
                        && float.TryParse(tempSizes[2], out tempWidth))
                    {
                        relSize = tempLength * tempWidth;
                        // The depth depends only on the wall, so every window on one wall gets the
                        // same value. It is computed even when the window loses on area.
                        float depth = getWinDepth(roomDto, wallDto);
                        // The strict comparison keeps the earlier window when a later one is only
                        // equal. Windows of 1200 by 1500 and 1500 by 1200 both score 1,800,000 and
                        // fall through to the tie rule below.
                        if (relSize > windowArea)
                        {
                            windowArea = relSize;
                            mainLight = temp;
                            mainLightDepth = depth;
                        }
                        else if (relSize == windowArea)
                        {
                            // On equal area the deeper wall wins; if the depth is also equal, the
                            // first window found stays main.
                            if (mainLightDepth < depth)
                            {
                                windowArea = relSize;
                                mainLight = temp;
                                mainLightDepth = depth;
                            }
                        }
                    }
                }
            }
        }
        //计算太阳
        try
        {
            // The sun goes first because it needs only the main window and the tables. Like every
            // stage here, it has its own try/catch, so an exception inside it leaves the rest of
            // the run intact.
            createSun_Home(roomDto, mainLight);
        }
        catch (System.Exception ex)
        {

        }

        //筒灯
        List<Vector2> allWinPoint = new List<Vector2>();
        // createWinLight_Home assigns its out list at the start and fills it window by window. If
        // it throws midway, allWinPoint still holds the window points found so far.
        // createProLight_Home later skips product lights within 300 of these points.
        try
        {
            //墙壁窗
            createWinLight_Home(roomDto, out allWinPoint);
        }
        catch (System.Exception ex)
        {

        }
        // The main window is passed so that doors and holes positioned within 400 of it get no
        // light of their own.
        try
        {
            //墙壁门和洞
            createDoorHoleLight_Home(roomDto, mainLight);
        }
        catch (System.Exception ex)
        {

        }
        // Receives every ceiling-category product of the room from createCeilLight_Home.
        // createProLight_Home reads it to hang its large area lights under a ceiling product that
        // covers them. If the ceiling stage throws, the list holds only the products found before
        // the failure.
        List<RoomProductDto> allDiaoDing = new List<RoomProductDto>();
        // The ceiling stage gets the main window and the room area because together they set the
        // brightness of the lights it creates under large ceiling products.
        try
        {
            //天花板
            createCeilLight_Home(roomDto, mainLight, roomArea, out allDiaoDing);
        }
        catch (System.Exception ex)
        {

        }

        //产品轮廓
        Dictionary<string, List<RoomProductDto>> zaoXingQiang = new Dictionary<string, List<RoomProductDto>>();
        try
        {
            // The product stage runs last because it depends on the window points and ceiling
            // products collected by the two stages above.
            createProLight_Home(roomDto, allDiaoDing, allWinPoint, out zaoXingQiang);
        }
        catch (System.Exception ex)
        {

        }
    }
    /// <summary>
    /// 七屋2 方案  计算 太阳 墙壁窗光晕 天花板灯光
    /// </summary>
    /// <param name="roomDto"></param>
    public static void setSolritia2ByHome(RoomDto roomDto)
    {
        // Same null guard as setSolritia1ByHome: a null room leaves its existing lights and sun
        // untouched.
        if (roomDto == null)
            return;
        //全自动必须清空
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Clearing makes this scheme a full rebuild as well, dropping lights made by any earlier
        // run or scheme for this room.
        roomDto.addLightList.Clear();
        //房间面积计算
        double roomArea = DrawRoomScript.drawRoomScript.
            shareMathD.PolygonAreas(ShareMethods.
            ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) /
            ShareMethods.exceptNum / ShareMethods.exceptNum;
        // Shares the once-only category load with the other entry points, since
        // zaoXingQiangCategorys is a single static list.
        if (CSencesController.Instance != null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
        {
            CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
        }
        // The tables are refilled for the same reason as in setSolritia1ByHome.
        // createCeilLight_Solritia2 indexes them directly and throws on a missing wall or point
        // GUID, which ends only the ceiling stage.
        if (allWallDic == null)
            allWallDic = new Dictionary<string, RoomWallDto>();
        allWallDic.Clear();
        if (allPointDic == null)
            allPointDic = new Dictionary<string, RoomPointDto>();
        allPointDic.Clear();
        // As above, nulls are skipped and the first wall with a given GUID wins.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto == null || allWallDic.ContainsKey(wallDto.gUID) == true)
                continue;
            allWallDic.Add(wallDto.gUID, wallDto);
        }
        // Points are loaded under the same first-wins rule.
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (pointDto == null || allPointDic.ContainsKey(pointDto.gUID) == true)
                continue;
            allPointDic.Add(pointDto.gUID, pointDto);
        }
        // The main window is chosen by the same rule as in setSolritia1ByHome: the largest
        // first-times-third realSize product, with wall depth as the tie-break. In this scheme it
        // only steers the sun.
        RoomWallWindowDto mainLight = null;
        float windowArea = 0;
        float mainLightDepth = 0;
        foreach (string wallGuid in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGuid) == true)
                wallDto = allWallDic[wallGuid];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto temp in wallDto.WallWindowList)
                {
                    if (temp == null || temp.DeleteStatus == 1)
                        continue;
                    float relSize = 0;
                    // Only a three-part realSize is scored. The middle part is skipped here,
                    // although createWindowLight_SolriTia2 reads it as h.
                    string[] tempSizes = temp.realSize.Split('_');
                    float tempLength = 0, tempWidth = 0;
                    if (tempSizes.Length == 3
                        && float.TryParse(tempSizes[0], out tempLength)
                        && float.TryParse(tempSizes[2], out tempWidth))
                    {
                        relSize = tempLength * tempWidth;
                        // As before, the depth belongs to the wall, not to the individual window.
                        float depth = getWinDepth(roomDto, wallDto);
                        if (relSize > windowArea)
                        {
                            windowArea = relSize;
                            mainLight = temp;
                            mainLightDepth = depth;
                        }
                        else if (relSize == windowArea)
                        {
                            if (mainLightDepth < depth)
                            {
                                windowArea = relSize;
                                mainLight = temp;
                                mainLightDepth = depth;
                            }
                        }
                    }
                }
            }
        }
        //计算太阳
        try
        {
            // This scheme's sun uses angle 35, height 4000 and SunType 2 instead of the Home sun's
            // 60 and 8000. Its position is derived in the same way from the room centre and the
            // main window.
            createSun_SolriTia2(roomDto, mainLight);
        }
        catch (System.Exception ex)
        {

        }

        //筒灯
        List<Vector2> allWinPoint = new List<Vector2>();
        // Window stage of this scheme: one glow light per window with the reflection, window-light
        // and sky-light flags on. No secondary window light and no door or hole lights follow.
        try
        {
            //墙壁窗
            createWindowLight_SolriTia2(roomDto);
        }
        catch (System.Exception ex)
        {

        }
        // The ceiling stage builds grids of small area lights, one grid per free grid cell,
        // through calculationCeilLight_SolriTia2. No product-outline stage runs in this scheme.
        try
        {
            //天花板
            createCeilLight_Solritia2(roomDto);
        }
        catch (System.Exception ex)
        {

        }

        //产品轮廓
        Dictionary<string, List<RoomProductDto>> zaoXingQiang = new Dictionary<string, List<RoomProductDto>>();

    }

    #region 七屋1 造型墙
    /// <summary>
    /// 查找墙中点到其他墙的最大深度
    /// </summary>
    /// <param name="roomDto"></param>
    /// <param name="curWall"></param>
    /// <returns></returns>
    static float getWinDepth(RoomDto roomDto, RoomWallDto curWall)
    {
        // Measures how far the room reaches from the middle of curWall. For each other undeleted
        // wall of the room it asks GetVerticalIntersectionPoint for the foot from the midpoint
        // onto that wall, and keeps the longest distance reported as found. It returns 0 when
        // curWall has an unknown endpoint or no other wall yields a foot. It reads allWallDic and
        // allPointDic, so those must already be filled.
        RoomPointDto beginPointDto = null;
        if (allPointDic.ContainsKey(curWall.BeginPointGUID) == true)
            beginPointDto = allPointDic[curWall.BeginPointGUID];
        RoomPointDto endPointDto = null;
        if (allPointDic.ContainsKey(curWall.EndPointGUID) == true)
            endPointDto = allPointDic[curWall.EndPointGUID];
        if (beginPointDto == null || endPointDto == null)
            return 0;
        // Midpoint of the wall. If the foot onto the opposite wall of a 400 by 300 rectangle is
        // found, a window wall of length 400 gets depth 300, because the side walls lie at most
        // 200 from this point.
        Vector2 closestpoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(beginPointDto.MyV2(), endPointDto.MyV2());
        float maxDepth = 0;
        foreach (string wallGuid in roomDto.WallGUIDList)
        {
            // Walls are compared by GUID, so a repeated entry of curWall's GUID in WallGUIDList is
            // skipped as well.
            if (curWall.gUID == wallGuid)
                continue;
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGuid) == true)
                wallDto = allWallDic[wallGuid];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto b1 = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                b1 = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto e1 = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                e1 = allPointDic[wallDto.EndPointGUID];
            if (b1 == null || e1 == null)
                continue;

            bool suecss;
            Vector2 intersection = DrawRoomScript.drawRoomScript.shareMathD.
                GetVerticalIntersectionPoint(b1.MyV2(), e1.MyV2(), closestpoint, out suecss);
            // Only intersections marked successful count; if every wall fails, the depth stays 0.
            if (suecss && maxDepth < Vector2.Distance(intersection, closestpoint))
            {
                maxDepth = Vector2.Distance(intersection, closestpoint);
            }
        }
        return maxDepth;
    }

    /// <summary>
    /// Wall lookup by GUID, shared by all methods here. setSolritia1ByHome, setSolritia2ByHome and
    /// setDefaultByPlywoodOrPaint clear and refill it; everything else only reads it.
    /// UIAutoSetSun_PlywoodOrPaint outside home mode therefore sees the tables from the last
    /// refill.
    /// </summary>
    static Dictionary<string, RoomWallDto> allWallDic = new Dictionary<string, RoomWallDto>();
    /// <summary>
    /// Point lookup by GUID, filled alongside allWallDic; wall endpoints are resolved through it
    /// via BeginPointGUID and EndPointGUID.
    /// </summary>
    static Dictionary<string, RoomPointDto> allPointDic = new Dictionary<string, RoomPointDto>();

    /// <summary>
    /// Category IDs as strings, compared with categoryID + string.Empty. The entry points load them
    /// once from CSencesController, and they are used to skip or select shape-wall products.
    /// </summary>
    static List<string> zaoXingQiangCategorys = new List<string>();

    #region 墙壁窗部分
    /// <summary>
    /// Replaces roomDto.sunDto with a new home sun (new GUID on each call, angle 60, height 8000)
    /// and moves GlobalObject.lightRange under the room centre. The sun's coordinate starts along
    /// +x from the centre. When the main window and its wall resolve, the sun moves to the same
    /// distance from the centre in the direction of that window.
    /// </summary>
    static void createSun_Home(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = true;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;
        roomDto.sunDto.marginFloor = 8000;
        roomDto.sunDto.waiJing = 1;
        //这部分自动生成灯光
        roomDto.sunDto.SunType = 0;
        //计算房间中心点
        float roomSize = 0;
        // GetRoomCenter returns both the centre and the room size used for the sun distance below.
        Vector2 centerV2 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
        // Scene positions are plan coordinates divided by exceptNum; the range object sits just
        // below floor level, at y -0.010.
        GlobalObject.lightRange.transform.localPosition = new Vector3(
            centerV2.x / ShareMethods.exceptNum, -0.010f, centerV2.y / ShareMethods.exceptNum);
        float bor_temp = 0;
        // The sun offset uses whichever is larger: the room size from GetRoomCenter or the room
        // height times exceptNum. The sun is then placed 1.5 times that value along +x from the
        // centre.
        if (roomSize > ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum)
        {
            bor_temp = roomSize;
        }
        else
        {
            bor_temp = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum;
        }
        // The default coordinate string is "x_y". With centre (500, 300) and bor_temp 800, the sun
        // goes to x = 500 + 800 + 400, giving "1700_300".
        roomDto.sunDto.coordinate = (centerV2.x + bor_temp + (bor_temp / 2)).ToString() + "_" + centerV2.y;
        // Without a main window, or when its wall or endpoints are missing or deleted, the +x
        // position above is kept.
        if (mainLight != null)
        {
            RoomWallDto mainWall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID) == true)
                mainWall = allWallDic[mainLight.wallGUID];
            if (mainWall != null)
            {
                RoomPointDto beginPointDto = null;
                if (allPointDic.ContainsKey(mainWall.BeginPointGUID) == true)
                    beginPointDto = allPointDic[mainWall.BeginPointGUID];
                RoomPointDto endPointDto = null;
                if (allPointDic.ContainsKey(mainWall.EndPointGUID) == true)
                    endPointDto = allPointDic[mainWall.EndPointGUID];
                // Both endpoints must exist and have DeleteStatus 0; a deleted endpoint keeps the
                // default position.
                if (beginPointDto != null && endPointDto != null
                    && beginPointDto.DeleteStatus == 0 && endPointDto.DeleteStatus == 0)
                {
                    // The window point lies distanceFromStart along the wall from its begin point.
                    Vector2 winPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginPointDto.MyV2(), endPointDto.MyV2(),
                        (float)mainLight.distanceFromStart);
                    //vector2 转为vector3
                    Vector3 winV3 = new Vector3(winPoint.x, winPoint.y, 0);
                    Vector3 sunV3 = new Vector3(centerV2.x + bor_temp + (bor_temp / 2), centerV2.y, 0);
                    float sunToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), sunV3);
                    float winToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), winV3);
                    // The step winToCenter - sunToCenter is negative when the window is nearer the
                    // centre than the sun, and Vector3.MoveTowards then moves away from the
                    // centre. The result lies on the ray from the centre through the window, at
                    // the sun's distance. Example: centre (0,0), sun distance 1500, window at
                    // (0,400) gives a step of -1100, and the sun lands at (0,1500).
                    Vector3 temp = Vector3.MoveTowards(winV3, new Vector3(centerV2.x, centerV2.y, 0), winToCenter - sunToCenter);
                    roomDto.sunDto.coordinate = temp.x.ToString() + "_" + temp.y.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Adds two lights for every undeleted window on the room's walls: a main light at full window
    /// size and a secondary one at three-quarters size. They are placed at two of the points getp
    /// returns from the wall's begin point and the window point, with offset 20. Every window point
    /// is also returned through allWinPoint.
    /// </summary>
    static void createWinLight_Home(RoomDto roomDto, out List<Vector2> allWinPoint)
    {
        // Assigned first so the caller holds the list even if a later window throws.
        allWinPoint = new List<Vector2>();

        foreach (string s in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(s) == true)
                wallDto = allWallDic[s];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            // Walls without windows are skipped before any GameObject lookup.
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                GameObject wallGameObject = ShareMethods.getWallObjectByGUID(wallDto.gUID);
                GameObject wallNeiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_a");
                GameObject wallWaiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_b");

                bool wallNeiFlag = false;
                // wallNeiFlag is true when GetWallMeshInRoom places the wall's "wallmesh_a" child
                // in this very room; it decides the 180-degree turn of both lights below.
                RoomDto Nei = ShareMethods.GetWallMeshInRoom(wallDto, wallNeiGameObject);
                if (Nei != null && Nei.gUID == roomDto.gUID)
                {
                    wallNeiFlag = true;
                }
                foreach (RoomWallWindowDto dto in wallDto.WallWindowList)
                {
                    if (dto == null || dto.DeleteStatus == 1)
                        continue;
                    //墙产品
                    string[] tempWalls = dto.realSize.Split('_');
                    // float.Parse throws on a non-numeric part, and indexing throws when realSize
                    // has fewer than three parts. Either exception ends the whole window stage
                    // through the caller's catch, keeping the lights already added.
                    float l = float.Parse(tempWalls[0]);
                    float w = float.Parse(tempWalls[2]);

                    Vector2 winPoint = DrawRoomScript.drawRoomScript.
                        shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            beginPointDto.MyV2(), endPointDto.MyV2(), (float)dto.distanceFromStart);
                    // Recorded for every window before its lights are made, so createProLight_Home
                    // can keep product lights away from it.
                    allWinPoint.Add(winPoint);
                    //增加灯光
                    //（   ,的两端有2灯光
                    Vector2[] vectors = DrawRoomScript.drawRoomScript.shareMathD.
                        getp(beginPointDto.MyV2(), winPoint, 20f);
                    Vector2 light1 = Vector2.zero;
                    Vector2 light2 = Vector2.zero;
                    // The two lights take vectors[1] and vectors[2]. Which one gets the main light
                    // depends on whether either GuidelinesRay test passes, against this room's
                    // walls, for the midpoint of vectors[0] and vectors[1]. The main light always
                    // goes to light2 and the secondary one to light1.
                    if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic))
                    {
                        light1 = vectors[1];
                        light2 = vectors[2];
                    }
                    else
                    {
                        light1 = vectors[2];
                        light2 = vectors[1];
                    }
                    // Both lights keep the window's GUID in productGUID, linking them to the
                    // window rather than to a new product.
                    LightDto mainLight = ShareMethods.createDefaultWindowLight();
                    mainLight.productGUID = dto.gUID;
                    // The light faces 90 degrees left of its angle (a product's angle); when the
                    // wall's "wallmesh_b" side belongs to this room, it is turned 180 degrees so
                    // that it faces into the room.
                    if (wallNeiFlag)
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2());
                    }
                    else
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2()) + 180;
                    }
                    // Size is "length_width" from the first and third realSize parts, e.g.
                    // "1500_1200".
                    mainLight.size = l + "_" + w;
                    mainLight.coordinate = light2.x + "_" + light2.y;
                    // The light height is the window's marginFloor times the program Scale plus
                    // half its third size part, i.e. its centre height. With marginFloor 90, Scale
                    // 10 and w 1200, that is 900 + 600 = 1500.
                    mainLight.marginFloor = dto.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
                    // Longer windows get dimmer main lights: a length above 8000 gives 2, above
                    // 3000 gives 4, otherwise 6. A length of exactly 3000 still gets 6.
                    if (l > 8000)
                    {
                        mainLight.brightness = 2;
                    }
                    else if (l > 3000)
                    {
                        mainLight.brightness = 4;
                    }
                    else
                    {
                        mainLight.brightness = 6;
                    }
                    roomDto.addLightList.Add(mainLight);
                    // saveDefJsonStr is called only after every field is set, and only after the
                    // light is already in the room's list.
                    mainLight.saveDefJsonStr();

                    //量化光
                    LightDto otherLight = ShareMethods.createDefaultWindowLight();
                    // The secondary light is linked to the same window GUID and follows the same
                    // angle rule as the main one.
                    otherLight.productGUID = dto.gUID;
                    if (wallNeiFlag)
                    {
                        otherLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2());
                    }
                    else
                    {
                        otherLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2()) + 180;
                    }
                    // Three quarters of each dimension: a window of length 2000 and width 1600
                    // gives "1500_1200".
                    otherLight.size = ((l * 3) / 4) + "_" + ((w * 3) / 4);
                    otherLight.coordinate = light1.x + "_" + light1.y;
                    otherLight.marginFloor = dto.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
                    // The secondary light stays dim: 1 for windows longer than 3000, 2 otherwise.
                    if (l > 8000)
                    {
                        otherLight.brightness = 1;
                    }
                    else if (l > 3000)
                    {
                        otherLight.brightness = 1;
                    }
                    else
                    {
                        otherLight.brightness = 2;
                    }
                    roomDto.addLightList.Add(otherLight);
                    otherLight.saveDefJsonStr();
                }
            }
        }
    }

    /// <summary>
    /// Adds a pair of lights, one facing each side of the wall, for each qualifying door and hole
    /// of the room. An opening qualifies when it is at least 300 in both length and width, lets
    /// light pass (doors only), and lies more than 400 from the main window. Before any light is
    /// made, openings within 200 of each other are pruned so the smaller of a close pair loses.
    /// Doors are checked against neighbouring doors and every remaining hole; holes against
    /// neighbouring holes and the surviving doors.
    /// </summary>
    static void createDoorHoleLight_Home(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        //缩小
        Vector2 mainLightV2 = getDoorWinHoelV2(null, mainLight, null);
        // mainLightV2, computed just above, is Vector2.zero when mainLight is null, but the 400
        // check below only runs when a main window exists.
        List<RoomWallDoorDto> tempDoors = new List<RoomWallDoorDto>();
        List<RoomWallHoleDto> tempHoles = new List<RoomWallHoleDto>();
        //获取房间数据内全部门洞窗数据
        foreach (string s in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(s) == true)
                wallDto = allWallDic[s];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            //门
            if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
            {
                foreach (RoomWallDoorDto dto in wallDto.WallDoorList)
                {
                    // Doors that are null, deleted, or not marked RenderCanPassLight get no light.
                    if (dto == null || dto.DeleteStatus == 1 | dto.RenderCanPassLight != true)
                        continue;
                    //墙产品
                    string[] tempWalls = dto.realSize.Split('_');
                    float l = float.Parse(tempWalls[0]);
                    float w = float.Parse(tempWalls[2]);
                    // Openings smaller than 300 in the first or third realSize part are skipped,
                    // so a 250-wide door gets nothing.
                    if (l < 300 || w < 300)
                        continue;
                    if (mainLight != null)
                    {
                        Vector2 doorVector2 = getDoorWinHoelV2(dto, null, null);
                        // An opening within 400 of the main window's position is dropped; a door
                        // 350 from it gets no light.
                        if (Vector2.Distance(doorVector2, mainLightV2) > 400)
                        {
                            tempDoors.Add(dto);
                        }
                    }
                    else
                    {
                        tempDoors.Add(dto);
                    }
                }
            }
            //洞
            if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
            {
                foreach (RoomWallHoleDto dto in wallDto.WallHoleList)
                {
                    // Holes use the same filters as doors, except the RenderCanPassLight flag.
                    if (dto == null || dto.DeleteStatus == 1)
                        continue;
                    //墙产品
                    string[] tempWalls = dto.realSize.Split('_');
                    float l = float.Parse(tempWalls[0]);
                    float w = float.Parse(tempWalls[2]);
                    if (l < 300 || w < 300)
                        continue;
                    if (mainLight != null)
                    {
                        Vector2 holeVector2 = getDoorWinHoelV2(null, null, dto);
                        if (Vector2.Distance(holeVector2, mainLightV2) > 400)
                        {
                            tempHoles.Add(dto);
                        }
                    }
                    else
                    {
                        tempHoles.Add(dto);
                    }
                }
            }
        }

        //计算多个门重叠则去除一个
        for (int doorIndex = tempDoors.Count - 1; doorIndex >= 0; doorIndex--)
        {

            // Pruning walks the door list from its end, so RemoveAt on the current index never
            // shifts a door still to be visited. Each door is compared only with the doors
            // directly after and before it in list order (the order in which walls were collected)
            // and then with every hole. Once a door is removed, continue skips its remaining
            // checks.
            RoomWallDoorDto thisDoor = null;
            RoomWallDto thisWallDto = null;
            RoomPointDto beginPointDtoThis = null;
            RoomPointDto endPointDtoThis = null;
            RoomWallDoorDto nextDoor = null;
            RoomWallDto nextWallDto = null;
            RoomPointDto beginPointDtoNext = null;
            RoomPointDto endPointDtoNext = null;
            RoomWallDoorDto leftDoor = null;
            RoomWallDto leftWallDto = null;
            RoomPointDto beginPointDtoLeft = null;
            RoomPointDto endPointDtoLeft = null;
            thisDoor = tempDoors[doorIndex];
            // These direct indexers throw KeyNotFoundException if the door's wall or points are
            // not in the tables. The caller's catch then ends the door and hole stage before any
            // of its lights are made.
            thisWallDto = allWallDic[thisDoor.wallGUID];
            //开始 结束点
            beginPointDtoThis = allPointDic[thisWallDto.BeginPointGUID];
            endPointDtoThis = allPointDic[thisWallDto.EndPointGUID];
            // After an earlier removal, index + 1 already points at the door that followed the
            // removed one.
            if (doorIndex + 1 < tempDoors.Count)
            {
                nextDoor = tempDoors[doorIndex + 1];
                nextWallDto = allWallDic[nextDoor.wallGUID];
                beginPointDtoNext = allPointDic[nextWallDto.BeginPointGUID];
                endPointDtoNext = allPointDic[nextWallDto.EndPointGUID];
            }
            if (doorIndex > 0)
            {
                leftDoor = tempDoors[doorIndex - 1];
                leftWallDto = allWallDic[leftDoor.wallGUID];
                beginPointDtoLeft = allPointDic[leftWallDto.BeginPointGUID];
                endPointDtoLeft = allPointDic[leftWallDto.EndPointGUID];
            }

            // Each door's position and its area are compared with its neighbours: the first and
            // third realSize parts give the area.
            Vector2 thisVector2 = getDoorWinHoelV2(thisDoor, null, null);
            string[] thisDoorSize = thisDoor.realSize.Split('_');
            float thisL = float.Parse(thisDoorSize[0]);
            float thisW = float.Parse(thisDoorSize[2]);
            if (nextDoor != null)
            {
                Vector2 nextVector2 = getDoorWinHoelV2(nextDoor, null, null);
                // Only openings whose positions lie closer than 200 are treated as overlapping.
                if (Vector2.Distance(nextVector2, thisVector2) < 200)
                {
                    string[] nextDoorSize = nextDoor.realSize.Split('_');
                    float nextL = float.Parse(nextDoorSize[0]);
                    float nextW = float.Parse(nextDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    // GetCrossPoint reports whether the two walls cross, and where. On crossing
                    // walls, the sizes are compared only if one of the three Angle results below
                    // is 90 or less; otherwise both doors keep their lights.
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
                        beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
                        beginPointDtoNext.MyV2(), endPointDtoNext.MyV2(),
                        out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoNext.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), endPointDtoNext.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), beginPointDtoNext.MyV2()) <= 90)
                        {
                            // The smaller area loses. A 900 by 2100 door next to a 1200 by 2100
                            // one (1,890,000 against 2,520,000) is removed. With equal areas
                            // neither is removed.
                            if (thisL * thisW < nextL * nextW)
                            {
                                tempDoors.RemoveAt(doorIndex);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // When the walls do not cross, the area rule applies at once.
                        if (thisL * thisW < nextL * nextW)
                        {
                            tempDoors.RemoveAt(doorIndex);
                            continue;
                        }
                    }
                }
            }
            // The door before this one is checked the same way, so a door can be removed by either
            // neighbour.
            if (leftDoor != null)
            {
                Vector2 leftVector2 = getDoorWinHoelV2(leftDoor, null, null);
                if (Vector2.Distance(leftVector2, thisVector2) < 200)
                {
                    string[] leftDoorSize = leftDoor.realSize.Split('_');
                    float leftL = float.Parse(leftDoorSize[0]);
                    float leftW = float.Parse(leftDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
    beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
    beginPointDtoLeft.MyV2(), endPointDtoLeft.MyV2(),
    out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoLeft.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), endPointDtoLeft.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), beginPointDtoLeft.MyV2()) <= 90)
                        {
                            if (thisL * thisW < leftL * leftW)
                            {
                                tempDoors.RemoveAt(doorIndex);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (thisL * thisW < leftL * leftW)
                        {
                            tempDoors.RemoveAt(doorIndex);
                            continue;
                        }
                    }
                }
            }

            // The door is then compared with every hole still listed. The first larger hole within
            // 200 removes it, and break ends the hole scan.
            bool isSee = false;
            for (int holeIndex = tempHoles.Count - 1; holeIndex >= 0; holeIndex--)
            {
                RoomWallHoleDto nextHole = tempHoles[holeIndex];
                RoomWallDto nextWallDto1 = allWallDic[nextHole.wallGUID];
                RoomPointDto beginPointDtoNext1 = allPointDic[nextWallDto1.BeginPointGUID];
                RoomPointDto endPointDtoNext1 = allPointDic[nextWallDto1.EndPointGUID];
                Vector2 nextVector2 = getDoorWinHoelV2(null, null, nextHole);
                if (Vector2.Distance(nextVector2, thisVector2) < 200)
                {
                    string[] nextDoorSize = nextHole.realSize.Split('_');
                    float nextL = float.Parse(nextDoorSize[0]);
                    float nextW = float.Parse(nextDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
                            beginPointDtoNext1.MyV2(), endPointDtoNext1.MyV2(),
                            out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        // The three angle checks here take their points in a different order from
                        // the door-to-door checks above, with the current wall's end point first
                        // in the last two.
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoNext1.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            endPointDtoThis.MyV2(), beginPointDtoThis.MyV2(), beginPointDtoNext1.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            endPointDtoThis.MyV2(), beginPointDtoThis.MyV2(), endPointDtoNext1.MyV2()) <= 90)
                        {
                            if (thisL * thisW < nextL * nextW)
                            {
                                tempDoors.RemoveAt(doorIndex);
                                isSee = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (thisL * thisW < nextL * nextW)
                        {
                            tempDoors.RemoveAt(doorIndex);
                            isSee = true;
                            break;
                        }
                    }
                }
            }
            if (isSee)
            {
                continue;
            }
        }
        // Holes are pruned the same way, from the end of the list: against their list neighbours,
        // then against the doors that survived the door pass.
        for (int holeIndex = tempHoles.Count - 1; holeIndex >= 0; holeIndex--)
        {

            RoomWallHoleDto thisHole = null;
            RoomWallDto thisWallDto = null;
            RoomPointDto beginPointDtoThis = null;
            RoomPointDto endPointDtoThis = null;
            RoomWallHoleDto nextHole = null;
            RoomWallDto nextWallDto = null;
            RoomPointDto beginPointDtoNext = null;
            RoomPointDto endPointDtoNext = null;
            RoomWallHoleDto leftHole = null;
            RoomWallDto leftWallDto = null;
            RoomPointDto beginPointDtoLeft = null;
            RoomPointDto endPointDtoLeft = null;
            thisHole = tempHoles[holeIndex];
            thisWallDto = allWallDic[thisHole.wallGUID];
            //开始 结束点
            beginPointDtoThis = allPointDic[thisWallDto.BeginPointGUID];
            endPointDtoThis = allPointDic[thisWallDto.EndPointGUID];
            if (holeIndex + 1 < tempHoles.Count)
            {
                nextHole = tempHoles[holeIndex + 1];
                nextWallDto = allWallDic[nextHole.wallGUID];
                beginPointDtoNext = allPointDic[nextWallDto.BeginPointGUID];
                endPointDtoNext = allPointDic[nextWallDto.EndPointGUID];
            }
            if (holeIndex > 0)
            {
                leftHole = tempHoles[holeIndex - 1];
                leftWallDto = allWallDic[leftHole.wallGUID];
                beginPointDtoLeft = allPointDic[leftWallDto.BeginPointGUID];
                endPointDtoLeft = allPointDic[leftWallDto.EndPointGUID];
            }

            // A hole's position and area come from its own wall and realSize, as for doors.
            Vector2 thisVector2 = getDoorWinHoelV2(null, null, thisHole);
            string[] thisHoleSize = thisHole.realSize.Split('_');
            float thisL = float.Parse(thisHoleSize[0]);
            float thisW = float.Parse(thisHoleSize[2]);
            if (nextHole != null)
            {
                Vector2 nextVector2 = getDoorWinHoelV2(null, null, nextHole);
                if (Vector2.Distance(nextVector2, thisVector2) < 200)
                {
                    string[] nextDoorSize = nextHole.realSize.Split('_');
                    float nextL = float.Parse(nextDoorSize[0]);
                    float nextW = float.Parse(nextDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
                        beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
                        beginPointDtoNext.MyV2(), endPointDtoNext.MyV2(),
                        out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoNext.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), endPointDtoNext.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), beginPointDtoNext.MyV2()) <= 90)
                        {
                            if (thisL * thisW < nextL * nextW)
                            {
                                tempHoles.RemoveAt(holeIndex);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (thisL * thisW < nextL * nextW)
                        {
                            tempHoles.RemoveAt(holeIndex);
                            continue;
                        }
                    }
                }
            }
            if (leftHole != null)
            {
                Vector2 leftVector2 = getDoorWinHoelV2(null, null, leftHole);
                if (Vector2.Distance(leftVector2, thisVector2) < 200)
                {
                    string[] leftDoorSize = leftHole.realSize.Split('_');
                    float leftL = float.Parse(leftDoorSize[0]);
                    float leftW = float.Parse(leftDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
                        beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
                        beginPointDtoLeft.MyV2(), endPointDtoLeft.MyV2(),
                        out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoLeft.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), endPointDtoLeft.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(), beginPointDtoLeft.MyV2()) <= 90)
                        {
                            if (thisL * thisW < leftL * leftW)
                            {
                                tempHoles.RemoveAt(holeIndex);
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (thisL * thisW < leftL * leftW)
                        {
                            tempHoles.RemoveAt(holeIndex);
                            continue;
                        }
                    }
                }
            }

            bool isSee = false;
            // Every surviving door is scanned from the end; the first larger one within 200
            // removes the hole.
            for (int doorIndex = tempDoors.Count - 1; doorIndex >= 0; doorIndex--)
            {
                RoomWallDoorDto nextDoor = tempDoors[doorIndex];
                RoomWallDto nextWallDto1 = allWallDic[nextDoor.wallGUID];
                RoomPointDto beginPointDtoNext1 = allPointDic[nextWallDto1.BeginPointGUID];
                RoomPointDto endPointDtoNext1 = allPointDic[nextWallDto1.EndPointGUID];
                Vector2 nextVector2 = getDoorWinHoelV2(nextDoor, null, null);
                if (Vector2.Distance(thisVector2, nextVector2) < 200)
                {
                    string[] nextDoorSize = nextDoor.realSize.Split('_');
                    float nextL = float.Parse(nextDoorSize[0]);
                    float nextW = float.Parse(nextDoorSize[2]);
                    Vector2 v2 = Vector2.zero;
                    bool wallsCross = DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint(
                        beginPointDtoThis.MyV2(), endPointDtoThis.MyV2(),
                        beginPointDtoNext1.MyV2(), endPointDtoNext1.MyV2(),
                        out v2);
                    //是向量值非商值 
                    if (wallsCross)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.Angle(v2,
                            beginPointDtoThis.MyV2(), beginPointDtoNext1.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            endPointDtoThis.MyV2(), beginPointDtoThis.MyV2(), beginPointDtoNext1.MyV2()) <= 90
                            || DrawRoomScript.drawRoomScript.shareMathD.Angle(
                            endPointDtoThis.MyV2(), beginPointDtoThis.MyV2(), endPointDtoNext1.MyV2()) <= 90)
                        {
                            // Here a hole is removed when the nearby door has the larger area,
                            // as in the door pass above.
                            if (thisL * thisW < nextL * nextW)
                            {
                                tempHoles.RemoveAt(holeIndex);
                                isSee = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (thisL * thisW < nextL * nextW)
                        {
                            tempHoles.RemoveAt(holeIndex);
                            isSee = true;
                            break;
                        }
                    }
                }
            }
            if (isSee)
            {
                continue;
            }
        }
        //添加灯光
        for (int doorIndex = tempDoors.Count - 1; doorIndex >= 0; doorIndex--)
        {
            // Each remaining door gets two lights placed at the getp points from its wall's begin
            // point with offset 6. doorNei goes to light2 and doorWai to light1, chosen by the
            // GuidelinesRay tests as for windows.
            RoomWallDoorDto door = tempDoors[doorIndex];
            // The indexers again throw on a missing wall or point, ending the stage with only the
            // lights added so far.
            RoomWallDto theDoorWall = allWallDic[door.wallGUID];
            RoomPointDto theDoorWallBeginPoint = allPointDic[theDoorWall.BeginPointGUID];
            RoomPointDto theDoorWallEndPoint = allPointDic[theDoorWall.EndPointGUID];
            Vector2 v2 = getDoorWinHoelV2(door, null, null);
            string[] tempDoorSize = door.realSize.Split('_');
            float l = float.Parse(tempDoorSize[0]);
            float w = float.Parse(tempDoorSize[2]);
            // The offset here is 6, against 20 for the Home window lights, so door lights sit
            // closer to the wall.
            Vector2[] holeVector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(theDoorWallBeginPoint.MyV2(), v2, 6);
            Vector2 light1 = Vector2.zero;
            Vector2 light2 = Vector2.zero;
            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(holeVector2s[0], holeVector2s[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(holeVector2s[0], holeVector2s[1]), allPointDic, allWallDic))
            {
                light1 = holeVector2s[1];
                light2 = holeVector2s[2];
            }
            else
            {
                light1 = holeVector2s[2];
                light2 = holeVector2s[1];
            }
            // Each door light gets a new GUID, while the hole lights below reuse the hole's GUID.
            // The angle is the negated wall angle, unlike the window lights, and doorWai adds 180
            // to face the other way.
            LightDto doorNei = ShareMethods.createDefaultWindowLight();
            doorNei.productGUID = Guid.NewGuid().ToString();
            doorNei.angle = -DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(theDoorWallBeginPoint.MyV2(), theDoorWallEndPoint.MyV2());
            // Both lights are 200 smaller than the opening in each dimension: a 900 by 2100 door
            // gives "700_1900", and a door at the 300 minimum gives 100.
            doorNei.size = ((l - 200) + "_" + (w - 200));
            doorNei.coordinate = light2.x + "_" + light2.y;
            // The height is the opening's centre: marginFloor times Scale plus half its third size
            // part.
            doorNei.marginFloor = door.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
            // All door and hole lights use brightness 2, whatever their size.
            doorNei.brightness = 2;
            roomDto.addLightList.Add(doorNei);
            doorNei.saveDefJsonStr();

            //添加到外侧灯光
            LightDto doorWai = ShareMethods.createDefaultWindowLight();
            doorWai.productGUID = Guid.NewGuid().ToString();
            doorWai.angle = -DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(theDoorWallBeginPoint.MyV2(), theDoorWallEndPoint.MyV2()) + 180;
            doorWai.size = ((l - 200) + "_" + (w - 200));
            doorWai.coordinate = light1.x + "_" + light1.y;
            doorWai.marginFloor = door.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
            doorWai.brightness = 2;
            roomDto.addLightList.Add(doorWai);
            doorWai.saveDefJsonStr();
        }
        for (int holeIndex = tempHoles.Count - 1; holeIndex >= 0; holeIndex--)
        {
            // Holes get the same pair of lights as doors, computed the same way from their wall.
            RoomWallHoleDto hole = tempHoles[holeIndex];
            RoomWallDto theDoorWall = allWallDic[hole.wallGUID];
            RoomPointDto theDoorWallBeginPoint = allPointDic[theDoorWall.BeginPointGUID];
            RoomPointDto theDoorWallEndPoint = allPointDic[theDoorWall.EndPointGUID];
            Vector2 v2 = getDoorWinHoelV2(null, null, hole);
            string[] tempDoorSize = hole.realSize.Split('_');
            float l = float.Parse(tempDoorSize[0]);
            float w = float.Parse(tempDoorSize[2]);
            Vector2[] holeVector2s = DrawRoomScript.drawRoomScript.shareMathD.getp(theDoorWallBeginPoint.MyV2(), v2, 6);
            Vector2 light1 = Vector2.zero;
            Vector2 light2 = Vector2.zero;
            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(holeVector2s[0], holeVector2s[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(holeVector2s[0], holeVector2s[1]), allPointDic, allWallDic))
            {
                light1 = holeVector2s[1];
                light2 = holeVector2s[2];
            }
            else
            {
                light1 = holeVector2s[2];
                light2 = holeVector2s[1];
            }
            LightDto doorNei = ShareMethods.createDefaultWindowLight();
            // Both hole lights carry the hole's own GUID in productGUID, so two lights share one
            // GUID.
            doorNei.productGUID = hole.gUID;
            doorNei.angle = -DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(theDoorWallBeginPoint.MyV2(), theDoorWallEndPoint.MyV2());
            doorNei.size = ((l - 200) + "_" + (w - 200));
            doorNei.coordinate = light2.x + "_" + light2.y;
            doorNei.marginFloor = hole.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
            doorNei.brightness = 2;
            roomDto.addLightList.Add(doorNei);
            doorNei.saveDefJsonStr();

            //添加到外侧灯光
            LightDto doorWai = ShareMethods.createDefaultWindowLight();
            doorWai.productGUID = hole.gUID;
            doorWai.angle = -DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(theDoorWallBeginPoint.MyV2(), theDoorWallEndPoint.MyV2()) + 180;
            doorWai.size = ((l - 200) + "_" + (w - 200));
            doorWai.coordinate = light1.x + "_" + light1.y;
            doorWai.marginFloor = hole.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
            doorWai.brightness = 2;
            roomDto.addLightList.Add(doorWai);
            doorWai.saveDefJsonStr();

        }
    }

    /// <summary>
    /// Returns the point on an opening's wall at its distanceFromStart from the wall's begin point.
    /// Only one argument is used, checked in the order door, window, hole. Vector2.zero is returned
    /// when all are null, the wall GUID is empty or unknown, or an endpoint is missing; callers
    /// cannot tell that apart from a real point at the origin.
    /// </summary>
    static Vector2 getDoorWinHoelV2(RoomWallDoorDto _door, RoomWallWindowDto _win, RoomWallHoleDto _hole)
    {
        Vector2 center = Vector2.zero;
        string guid = null;
        float distance = 0;
        if (_door != null)
        {
            guid = _door.wallGUID;
            distance = (float)_door.distanceFromStart;
        }
        else if (_win != null)
        {
            guid = _win.wallGUID;
            distance = (float)_win.distanceFromStart;
        }
        else if (_hole != null)
        {
            guid = _hole.wallGUID;
            distance = (float)_hole.distanceFromStart;
        }
        if (!string.IsNullOrEmpty(guid))
        {

            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(guid) == true)
                wallDto = allWallDic[guid];
            if (wallDto != null)
            {
                RoomPointDto beginPointDto = null;
                if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                    beginPointDto = allPointDic[wallDto.BeginPointGUID];
                RoomPointDto endPointDto = null;
                if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                    endPointDto = allPointDic[wallDto.EndPointGUID];
                if (beginPointDto != null && endPointDto != null)
                {
                    center = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            beginPointDto.MyV2(), endPointDto.MyV2(), distance);
                }
            }
        }
        return center;
    }
    #endregion

    #region 天花板部分
    /// <summary>
    /// Collects every undeleted ceiling-category product of the room into allDiaoDing. Each one
    /// larger than 1500 in both length and width gets an area light inside it, 1000 smaller and
    /// just below it. When no product qualifies, the room gets the generated grid lights of
    /// createDefCeilLinghtArea instead.
    /// </summary>
    static void createCeilLight_Home(RoomDto roomDto, RoomWallWindowDto mainLight, double roomArea, out List<RoomProductDto> allDiaoDing)
    {
        allDiaoDing = new List<RoomProductDto>();
        //房屋内的灯光偏移线外多少
        bool isIsNew = true;
        // isIsNew stays true until one ceiling product qualifies for its own light; once one does,
        // the generated grid is suppressed.
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto diaoDing = ShareMethods.GetProductDataByGUID(guid);
            if (diaoDing == null || diaoDing.DeleteStatus == 1)
                continue;
            //找到最优化的吊灯位置
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                // Every ceiling product is recorded, including small ones and ones whose size
                // fails to parse.
                allDiaoDing.Add(diaoDing);
                float diaoDingLength = 0;
                float diaoDingWidth = 0;
                float diaoDingHeight = 0;
                string[] diaoDingSizes = diaoDing.realSize.Split('_');
                {
                    // All three size parts must parse, and both length and width must exceed 1500;
                    // a 1500 by 2000 product gets no light.
                    if (diaoDingSizes.Length == 3
                        && float.TryParse(diaoDingSizes[0], out diaoDingLength)
                        && float.TryParse(diaoDingSizes[1], out diaoDingWidth)
                        && float.TryParse(diaoDingSizes[2], out diaoDingHeight) && diaoDingLength > 1500 && diaoDingWidth > 1500)
                    {
                        isIsNew = false;
                        //创建一个吊灯
                        LightDto diaoding = ShareMethods.createDefaultWindowLight();
                        diaoding.angleX = 0;
                        diaoding.productGUID = Guid.NewGuid().ToString();
                        diaoding.angle = diaoDing.angle;
                        // The size is 1000 less in each direction: a 2400 by 3000 product gives
                        // "1400_2000".
                        diaoding.size = (diaoDingLength - 1000) + "_" + (diaoDingWidth - 1000);
                        diaoding.coordinate = diaoDing.coordinate;
                        // The light sits 50 below the product's underside: with marginFloor 280,
                        // Scale 10 and height 100, that is 2800 - 100 - 50 = 2650.
                        diaoding.marginFloor = diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 50;
                        // With a main window, the product's own area decides brightness: over 15
                        // gives 1, otherwise 2, so a 4000 by 4000 product (16) gets 1. Without a
                        // main window, the room area decides instead.
                        if (mainLight != null)
                        {
                            if (diaoDingLength / 1000f * (diaoDingWidth / 1000f) > 15)
                            {
                                diaoding.brightness = 1;
                            }
                            else
                            {
                                diaoding.brightness = 2;
                            }
                        }
                        else
                        {
                            if (roomArea > 15)
                            {
                                diaoding.brightness = 1;
                            }
                            else
                            {
                                diaoding.brightness = 2;
                            }
                        }
                        // Products the light must not affect: other ceiling-category products are
                        // never listed, downlights and ceiling lights always are, and any other
                        // product is listed when its top (height plus marginFloor times Scale)
                        // reaches the light's height. A product whose size or coordinate fails to
                        // parse is not listed.
                        diaoding.excludeList = new List<string>();
                        foreach (string guid1 in roomDto.RoomProductDtoGUIDList)
                        {
                            RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid1);
                            if (pro == null || pro.DeleteStatus == 1)
                                continue;
                            if (pro.categoryID == (int)ProduceSortList.defaultDiaoDing
                                || pro.categoryID == (int)ProduceSortList.defaultDiaoDengID)
                            {
                                continue;
                            }
                            else if (pro.categoryID == (int)ProduceSortList.defaultTongDeng
                                || pro.categoryID == (int)ProduceSortList.ceilLightID)
                            {
                                diaoding.excludeList.Add(pro.gUID);
                            }
                            else
                            {
                                string[] s1 = pro.realSize.Split('_');
                                string[] s2 = pro.coordinate.Split('_');
                                float l = 0, w = 0, h = 0, x = 0, y = 0;
                                if (float.TryParse(s1[0], out l) && float.TryParse(s1[1], out w) &&
                                    float.TryParse(s1[2], out h) && float.TryParse(s2[0], out x) &&
                                    float.TryParse(s2[1], out y))
                                {
                                    if (h + pro.marginFloor * ShareMethods.currentProgramData.Scale >= diaoding.marginFloor)
                                    {
                                        diaoding.excludeList.Add(pro.gUID);
                                    }
                                }
                            }
                        }
                        // Lights are added per qualifying product, so a room with two large
                        // ceiling products gets two.
                        roomDto.addLightList.Add(diaoding);
                        diaoding.saveDefJsonStr();
                    }

                }
            }
        }

        if (isIsNew)
        {
            // Runs only when no product got its own light.
            createDefCeilLinghtArea(roomDto);
        }

    }
    /// <summary>
    /// Builds ceiling area lights from the room outline when no large ceiling product exists. It
    /// finds the true corners of the wall polygon and grids the room on their distinct x and y
    /// values. Each cell no wall crosses gets one light over the whole cell, and a cell cut by a
    /// diagonal wall gets two quarter-cell lights. Finally, pairs of lit cells that share an edge
    /// are merged into one light.
    /// </summary>
    static void createDefCeilLinghtArea(RoomDto roomDto)
    {
        // The default light height is the room height times 1000 minus 50; a height of 2.8 gives
        // 2750.
        float maxfloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float maxH = 0;
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto diaoDing = ShareMethods.GetProductDataByGUID(guid);
            if (diaoDing == null || diaoDing.DeleteStatus == 1)
                continue;
            //找到最优化的吊灯位置
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                float diaoDingLength = 0;
                float diaoDingWidth = 0;
                float diaoDingHeight = 0;
                string[] diaoDingSizes = diaoDing.realSize.Split('_');
                {
                    // The tallest ceiling product decides the height, with the light 50 below its
                    // underside; with heights 100 and 300, only the 300 one counts. On equal
                    // heights the first product stays.
                    if (diaoDingSizes.Length == 3
                        && float.TryParse(diaoDingSizes[0], out diaoDingLength)
                        && float.TryParse(diaoDingSizes[1], out diaoDingWidth)
                        && float.TryParse(diaoDingSizes[2], out diaoDingHeight) && diaoDingHeight > maxH)
                    {
                        maxH = diaoDingHeight;
                        maxfloor = (float)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 50);
                    }
                }
            }
        }
        List<string> inPointList, inWallList;
        // clearInRoomPointAndWall supplies the points checked for merging below.
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out inPointList, out inWallList);
        int i = 0, j = 0, lineIndex = 0;
        List<RoomWallDto> wallDtos = ShareMethods.shareMethods.getCurrentRoomAllWallData(roomDto);
        // One begin-end pair per wall returned by getCurrentRoomAllWallData. Endpoints are
        // resolved with direct indexers, which throw when a point is missing.
        Vector2[][] wallLines = new Vector2[wallDtos.Count][];
        foreach (RoomWallDto wall in wallDtos)
        {
            Vector2 begin = allPointDic[wall.BeginPointGUID].MyV2();
            Vector2 end = allPointDic[wall.EndPointGUID].MyV2();
            wallLines[i] = new Vector2[] { begin, end };
            i++;
        }
        List<Vector2> outline = new List<Vector2>();
        List<Vector2[]> mergedLines = wallLines.ToList();
        // Corner reduction: for each point from inPointList, otherEnds[0] takes the far end of a
        // line that ends at it and otherEnds[1] the far end of a line that starts at it. A point
        // not on a straight run becomes an outline corner; otherwise its two lines are replaced by
        // one line between the neighbours. For points (0,0), (200,0), (400,0) on one straight
        // wall, (200,0) is dropped and the lines become (0,0)-(400,0).
        foreach (string temp in inPointList)
        {
            if (allPointDic.ContainsKey(temp))
            {
                RoomPointDto roomPoint = allPointDic[temp];
                Vector2 corner = roomPoint.MyV2();
                Vector2[] otherEnds = new Vector2[2];
                foreach (Vector2[] line in mergedLines)
                {
                    if (line.Contains(corner))
                    {
                        if (line[0] != corner)
                        {
                            otherEnds[0] = line[0];
                        }
                        else if (line[1] != corner)
                        {
                            otherEnds[1] = line[1];
                        }
                    }
                }
                Vector2[] neighbours = otherEnds.ToArray();
                // A point is kept as a corner only when ThreePointInLine reports the three points
                // as not collinear and the Angle value exceeds 1.
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(neighbours[0], neighbours[1], corner)
                    && DrawRoomScript.drawRoomScript.shareMathD.Angle(neighbours[0], neighbours[1], corner) > 1)
                {
                    outline.Add(corner);
                }
                else
                {
                    List<Vector2[]> pieces = new List<Vector2[]>();
                    foreach (Vector2[] line in mergedLines)
                    {
                        if (line.Contains(corner))
                        {
                            if (line.Contains(neighbours[0]) || line.Contains(neighbours[1]))
                            {
                                pieces.Add(line);
                            }
                        }
                    }
                    foreach (Vector2[] piece in pieces)
                    {
                        mergedLines.Remove(piece);
                    }
                    mergedLines.Add(new Vector2[] { neighbours[0], neighbours[1] });
                }
            }
        }
        wallLines = mergedLines.ToArray();
        // The distinct x and y values of the corners, sorted ascending, form the grid lines, and
        // vector[i][j] is the point (X[i], Z[j]). Distinctness here is exact equality, with no
        // tolerance.
        List<float> X_coordinates = new List<float>();
        List<float> Z_coordinates = new List<float>();
        foreach (Vector2 s in outline)
        {
            if (!X_coordinates.Contains(s.x))
            {
                X_coordinates.Add(s.x);
            }
            if (!Z_coordinates.Contains(s.y))
            {
                Z_coordinates.Add(s.y);
            }
        }
        X_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Z_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Vector2[][] vector = new Vector2[X_coordinates.Count][];
        //确定边
        i = 0;
        foreach (float tempX in X_coordinates)
        {
            List<Vector2> vs = new List<Vector2>();
            foreach (float tempY in Z_coordinates)
            {
                vs.Add(new Vector2(tempX, tempY));
            }
            vector[i] = vs.ToArray();
            i++;
        }

        // Area of the corner polygon, in the same squared units as the room area, plus 0.01. An
        // area of 15 or less gives brightness 2; more gives 1.
        float areaNum = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(outline.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        int brightness = 0;
        if (areaNum <= 15)
        {
            brightness = 2;
        }
        else
        {
            brightness = 1;
        }
        List<Region> regions = new List<Region>();
        //确认灯光是否能够放下
        i = 0;
        // Cells lie between consecutive grid lines, so k distinct x values and m distinct y values
        // give (k-1)(m-1) cells. A plain rectangle gives one cell; an L-shaped room gives four,
        // one of which lies outside the room.
        for (; i < vector.Length - 1; i++)
        {
            j = 0;
            for (; j < vector[i].Length - 1; j++)
            {
                Region region = new Region();
                //{temp[0],temp[1],temp[2],temp[3]} 轮廓内点
                List<Vector2> temp = new List<Vector2>();
                List<Vector2[]> tempLines = new List<Vector2[]>();
                temp.Add(vector[i][j]);
                temp.Add(vector[i][j + 1]);
                temp.Add(vector[i + 1][j]);
                temp.Add(vector[i + 1][j + 1]);
                tempLines.Add(new Vector2[] { vector[i][j], vector[i][j + 1] });
                tempLines.Add(new Vector2[] { vector[i + 1][j], vector[i + 1][j + 1] });
                tempLines.Add(new Vector2[] { vector[i][j], vector[i + 1][j] });
                tempLines.Add(new Vector2[] { vector[i][j + 1], vector[i + 1][j + 1] });
                List<Vector2[]> moreDots = new List<Vector2[]>();
                bool isAdd = true;
                lineIndex = 0;
                // Each wall line is checked against the cell. A line with both ends on cell
                // corners either runs along a cell edge (axis-aligned, ignored) or is a diagonal
                // through the cell, which gets the split lights and ends the scan. Any other line
                // is tested for crossings with the four cell edges.
                for (; lineIndex <= wallLines.Length - 1; lineIndex++)
                {
                    //如果轮廓内线2点均在shangpin点内
                    if (temp.Contains(wallLines[lineIndex][0])
                        && temp.Contains(wallLines[lineIndex][1]))
                    {
                        //判断线是否是竖直的或水平的 是 则不继续
                        if (wallLines[lineIndex][0].x == wallLines[lineIndex][1].x
                            || wallLines[lineIndex][0].y == wallLines[lineIndex][1].y)
                        {

                        }
                        else
                        {
                            //如果轮廓线  两边小于 房间线，则不继续查找其他（而是需要拓展）
                            float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]) / 2;
                            // Half spans of the cell. If the diagonal starts at the cell's (x0,y0)
                            // corner, the lights go to the centres of the (x0,y1) and (x1,y0)
                            // quarters, away from the diagonal; otherwise to the (x0,y0) and
                            // (x1,y1) quarters. For cell (0,0)-(400,200) with a diagonal from
                            // (0,0), the lights land at (100,150) and (300,50).
                            float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]) / 2;
                            //计算偏移 则此点设为灯光位置
                            if (wallLines[lineIndex].Contains(vector[i][j]))
                            {
                                //更换计算  因为方向发生变化 X a b  X Y 0 所以bor_temp*(1/2 变为垂直
                                Vector2 v2 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2 + long_temp);
                                SetlightDto(roomDto, v2, long_temp, bor_temp, brightness, maxfloor, 0);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2);
                                SetlightDto(roomDto, v3, long_temp, bor_temp, brightness, maxfloor, 0);
                            }
                            else
                            {
                                Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                                SetlightDto(roomDto, v1, long_temp, bor_temp, brightness, maxfloor, 0);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2 + long_temp);
                                SetlightDto(roomDto, v3, long_temp, bor_temp, brightness, maxfloor, 0);
                            }
                            // Split cells are not stored as regions, so their lights never take
                            // part in the merge below.
                            isAdd = false;
                            break;
                        }
                    }
                    else
                    {
                        List<Vector2> isSees = new List<Vector2>();
                        //遍历轮廓内线是否与轮廓线有碰 如果有碰则是否在房间线上 是则更换点位
                        foreach (Vector2[] edge in tempLines)
                        {
                            // Edges that touch an end of the wall line are not tested, so a wall
                            // that meets the cell only at a corner does not count.
                            if (edge.Contains(wallLines[lineIndex][0]) || edge.Contains(wallLines[lineIndex][1]))
                                continue;
                            Vector2 crossing = new Vector2();
                            int inter = DrawRoomScript.drawRoomScript.
                                    shareMathD.GetIntersections(
                                     edge[0],
                                     edge[1],
                                     wallLines[lineIndex][0],
                                      wallLines[lineIndex][1], out crossing);
                            if (inter == 1 && !isSees.Contains(crossing))
                            {
                                bool isAddCen = true;
                                foreach (Vector2 s in temp)
                                {
                                    // A crossing is discarded when its direction from the origin,
                                    // as given by normalized, equals that of one of the cell
                                    // corners.
                                    if (s.normalized == crossing.normalized)
                                    {
                                        isAddCen = false;
                                    }
                                }
                                if (isAddCen)
                                    isSees.Add(crossing);
                            }
                        }
                        if (isSees.Count > 0)
                        {
                            moreDots.Add(isSees.ToArray());
                        }
                    }
                }
                // Any counted crossing means a wall passes through the cell, and the cell gets no
                // light.
                if (moreDots.Count > 0)
                {
                    isAdd = false;
                }
                if (isAdd)
                {
                    // The full cell is lit. Width and length are the y and x spans, and
                    // SetlightDto receives them in that order.
                    float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]);
                    float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]);
                    Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                    // SetlightDto returns null when its ray tests fail at the cell centre, and
                    // such a cell is not stored for merging.
                    region.light = SetlightDto(roomDto, v1, long_temp, bor_temp, brightness, maxfloor, 0);
                    if (region.light != null)
                    {
                        region.Dots = temp;
                        regions.Add(region);
                    }
                }
            }
        }
        //确认灯光是否重叠
        i = 0;
        // Merge pass: duo collects the corners that belong to only one of the two cells. Cells
        // sharing an edge give 4, one shared corner gives 6, and disjoint cells give 8. For cells
        // (0,0)-(100,100) and (100,0)-(200,100), the shared corners (100,0) and (100,100) drop out
        // and the four outer corners remain.
        for (; i < regions.Count; i++)
        {
            j = 0;
            for (; j < regions.Count; j++)
            {
                if (i == j)
                    continue;
                List<Vector2> duo = new List<Vector2>();
                foreach (Vector2 v2 in regions[j].Dots)
                {
                    if (!regions[i].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                foreach (Vector2 v2 in regions[i].Dots)
                {
                    if (!regions[j].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                if (duo.Count == 4)
                {
                    // Both old lights are removed from the room before the light over the combined
                    // box is made.
                    roomDto.addLightList.Remove(regions[i].light);
                    roomDto.addLightList.Remove(regions[j].light);
                    Region region1 = new Region();
                    region1.Dots = duo;
                    Vector2 v1 = region1.Dots[0];
                    Vector2 v2 = region1.Dots[0];
                    // Finds the lower-left corner (v1) and the upper-right corner (v2) of the
                    // combined corners. In the example above these are (0,0) and (200,100), so the
                    // new light is centred at (100,50).
                    foreach (Vector2 temp in duo)
                    {
                        if (temp.x < v1.x)
                        {
                            v1 = new Vector2(temp.x, v1.y);
                        }
                        else if (temp.x > v2.x)
                        {
                            v2 = new Vector2(temp.x, v2.y);
                        }
                        if (temp.y < v1.y)
                        {
                            v1 = new Vector2(v1.x, temp.y);
                        }
                        else if (temp.y > v2.y)
                        {
                            v2 = new Vector2(v2.x, temp.y);
                        }
                    }
                    float long_temp = Vector2.Distance(new Vector2(0, v1.y), new Vector2(0, v2.y));
                    float bor_temp = Vector2.Distance(new Vector2(v1.x, 0), new Vector2(v2.x, 0));
                    Vector2 v3 = new Vector2(v1.x + bor_temp / 2, v1.y + long_temp / 2);
                    region1.light = SetlightDto(roomDto, v3, long_temp, bor_temp, brightness, maxfloor, 0);
                    // The merged cell is appended, so it can merge again with a further neighbour.
                    // i-- followed by break makes the outer loop revisit index i, which now holds
                    // another cell.
                    regions.RemoveAt(j);
                    regions.RemoveAt(i);
                    regions.Add(region1);
                    i--;
                    break;
                }
            }


        }
    }

    /// <summary>
    /// Adds one ceiling area light centred on centerV2 and returns it, or returns null and adds
    /// nothing when neither GuidelinesRay test passes for that point. The size string is each
    /// dimension times 10 minus 1000, truncated: length 200 and width 150 give "1000_500". Callers
    /// pass the cell's y span as width and its x span as length.
    /// </summary>
    static LightDto SetlightDto(RoomDto roomDto, Vector2 centerV2, float width, float length, double brightness, float marginFloor, int angleX = 0)
    {
        if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, centerV2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, centerV2, allPointDic, allWallDic))
        {
            LightDto tempDiaoDing = ShareMethods.createDefaultWindowLight();
            // angleX is 0 for the grid lights and 180 for the weak lights that
            // createCeilLight_Balance places under ceiling products.
            tempDiaoDing.angleX = angleX;
            tempDiaoDing.productGUID = Guid.NewGuid().ToString();
            tempDiaoDing.angle = 0;
            tempDiaoDing.size = ((int)(length * 10 - 1000)) + "_" + ((int)(width * 10 - 1000));
            tempDiaoDing.coordinate = centerV2.x + "_" + centerV2.y;
            tempDiaoDing.marginFloor = marginFloor;
            tempDiaoDing.brightness = brightness;
            // Same exclusion rules as for the product-shaped lights in createCeilLight_Home:
            // ceiling products never, downlights and ceiling lights always, other products when
            // their top reaches marginFloor.
            tempDiaoDing.excludeList = new List<string>();
            foreach (string guid in roomDto.RoomProductDtoGUIDList)
            {
                RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
                if (pro == null || pro.DeleteStatus == 1)
                    continue;
                if (pro.categoryID == (int)ProduceSortList.defaultDiaoDing
                    || pro.categoryID == (int)ProduceSortList.defaultDiaoDengID)
                {
                    continue;
                }
                else if (pro.categoryID == (int)ProduceSortList.defaultTongDeng
                    || pro.categoryID == (int)ProduceSortList.ceilLightID)
                {
                    tempDiaoDing.excludeList.Add(pro.gUID);
                }
                else
                {
                    string[] s1 = pro.realSize.Split('_');
                    string[] s2 = pro.coordinate.Split('_');
                    float l = 0, w = 0, h = 0, x = 0, y = 0;
                    if (float.TryParse(s1[0], out l) && float.TryParse(s1[1], out w) &&
                        float.TryParse(s1[2], out h) && float.TryParse(s2[0], out x) &&
                        float.TryParse(s2[1], out y))
                    {
                        if (h + pro.marginFloor * ShareMethods.currentProgramData.Scale >= tempDiaoDing.marginFloor)
                        {
                            tempDiaoDing.excludeList.Add(pro.gUID);
                        }
                    }
                }
            }
            roomDto.addLightList.Add(tempDiaoDing);
            tempDiaoDing.saveDefJsonStr();

            return tempDiaoDing;
        }
        return null;
    }
    #endregion

    #region 产品轮廓部分
    /// <summary>
    /// Adds lights derived from individual products. Downlight and ceiling-light products get a
    /// point light 50 below them. Other products qualify when they are under 1500 high, not
    /// shape-wall, not in the listed category set, and at least 300 from every window point. A
    /// footprint under 1 gets a point light at 2200; a footprint over 1.5 gets a 500 by 500 area
    /// light under the ceiling. Footprints between 1 and 1.5 get nothing.
    /// </summary>
    static void createProLight_Home(RoomDto roomDto,
        List<RoomProductDto> allDiaoDing,
        List<Vector2> allWinPoint,
        out Dictionary<string, List<RoomProductDto>> zaoXingQiang)
    {
        // Only an empty dictionary is produced here.
        zaoXingQiang =
            new Dictionary<string, List<RoomProductDto>>();
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
            if (pro == null || pro.DeleteStatus == 1)
                continue;

            string[] sizes = pro.realSize.Split('_');
            string[] cors = pro.coordinate.Split('_');
            float l = 0, w = 0, h = 0, x = 0, y = 0;
            // The size and coordinate must parse; a realSize or coordinate with too few parts
            // throws when indexed, ending this stage.
            if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
                && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
                && float.TryParse(cors[1], out y))
            {
                HouseGroupProduct tempGroupProduct = null;
                HouseGroupProduct tempLevelOneGroupProdcut = null;
                // For products inside a group, x and y are replaced by the x and y components of
                // the GameObject's position in houseAnchor's local space, if the object exists.
                GroupController.Instance.GetProductInGroupAndLevel1Group(pro.gUID, out tempGroupProduct, out tempLevelOneGroupProdcut);
                if (tempGroupProduct != null && tempLevelOneGroupProdcut != null)
                {
                    GameObject proGh = ShareMethods.GetProductGObj(pro.gUID, null);
                    if (proGh != null)
                    {
                        Vector3 proV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(proGh.transform.position);
                        x = proV3.x;
                        y = proV3.y;
                    }
                }
                // Shape-wall categories are skipped entirely here.
                if (zaoXingQiangCategorys.Contains(pro.categoryID + string.Empty))
                {
                    continue;
                }
                if (pro.categoryID == (int)ProduceSortList.defaultTongDeng ||
                    pro.categoryID == (int)ProduceSortList.ceilLightID)
                {
                    //筒灯 
                    LightDto neiDan = ShareMethods.createDefaultXiDingDengSheDeng_Home((float)(pro.marginFloor * ShareMethods.currentProgramData.Scale - h - 50));
                    neiDan.productGUID = Guid.NewGuid().ToString();
                    // The light uses the stored coordinate string, not the group-adjusted x and y.
                    neiDan.coordinate = pro.coordinate;
                    roomDto.addLightList.Add(neiDan);
                    neiDan.saveDefJsonStr();
                }
                else if (pro.categoryID != 1075 && pro.categoryID != 1080 && pro.categoryID != 1085
                    && pro.categoryID != 7350 && pro.categoryID != 1120 && pro.categoryID != 1020
                    && pro.categoryID != 1025 && pro.categoryID != 1030 && pro.categoryID != 22390
                    && pro.categoryID != 7341 && pro.categoryID != 1165 && pro.categoryID != 1170
                    && pro.categoryID != 7349 && pro.categoryID != 10030 && pro.categoryID != 10040
                    && pro.categoryID != 10140
                    //并判断是否使用不走光产品
                    && !ShareMethods.shareMethods.isOnlyCreateIn3D(pro.categoryID)
                    && !DrawRoomScript.drawRoomScript.floorShiPinCategorys.Contains(pro.categoryID + string.Empty))
                {
                    //离窗太近不创建
                    bool farFromWindows = true;
                    // A product within 300 of any recorded window point gets no light.
                    foreach (Vector2 winPoint in allWinPoint)
                    {
                        if (Vector2.Distance(winPoint, new Vector2(x, y)) < 300)
                        {
                            farFromWindows = false;
                            break;
                        }
                    }
                    //只创建吊灯位置
                    // 产品尺寸 小雨1平
                    if (h < 1500 && farFromWindows)
                    {
                        // Footprint in thousandths of each dimension: 800 by 900 gives 0.72 and a
                        // point light; 1200 by 1500 gives 1.8 and an area light; 1000 by 1200
                        // gives 1.2 and nothing.
                        if ((l / 1000f) * (w / 1000f) < 1)
                        {
                            LightDto neiDan2 = ShareMethods.createDefaultXiDingDengSheDeng_Home(2200);
                            neiDan2.productGUID = Guid.NewGuid().ToString();
                            neiDan2.coordinate = x + "_" + y;
                            roomDto.addLightList.Add(neiDan2);
                            neiDan2.saveDefJsonStr();
                        }
                        else if ((l / 1000f) * (w / 1000f) > 1.5)
                        {
                            LightDto diaoding = ShareMethods.createDefaultWindowLight();
                            diaoding.angleX = 0;
                            diaoding.productGUID = Guid.NewGuid().ToString();
                            diaoding.angle = 0;
                            diaoding.size = "500_500";
                            diaoding.brightness = 6;
                            diaoding.coordinate = x + "_" + y;
                            // The default height is just under the ceiling: room height times 1000
                            // minus 100.
                            diaoding.marginFloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 100;
                            if (allDiaoDing.Count > 0)
                            {
                                // The first ceiling product whose footprint rectangle makes
                                // TriangleInPolygonOuterOther return false for the product
                                // position sets the height to 100 below that product's underside.
                                foreach (RoomProductDto ss1 in allDiaoDing)
                                {
                                    string[] s1 = ss1.realSize.Split('_');
                                    string[] s2 = ss1.coordinate.Split('_');
                                    float l1 = 0, w1 = 0, h1 = 0, x1 = 0, y1 = 0;
                                    if (float.TryParse(s1[0], out l1) && float.TryParse(s1[1], out w1) &&
                                        float.TryParse(s1[2], out h1) && float.TryParse(s2[0], out x1) &&
                                        float.TryParse(s2[1], out y1))
                                    {
                                        List<Vector2> vectors = new List<Vector2>();
                                        // The rectangle extends half of each realSize dimension
                                        // divided by 10 around the ceiling product's coordinate; a
                                        // product 2400 long reaches 120 either side of x1.
                                        vectors.Add(new Vector2(x1 - l1 / 10 / 2, y1 - w1 / 10 / 2));
                                        vectors.Add(new Vector2(x1 + l1 / 10 / 2, y1 - w1 / 10 / 2));
                                        vectors.Add(new Vector2(x1 - l1 / 10 / 2, y1 + w1 / 10 / 2));
                                        vectors.Add(new Vector2(x1 + l1 / 10 / 2, y1 + w1 / 10 / 2));
                                        if (!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(vectors, new Vector2(x, y)))
                                        {
                                            diaoding.marginFloor = ss1.marginFloor * ShareMethods.currentProgramData.Scale - h1 - 100;
                                            break;
                                        }

                                    }
                                }
                            }
                            roomDto.addLightList.Add(diaoding);
                            diaoding.saveDefJsonStr();
                        }
                    }
                }
            }

        }
    }
    #endregion


    #region 墙壁部分
    /// <summary>
    /// For each long enough room wall without an active window, finds the stretches free of
    /// shape-wall products and openings. It places spotlights along them, aimed back at the wall,
    /// and skips spots above furniture. Lights are spaced evenly, about one per 100 of length.
    /// </summary>
    static void createWallLight_Home(RoomDto roomDto, Dictionary<string, List<RoomProductDto>> zaoXingQiang, RoomWallWindowDto mainLight, double roomArea)
    {
        // Guards against a wall GUID listed twice in WallGUIDList.
        List<string> visitedWalls = new List<string>();
        foreach (string wallGuid in roomDto.WallGUIDList)
        {
            if (visitedWalls.Contains(wallGuid))
                continue;
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGuid) == true)
                wallDto = allWallDic[wallGuid];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            //小于1米 不创建
            if (wallDto.WallLength() < 100)
                continue;
            // A wall with any undeleted window gets no wall lights.
            bool isSee = false;
            foreach (RoomWallWindowDto win in wallDto.WallWindowList)
            {
                if (win != null && win.DeleteStatus == 0)
                {
                    isSee = true;
                    break;
                }
            }
            if (isSee)
                continue;
            visitedWalls.Add(wallGuid);
            List<homeTempWall> homeTempWalls = new List<homeTempWall>();
            if (zaoXingQiang.ContainsKey(wallGuid))
            {
                //按照 距离 排序
                List<RoomProductDto> pros = zaoXingQiang[wallGuid];
                // Sorts the wall's shape-wall products by marginLeft in place, which also reorders
                // the list stored in the dictionary.
                for (int i = 0; i < pros.Count; i++)
                {
                    for (int j = i + 1; j < pros.Count; j++)
                    {
                        if (pros[i].marginLeft > pros[j].marginLeft)
                        {
                            RoomProductDto temp = pros[i];
                            pros[i] = pros[j];
                            pros[j] = temp;
                        }
                    }
                }
                //计算 产品的起点 - 产品的左偏移 - 产品的宽度 
                //计算 结果为一个LINE 开始点为 线段的开始点  结束点 为  结果点 - 宽度 
                //计算  以此类推至 线段结束点，使用其中宽度小于100的线段
                Vector2 tempShuxinaB = beginPointDto.MyV2();
                // tempShuxinaB marks where the next free stretch starts, beginning at the wall
                // start. Each product covers marginLeft plus or minus a twentieth of its length.
                // On a 500-long wall with one product at marginLeft 200 and length 1000, it covers
                // 150 to 250: stretch 0 to 150 is kept, and the tail 250 to 500 is added at the
                // last product.
                for (int i = 0; i < pros.Count; i++)
                {
                    RoomProductDto temp = pros[i];
                    string[] sizes = temp.realSize.Split('_');
                    string[] cors = temp.coordinate.Split('_');
                    float l = 0, w = 0, h = 0, x = 0, y = 0;
                    if (float.TryParse(sizes[0], out l) &&
                        float.TryParse(sizes[1], out w) &&
                        float.TryParse(sizes[2], out h) &&
                        float.TryParse(cors[0], out x) &&
                        float.TryParse(cors[1], out y))
                    {
                        if (temp.marginLeft - l / 2 / 10 > 0)
                        {
                            Vector2 sp = Vector2.MoveTowards(beginPointDto.MyV2(), endPointDto.MyV2(), (float)(temp.marginLeft - l / 2 / 10));
                            // Free stretches of 100 or less are dropped.
                            if (Vector2.Distance(tempShuxinaB, sp) > 100)
                                homeTempWalls.Add(new homeTempWall(tempShuxinaB, sp));
                        }
                        tempShuxinaB = Vector2.MoveTowards(beginPointDto.MyV2(), endPointDto.MyV2(), (float)(temp.marginLeft + l / 2 / 10));
                        // When a product's right edge lies beyond the wall, the scan stops and no
                        // tail stretch is added.
                        if (!DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(beginPointDto.MyV2(), endPointDto.MyV2(), tempShuxinaB))
                        {
                            break;
                        }
                    }
                    // The tail stretch to the wall end is added at the last product even if that
                    // product's size failed to parse.
                    if (i == pros.Count - 1)
                    {
                        homeTempWalls.Add(new homeTempWall(tempShuxinaB, endPointDto.MyV2()));
                    }

                }
            }
            else
            {
                // A wall without shape-wall products is one stretch from end to end.
                homeTempWalls.Add(new homeTempWall(beginPointDto.MyV2(), endPointDto.MyV2()));
            }
            //2021年1月20日17:07:50 灯光不能遮挡门窗 对于当前线段的门窗位置
            if (homeTempWalls.Count > 0)
            {
                // Stretches are then cut around doors, holes and windows on the wall. This happens
                // only when the wall has doors or holes; GetDoorWinListByWall fills the list of
                // openings.
                List<MyDoorWinInWall> thisWallDoorWins = null;
                if ((wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0) || (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0))
                {
                    //获取当前线段上全部的 门 洞 窗
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSingleMesh 5  ", false);
                    CHouse3D.cHouse3D.GetDoorWinListByWall(wallDto, out thisWallDoorWins, true);

                    // A copy is iterated because homeTempWalls changes inside the loop.
                    List<homeTempWall> tempTempWalls = new List<homeTempWall>(homeTempWalls);
                    for (int i = 0; i < tempTempWalls.Count; i++)
                    {
                        Vector2 startp = tempTempWalls[i].p1;
                        Vector2 endp = tempTempWalls[i].p2;
                        Vector2 nextStartSuz = tempTempWalls[i].p1;
                        bool isAddShen = false;
                        // For each opening whose centre lies on the stretch, the stretch is
                        // removed. The part from nextStartSuz to the opening's near edge is added
                        // if longer than 100, and nextStartSuz moves past the far edge. After the
                        // last opening, the remainder to the stretch end is added if any opening
                        // hit. Example: stretch 0 to 600, door centre at 300, length 900, half
                        // width 45, leaving 0 to 255 and 345 to 600.
                        foreach (MyDoorWinInWall mywin in thisWallDoorWins)
                        {
                            Vector2 winCenter = Vector2.zero;
                            string[] tempSizess = null;
                            float len = 0;
                            if (mywin._myDoor != null)
                            {
                                winCenter = getDoorWinHoelV2(mywin._myDoor, null, null);
                                tempSizess = mywin._myDoor.realSize.Split('_');
                                // The empty branches only read the opening's first size part into
                                // len; a failed parse leaves len at 0, so the opening cuts no
                                // width.
                                if (tempSizess.Length > 1 && float.TryParse(tempSizess[0], out len))
                                {

                                }
                            }
                            else if (mywin._myWin != null)
                            {
                                winCenter = getDoorWinHoelV2(null, mywin._myWin, null);
                                tempSizess = mywin._myWin.realSize.Split('_');
                                if (tempSizess.Length > 1 && float.TryParse(tempSizess[0], out len))
                                {

                                }
                            }
                            else if (mywin._myHole != null)
                            {
                                winCenter = getDoorWinHoelV2(null, null, mywin._myHole);
                                tempSizess = mywin._myHole.realSize.Split('_');
                                if (tempSizess.Length > 1 && float.TryParse(tempSizess[0], out len))
                                {

                                }
                            }
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(startp, endp, winCenter))
                            {
                                isAddShen = true;
                                //如果点相交 则去除当前项
                                homeTempWalls.Remove(tempTempWalls[i]);
                                //更换点位
                                float lengthTemp = Vector2.Distance(nextStartSuz, winCenter) - len / 2 / 10;
                                if (lengthTemp > 100)
                                {
                                    homeTempWalls.Add(new homeTempWall(nextStartSuz, Vector2.MoveTowards(nextStartSuz, winCenter, lengthTemp)));
                                }

                                nextStartSuz = Vector2.MoveTowards(startp, endp, Vector2.Distance(startp, winCenter) + len / 2 / 10);

                            }
                            if (mywin == thisWallDoorWins[thisWallDoorWins.Count - 1] && isAddShen)
                            {
                                homeTempWalls.Add(new homeTempWall(nextStartSuz, endp));
                            }

                        }
                    }

                }
            }
            foreach (homeTempWall temp in homeTempWalls)
            {
                //计算 线段长度 以灯光为   间隔  产生多个灯光 灯光 为1.2米间隔
                float length = Vector2.Distance(temp.p1, temp.p2);
                // index lights are spaced length / (index + 1) apart, with none at the ends. A
                // 420-long stretch gives 4 lights 84 apart; a stretch shorter than 50 gives none.
                int index = Mathf.RoundToInt(length / 100);

                //以10cm为单位寻找 合适的点位置
                //用于查找地面是否存在
                Vector2[] avatars = DrawRoomScript.drawRoomScript.shareMathD.getp(temp.p1, temp.p2, 25f);
                // Light positions come from the getp points at offset 25 and aim targets from
                // those at offset 5; the GuidelinesRay test below picks indices 0 and 1, or 3 and
                // 2, for both.
                Vector2[] avatars1 = DrawRoomScript.drawRoomScript.shareMathD.getp(temp.p1, temp.p2, 5f);

                Vector2 v1 = Vector2.zero;
                Vector2 v2 = Vector2.zero;
                Vector2 v21 = Vector2.zero;
                Vector2 v11 = Vector2.zero;
                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(avatars[0], avatars[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(avatars[0], avatars[1]), allPointDic, allWallDic))
                {
                    v1 = avatars[0];
                    v2 = avatars[1];
                    v21 = avatars1[0];
                    v11 = avatars1[1];
                }
                else
                {
                    v1 = avatars[3];
                    v2 = avatars[2];
                    v21 = avatars1[3];
                    v11 = avatars1[2];
                }

                for (int i = 0; i < index; i++)
                {
                    // Each light and its target move the same distance along their own pair of
                    // points.
                    Vector2 tempOneV2 = Vector2.MoveTowards(v1, v2, (length / ((float)index + 1)) * ((float)i + 1));
                    Vector2 tempTwoV2 = Vector2.MoveTowards(v21, v11, (length / ((float)index + 1)) * ((float)i + 1));
                    bool canPlace = true;
                    //向下 CreatModel 200 高度有碰撞就没灯光
                    RaycastHit[] hits = Physics.RaycastAll(new Vector3(tempOneV2.x / ShareMethods.exceptNum, ShareMethods.returnRoomHeight(roomDto), tempOneV2.y / ShareMethods.exceptNum), Vector3.down, 5);
                    if (hits.Length > 0)
                    {
                        foreach (RaycastHit rayHit in hits)
                        {
                            if (rayHit.transform.CompareTag("Furniture"))
                            {

                                FurnitureInfo3D info = rayHit.transform.GetComponent<FurnitureInfo3D>();
                                // Only furniture outside the ceiling and ceiling-lamp categories
                                // blocks a light, and only when the probe at height 2.2 under the
                                // light lies inside the hit MeshCollider's bounds.
                                if (info != null && info.myProSort != ProduceSortList.defaultDiaoDing
                                    && info.myProSort != ProduceSortList.defaultDiaoDengID
                                    && info.myProSort != ProduceSortList.defaultXiDingDengID)
                                {
                                    Vector3 probe = new Vector3(tempOneV2.x / ShareMethods.exceptNum, 2.2f, tempOneV2.y / ShareMethods.exceptNum);
                                    MeshCollider mesh = rayHit.transform.GetComponent<MeshCollider>();
                                    if (mesh != null)
                                    {
                                        GameObject hitObject = rayHit.transform.gameObject;
                                        Box3 tempBox3 = new Box3(new AAB3(mesh.bounds.min, mesh.bounds.max));
                                        if (tempBox3.Contains(probe))
                                        {
                                            canPlace = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (canPlace)
                    {
                        //创建一个灯光
                        LightDto ceilLightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_Home(2200);
                        // Brightness is 600 with a main window; otherwise 2500 when the room area
                        // exceeds 30, else 800.
                        if (mainLight != null)
                        {
                            ceilLightDto.brightness = 600;
                        }
                        else
                        {
                            //==============造型墙算法==============
                            if (roomArea > 30)
                            {
                                ceilLightDto.brightness = 2500;
                            }
                            else
                            {
                                ceilLightDto.brightness = 800;
                            }
                        }

                        ceilLightDto.productGUID = Guid.NewGuid().ToString();
                        ceilLightDto.coordinate = tempOneV2.x + "_" + tempOneV2.y;
                        // targetPointion is the aim point taken from the offset-5 pair.
                        ceilLightDto.targetPointion = tempTwoV2.x + "_" + tempTwoV2.y;
                        roomDto.addLightList.Add(ceilLightDto);
                        ceilLightDto.saveDefJsonStr();
                    }
                }
            }
        }
    }
    #endregion
    #endregion



    #region 七屋2方案

    /// <summary>
    /// SolriTia2 window glow: one light per undeleted window, using the same wallNeiFlag angle rule
    /// as createWinLight_Home, with reflection, window light and sky light enabled. No secondary
    /// light is created and nothing is returned.
    /// </summary>
    static void createWindowLight_SolriTia2(RoomDto roomDto)
    {
        foreach (string s in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(s) == true)
                wallDto = allWallDic[s];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                GameObject wallGameObject = ShareMethods.getWallObjectByGUID(wallDto.gUID);
                GameObject wallNeiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_a");
                GameObject wallWaiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_b");

                bool wallNeiFlag = false;
                RoomDto Nei = ShareMethods.GetWallMeshInRoom(wallDto, wallNeiGameObject);
                if (Nei != null && Nei.gUID == roomDto.gUID)
                {
                    wallNeiFlag = true;
                }
                foreach (RoomWallWindowDto dto in wallDto.WallWindowList)
                {
                    if (dto == null || dto.DeleteStatus == 1)
                        continue;
                    //墙产品
                    string[] tempWalls = dto.realSize.Split('_');
                    // All three realSize parts are parsed here; the middle one, h, sets how far
                    // from the wall the light points are taken.
                    float l = float.Parse(tempWalls[0]);
                    float h = float.Parse(tempWalls[1]);
                    float w = float.Parse(tempWalls[2]);

                    Vector2 winPoint = DrawRoomScript.drawRoomScript.
                        shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            beginPointDto.MyV2(), endPointDto.MyV2(), (float)dto.distanceFromStart);
                    //增加灯光
                    //（   ,的两端有2灯光
                    float tempMin = h / 10;
                    // The offset is h / 10, except that h below 10 gives 10: h 240 gives 24, h 50
                    // gives 5, and h 5 gives 10.
                    if (h < 10)
                        tempMin = 10;
                    Vector2[] vectors = DrawRoomScript.drawRoomScript.shareMathD.
                        getp(beginPointDto.MyV2(), winPoint, tempMin);
                    Vector2 light1 = Vector2.zero;
                    Vector2 light2 = Vector2.zero;
                    if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic))
                    {
                        light1 = vectors[1];
                        light2 = vectors[2];
                    }
                    else
                    {
                        light1 = vectors[2];
                        light2 = vectors[1];
                    }

                    // Unlike createWinLight_Home, this method sets no brightness, so the value
                    // from createDefaultWindowLight stays.
                    LightDto mainLight = ShareMethods.createDefaultWindowLight();
                    mainLight.productGUID = dto.gUID;
                    if (wallNeiFlag)
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2());
                    }
                    else
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2()) + 180;
                    }
                    mainLight.size = l + "_" + w;
                    mainLight.coordinate = light2.x + "_" + light2.y;
                    // Height is the window's centre, as in createWinLight_Home.
                    mainLight.marginFloor = dto.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
                    // 反射
                    mainLight.openAffectReflections = true;
                    // 默认开启窗光
                    mainLight.isWindowsLight = true;
                    // 默认开启天空光
                    mainLight.isSkyLight = true;

                    roomDto.addLightList.Add(mainLight);
                    mainLight.saveDefJsonStr();
                }
            }
        }
    }
    /// <summary>
    /// SolriTia2 sun: same placement as createSun_Home, but with angle 35, height 4000 and SunType
    /// 2. UIAutoSetSun_PlywoodOrPaint also calls it outside home mode when this package is
    /// selected.
    /// </summary>
    static void createSun_SolriTia2(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = true;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 35;
        roomDto.sunDto.marginFloor = 4000;
        roomDto.sunDto.waiJing = 1;
        //这部分自动生成灯光
        roomDto.sunDto.SunType = 2;
        // Type 2 together with this rps file marks the SolriTia2 sun; the UI path reuses it.
        roomDto.sunDto.rpsFileName = "SolriTia2.rps";
        //计算房间中心点
        float roomSize = 0;
        Vector2 centerV2 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
        GlobalObject.lightRange.transform.localPosition = new Vector3(
            centerV2.x / ShareMethods.exceptNum, -0.010f, centerV2.y / ShareMethods.exceptNum);
        float bor_temp = 0;
        // bor_temp is the larger of the room size and the room height times exceptNum; the default
        // position is 1.5 times that along +x from the centre.
        if (roomSize > ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum)
        {
            bor_temp = roomSize;
        }
        else
        {
            bor_temp = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum;
        }
        roomDto.sunDto.coordinate = (centerV2.x + bor_temp + (bor_temp / 2)).ToString() + "_" + centerV2.y;
        if (mainLight != null)
        {
            RoomWallDto mainWall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID) == true)
                mainWall = allWallDic[mainLight.wallGUID];
            if (mainWall != null)
            {
                RoomPointDto beginPointDto = null;
                if (allPointDic.ContainsKey(mainWall.BeginPointGUID) == true)
                    beginPointDto = allPointDic[mainWall.BeginPointGUID];
                RoomPointDto endPointDto = null;
                if (allPointDic.ContainsKey(mainWall.EndPointGUID) == true)
                    endPointDto = allPointDic[mainWall.EndPointGUID];
                if (beginPointDto != null && endPointDto != null
                    && beginPointDto.DeleteStatus == 0 && endPointDto.DeleteStatus == 0)
                {
                    Vector2 winPoint = DrawRoomScript.drawRoomScript.shareMathD.
                        GetPointByMarginSegmentBeginPointTo2D(
                        beginPointDto.MyV2(), endPointDto.MyV2(),
                        (float)mainLight.distanceFromStart);
                    //vector2 转为vector3
                    Vector3 winV3 = new Vector3(winPoint.x, winPoint.y, 0);
                    Vector3 sunV3 = new Vector3(centerV2.x + bor_temp + (bor_temp / 2), centerV2.y, 0);
                    float sunToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), sunV3);
                    float winToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), winV3);
                    // As in createSun_Home, the sun keeps its distance from the centre but takes
                    // the direction of the main window.
                    Vector3 temp = Vector3.MoveTowards(winV3, new Vector3(centerV2.x, centerV2.y, 0), winToCenter - sunToCenter);
                    roomDto.sunDto.coordinate = temp.x.ToString() + "_" + temp.y.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Ceiling lights of the SolriTia2 scheme. The outline and grid are built as in
    /// createDefCeilLinghtArea, but from inWallList, with coordinates within 1 merged and wall ends
    /// snapped onto the grid. Each free cell is filled with a grid of small lights by
    /// calculationCeilLight_SolriTia2. A diagonal cell gets one such grid, in the first quarter
    /// that passes the ray tests. Lit cells that share an edge are merged.
    /// </summary>
    static void createCeilLight_Solritia2(RoomDto roomDto)
    {
        // The height rule matches createDefCeilLinghtArea: 50 under the room height, or 50 under
        // the tallest ceiling product.
        float maxfloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float maxH = 0;
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto diaoDing = ShareMethods.GetProductDataByGUID(guid);
            if (diaoDing == null || diaoDing.DeleteStatus == 1)
                continue;
            //找到最优化的吊灯位置
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                float diaoDingLength = 0;
                float diaoDingWidth = 0;
                float diaoDingHeight = 0;
                string[] diaoDingSizes = diaoDing.realSize.Split('_');
                {
                    if (diaoDingSizes.Length == 3
                        && float.TryParse(diaoDingSizes[0], out diaoDingLength)
                        && float.TryParse(diaoDingSizes[1], out diaoDingWidth)
                        && float.TryParse(diaoDingSizes[2], out diaoDingHeight) && diaoDingHeight > maxH)
                    {
                        maxH = diaoDingHeight;
                        maxfloor = (float)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 50);
                    }
                }
            }
        }
        List<string> inPointList, inWallList;
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out inPointList, out inWallList);
        int i = 0, j = 0, lineIndex = 0;
        List<RoomWallDto> wallDtos = new List<RoomWallDto>();
        // Only walls listed in inWallList and present in the table are used; their endpoints are
        // looked up with indexers that throw when a point is missing.
        foreach (string guid in inWallList)
        {
            if (allWallDic.ContainsKey(guid))
            {
                RoomWallDto wall = allWallDic[guid];
                wallDtos.Add(wall);
            }
        }
        Vector2[][] wallLines = new Vector2[wallDtos.Count][];
        foreach (RoomWallDto wall in wallDtos)
        {
            Vector2 begin = allPointDic[wall.BeginPointGUID].MyV2();
            Vector2 end = allPointDic[wall.EndPointGUID].MyV2();
            wallLines[i] = new Vector2[] { begin, end };
            i++;
        }
        List<Vector2> outline = new List<Vector2>();
        List<Vector2[]> mergedLines = wallLines.ToList();
        // Same corner reduction as in createDefCeilLinghtArea: collinear points are merged out and
        // only true corners enter the outline.
        foreach (string temp in inPointList)
        {
            if (allPointDic.ContainsKey(temp))
            {
                RoomPointDto roomPoint = allPointDic[temp];
                Vector2 corner = roomPoint.MyV2();
                Vector2[] otherEnds = new Vector2[2];
                foreach (Vector2[] line in mergedLines)
                {
                    if (line.Contains(corner))
                    {
                        if (line[0] != corner)
                        {
                            otherEnds[0] = line[0];
                        }
                        else if (line[1] != corner)
                        {
                            otherEnds[1] = line[1];
                        }
                    }
                }
                Vector2[] neighbours = otherEnds.ToArray();
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(neighbours[0], neighbours[1], corner)
                    && DrawRoomScript.drawRoomScript.shareMathD.Angle(neighbours[0], neighbours[1], corner) > 1)
                {
                    outline.Add(corner);
                }
                else
                {
                    List<Vector2[]> pieces = new List<Vector2[]>();
                    foreach (Vector2[] line in mergedLines)
                    {
                        if (line.Contains(corner))
                        {
                            if (line.Contains(neighbours[0]) || line.Contains(neighbours[1]))
                            {
                                pieces.Add(line);
                            }
                        }
                    }
                    foreach (Vector2[] piece in pieces)
                    {
                        mergedLines.Remove(piece);
                    }
                    mergedLines.Add(new Vector2[] { neighbours[0], neighbours[1] });
                }
            }
        }
        wallLines = mergedLines.ToArray();
        List<float> X_coordinates = new List<float>();
        List<float> Z_coordinates = new List<float>();
        foreach (Vector2 s in outline)
        {
            if (!X_coordinates.Contains(s.x))
            {
                // A value within 1 of one already kept is dropped, and the first one seen wins: xs
                // 0, 0.4 and 300 keep 0 and 300.
                bool isRong = true;
                foreach (float kept in X_coordinates)
                {
                    if (Mathf.Abs(kept - s.x) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    X_coordinates.Add(s.x);
            }
            if (!Z_coordinates.Contains(s.y))
            {
                bool isRong = true;
                foreach (float kept in Z_coordinates)
                {
                    if (Mathf.Abs(kept - s.y) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    Z_coordinates.Add(s.y);
            }
        }
        X_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Z_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Vector2[][] vector = new Vector2[X_coordinates.Count][];
        //除去近线的点
        for (int ki = 0; ki <= wallLines.Length - 1; ki++)
        {
            // Wall ends within 1 of a kept grid value are moved onto it, so (0.4, 200) becomes (0,
            // 200) and the exact matches against cell corners below still hit. This writes into
            // the line arrays themselves.
            bool isx1 = true, isx2 = true, isz1 = true, isz2 = true;
            foreach (float temp in X_coordinates)
            {
                if (isx1)
                {
                    if (Mathf.Abs(temp - wallLines[ki][0].x) < 1)
                    {
                        wallLines[ki][0] = new Vector2(temp, wallLines[ki][0].y);
                        isx1 = false;

                    }
                }
                if (isx2)
                {
                    if (Mathf.Abs(temp - wallLines[ki][1].x) < 1)
                    {
                        wallLines[ki][1] = new Vector2(temp, wallLines[ki][1].y);
                        isx2 = false;
                    }
                }
                if (!isx1 && !isx2)
                    break;
            }
            foreach (float temp in Z_coordinates)
            {
                if (isz1)
                {
                    if (Mathf.Abs(temp - wallLines[ki][0].y) < 1)
                    {
                        wallLines[ki][0] = new Vector2(wallLines[ki][0].x, temp);
                        isz1 = false;

                    }
                }
                if (isz2)
                {
                    if (Mathf.Abs(temp - wallLines[ki][1].y) < 1)
                    {
                        wallLines[ki][1] = new Vector2(wallLines[ki][1].x, temp);
                        isz2 = false;
                    }
                }
                if (!isz1 && !isz2)
                    break;
            }
        }
        //确定边
        i = 0;
        foreach (float tempX in X_coordinates)
        {
            List<Vector2> vs = new List<Vector2>();
            foreach (float tempY in Z_coordinates)
            {
                vs.Add(new Vector2(tempX, tempY));
            }
            vector[i] = vs.ToArray();
            i++;
        }
        List<Region> regions = new List<Region>();
        //确认灯光是否能够放下
        i = 0;
        // Each pair of neighbouring grid lines in x and y bounds one candidate cell.
        for (; i < vector.Length - 1; i++)
        {
            j = 0;
            for (; j < vector[i].Length - 1; j++)
            {
                Region region = new Region();
                //{temp[0],temp[1],temp[2],temp[3]} 轮廓内点
                List<Vector2> temp = new List<Vector2>();
                List<Vector2[]> tempLines = new List<Vector2[]>();
                temp.Add(vector[i][j]);
                temp.Add(vector[i][j + 1]);
                temp.Add(vector[i + 1][j]);
                temp.Add(vector[i + 1][j + 1]);
                tempLines.Add(new Vector2[] { vector[i][j], vector[i][j + 1] });
                tempLines.Add(new Vector2[] { vector[i + 1][j], vector[i + 1][j + 1] });
                tempLines.Add(new Vector2[] { vector[i][j], vector[i + 1][j] });
                tempLines.Add(new Vector2[] { vector[i][j + 1], vector[i + 1][j + 1] });
                List<Vector2[]> moreDots = new List<Vector2[]>();
                bool isAdd = true;
                lineIndex = 0;
                for (; lineIndex <= wallLines.Length - 1; lineIndex++)
                {
                    //如果轮廓内线2点均在shangpin点内
                    if (temp.Contains(wallLines[lineIndex][0])
                        && temp.Contains(wallLines[lineIndex][1]))
                    {
                        //判断线是否是竖直的或水平的 是 则不继续
                        if (wallLines[lineIndex][0].x == wallLines[lineIndex][1].x
                            || wallLines[lineIndex][0].y == wallLines[lineIndex][1].y)
                        {

                        }
                        else
                        {
                            //如果轮廓线  两边小于 房间线，则不继续查找其他（而是需要拓展）
                            float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]) / 2;
                            float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]) / 2;
                            //计算偏移 则此点设为灯光位置
                            if (wallLines[lineIndex].Contains(vector[i][j]))
                            {
                                //更换计算  因为方向发生变化 X a b  X Y 0 所以bor_temp*(1/2 变为垂直
                                Vector2 v2 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2 + long_temp);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2);
                                // Only the first quarter that passes either ray test is filled;
                                // when neither passes, the cell gets nothing. These lights are not
                                // stored in a region and are never merged.
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v2, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_SolriTia2(roomDto,v2, long_temp, bor_temp, maxfloor,outline);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline);
                                }

                            }
                            else
                            {
                                Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2 + long_temp);
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v1, allPointDic, allWallDic))
                                {
                                    List<LightDto> dil1 = calculationCeilLight_SolriTia2(roomDto, v1, long_temp, bor_temp, maxfloor, outline);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    List<LightDto> dil3 = calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline);
                                }

                            }
                            isAdd = false;
                            break;
                        }
                    }
                    else
                    {
                        // Crossings are counted as in createDefCeilLinghtArea; any counted
                        // crossing rejects the cell.
                        List<Vector2> isSees = new List<Vector2>();
                        //遍历轮廓内线是否与轮廓线有碰 如果有碰则是否在房间线上 是则更换点位
                        foreach (Vector2[] edge in tempLines)
                        {
                            if (edge.Contains(wallLines[lineIndex][0]) || edge.Contains(wallLines[lineIndex][1]))
                                continue;
                            Vector2 crossing = new Vector2();
                            int inter = DrawRoomScript.drawRoomScript.
                                    shareMathD.GetIntersections(
                                     edge[0],
                                     edge[1],
                                     wallLines[lineIndex][0],
                                      wallLines[lineIndex][1], out crossing);
                            if (inter == 1 && !isSees.Contains(crossing))
                            {
                                bool isAddCen = true;
                                foreach (Vector2 s in temp)
                                {
                                    if (s.normalized == crossing.normalized)
                                    {
                                        isAddCen = false;
                                    }
                                }
                                if (isAddCen)
                                    isSees.Add(crossing);
                            }
                        }
                        if (isSees.Count > 0)
                        {
                            moreDots.Add(isSees.ToArray());
                        }
                    }
                }
                if (moreDots.Count > 0)
                {
                    isAdd = false;
                }
                if (isAdd)
                {
                    float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]);
                    float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]);
                    Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                    // The returned list may be empty when every small light falls outside the
                    // outline; the cell is then not stored.
                    region.lights = calculationCeilLight_SolriTia2(roomDto, v1, long_temp, bor_temp, maxfloor, outline);
                    if (region.lights.Count>0)
                    {
                        region.Dots = temp;
                        regions.Add(region);
                    }
                }
            }
        }
        //确认灯光是否重叠
        i = 0;
        for (; i < regions.Count; i++)
        {
            j = 0;
            for (; j < regions.Count; j++)
            {
                if (i == j)
                    continue;
                List<Vector2> duo = new List<Vector2>();
                foreach (Vector2 v2 in regions[j].Dots)
                {
                    if (!regions[i].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                foreach (Vector2 v2 in regions[i].Dots)
                {
                    if (!regions[j].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                if (duo.Count == 4)
                {
                    // The lights of both cells are removed from the room; regions[i].lights is
                    // extended in place to hold both sets.
                    List<LightDto> lightDtos = regions[i].lights;
                    lightDtos.AddRange(regions[j].lights);
                    foreach (LightDto l in lightDtos)
                    {
                        roomDto.addLightList.Remove(l);
                    }
                    Region region1 = new Region();
                    region1.Dots = duo;
                    Vector2 v12 = region1.Dots[0];
                    Vector2 v22 = region1.Dots[0];
                    foreach (Vector2 temp in duo)
                    {
                        if (temp.x < v12.x)
                        {
                            v12 = new Vector2(temp.x, v12.y);
                        }
                        else if (temp.x > v22.x)
                        {
                            v22 = new Vector2(temp.x, v22.y);
                        }
                        if (temp.y < v12.y)
                        {
                            v12 = new Vector2(v12.x, temp.y);
                        }
                        else if (temp.y > v22.y)
                        {
                            v22 = new Vector2(v22.x, temp.y);
                        }
                    }
                    float long_temp = Vector2.Distance(new Vector2(0, v12.y), new Vector2(0, v22.y));
                    float bor_temp = Vector2.Distance(new Vector2(v12.x, 0), new Vector2(v22.x, 0));
                    Vector2 v3 = new Vector2(v12.x + bor_temp / 2, v12.y + long_temp / 2);
                    // The merged cell gets a new grid over the combined box and stays in the list
                    // for later merges.
                    region1.lights = calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline);
                    regions.RemoveAt(j);
                    regions.RemoveAt(i);
                    regions.Add(region1);
                    i--;
                    break;
                }
            }


        }


    }
    /// <summary>
    /// Fills a rectangle with a grid of small area lights spaced exceptNum apart, centred on
    /// centerV2, and returns the lights createCeilLightDto_PlywoodOrPaint accepts. The two sizes
    /// are swapped when needed so areaLength is the longer. Each light is limitLength by
    /// limitWidth, which the light builder multiplies by exceptNum. The method returns null only
    /// for a negative size, which the distance-based callers do not produce.
    /// </summary>
    static List<LightDto>calculationCeilLight_SolriTia2(RoomDto roomDto, Vector2 centerV2, float areaWidth, float areaLength, float marginFloor, List<Vector2> orderDotsList, float wallLimit = 100, int brightness = 30)
    {
        if (areaLength<0 || areaWidth<0)
        {
            return null;
        }
        float limitWidth = 0.1f;
        float limitLength = 0.1f;
        //缩放 以此保证最长
        bool isWidth = true;
        // isWidth stays true when areaLength (the x span from the callers) is already the longer;
        // rows then run along x and each light is turned 90 degrees.
        if (areaLength<areaWidth)
        {
            isWidth = false;
            float temp1 = areaLength;
            areaLength = areaWidth;
            areaWidth = temp1;
        }
        bool isSmallWideth = false;
        // A long side under 150 raises brightness to 60 and halves the light size to 0.05; from
        // 150 up to 200, only the distribution flag is set. A long side of exactly 150 matches
        // neither branch. The brightness passed by a caller is replaced in the first case.
        if (areaLength<150f)
        {
            brightness = 60;
            limitWidth = 0.05f;
            limitLength = 0.05f;
            isSmallWideth = true;
        }
        else if(areaLength>150f && areaLength < 200f)
        {
            isSmallWideth = true;
        }
        // The counts leave a margin of wallLimit at both ends. For a 700 long side with wallLimit
        // 100, the count is 500 / exceptNum truncated plus one, which would be 6 if exceptNum were
        // 100. A side shorter than twice wallLimit gives a negative quotient that truncates toward
        // zero, usually leaving one light.
        int countLength = (int)((areaLength - wallLimit * 2) / ShareMethods.exceptNum) + 1;
        int countWidth = (int)((areaWidth - wallLimit * 2) / ShareMethods.exceptNum) + 1;
        float angle=0;
        if (isWidth)
            angle = 90;
        List<LightDto> light1 = new List<LightDto>();
        Vector2 firstV2 = new Vector2();
        if (isWidth)
        {
            // The first light sits half the grid extent before the centre, so the grid is centred,
            // stepping by exceptNum toward +x per column and +y per row. When the sizes were
            // swapped, it starts at the opposite corner and steps toward -y and -x.
            firstV2 = new Vector2(centerV2.x - ((countLength - 1) * ShareMethods.exceptNum) / 2f, centerV2.y - ((countWidth - 1) * ShareMethods.exceptNum) / 2f);
        }
        else
        {
            firstV2 = new Vector2(centerV2.x + ((countWidth - 1) * ShareMethods.exceptNum) / 2f, centerV2.y + ((countLength - 1) * ShareMethods.exceptNum) / 2f);
        }
        for (int j = 0; j < countLength; j++)
        {
            Vector2 temp = new Vector2();
            if (isWidth)
            {
                temp = new Vector2((firstV2.x + j * ShareMethods.exceptNum), firstV2.y);
                for (int k = 0; k < countWidth; k++)
                {
                    Vector2 temp1 = new Vector2();
                    temp1 = new Vector2(temp.x, temp.y + k * ShareMethods.exceptNum);
                    // Lights that fall outside come back null and are skipped without changing the
                    // spacing of the others.
                    LightDto dil1 = createCeilLightDto_PlywoodOrPaint(roomDto, temp1, limitLength, limitWidth, brightness, marginFloor, angle, orderDotsList);
                    if (dil1 != null)
                    {
                        // Every light in this grid gets colour temperature 5500, with reflections
                        // off and specular suppression on.
                        dil1.temperature = 5500;
                        dil1.openAffectReflections = false;
                        dil1.closeAffectSpecualr = true;
                        dil1.SetLightDistribution = isSmallWideth;
                        light1.Add(dil1);
                    }
                }
            }
            else
            {
                temp = new Vector2(firstV2.x, firstV2.y - (j * ShareMethods.exceptNum));
                for (int k = 0; k < countWidth; k++)
                {
                    Vector2 temp1 = new Vector2();
                    temp1 = new Vector2(temp.x - k * ShareMethods.exceptNum, temp.y);
                    LightDto dil1 = createCeilLightDto_PlywoodOrPaint(roomDto, temp1, limitLength, limitWidth, brightness, marginFloor, angle, orderDotsList);
                    if (dil1 != null)
                    {
                        dil1.temperature = 5500;
                        dil1.openAffectReflections = false;
                        dil1.closeAffectSpecualr = true;
                        dil1.SetLightDistribution = isSmallWideth;
                        light1.Add(dil1);
                    }
                }
            }
        }
        return light1;
    }
    #endregion

    #region 办公方案
    /// <summary>
    /// Office scheme: clears the room's lights and lays a grid of fill lights over the room's
    /// bounding size. It then adds downlights over floor products by category, and spotlights for
    /// category 7010 wall products. It does not refill allWallDic or allPointDic, and none of the
    /// office helpers here reads them directly.
    /// </summary>
    public static void setDefaultByOffice(RoomDto roomDto)
    {
        if (roomDto == null)
            return;
        //全自动必须清空
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        roomDto.addLightList.Clear();
        float roomSize = 0;
        Vector2 centerV2 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
        float maxLength = 0, maxWidth = 0;
        ShareMethods.GetRoomMaxLengthAndWidth(roomDto, out maxLength, out maxWidth);
        // Room height in the same units as product heights, rounded up: 2.8 gives 2800.
        int roomHeight = Mathf.CeilToInt(ShareMethods.returnRoomHeight(roomDto) * 1000);
        //补光阵列 起点 从左上角开始
        float startX = centerV2.x - maxLength / 2 + 100;
        // The fill grid starts 100 in from the left and top edges of the bounding size around the
        // room centre.
        float startY = centerV2.y + maxWidth / 2 - 100;
        // Target spacing between fill lights.
        float space = 185.7f;
        int countX = 0;
        float stepX = 0;
        // Spacing rule per axis, with span = size minus 200. A span of 250 or more gives a count
        // of span / 185.7 rounded up, with the step spreading the lights from edge to edge. A span
        // from 100 to 250 gives two lights at both ends, and anything less gives one light at the
        // centre. A size of 800 gives span 600, 4 lights and step 200.
        if (maxLength - 200 >= 250)
        {
            countX = Mathf.CeilToInt((maxLength - 200) / space);
            stepX = (maxLength - 200) / (countX - 1);
        }
        else if (maxLength - 200 >= 100)
        {
            countX = 2;
            stepX = maxLength - 200;
        }
        else
        {
            countX = 1;
            stepX = 0;
            startX = centerV2.x;
        }
        int countY = 0;
        float stepY = 0;
        // The y axis follows the same rule with maxWidth; a single row is centred on the room's y.
        if (maxWidth - 200 >= 250)
        {
            countY = Mathf.CeilToInt((maxWidth - 200) / space);
            stepY = (maxWidth - 200) / (countY - 1);
        }
        else if (maxWidth - 200 >= 100)
        {
            countY = 2;
            stepY = maxWidth - 200;
        }
        else
        {
            countY = 1;
            stepY = 0;
            startY = centerV2.y;
        }
        //吊顶下方的高度
        int lightFloor = roomHeight - 250;
        // Fill lights start 250 below the ceiling and drop to the lowest underside of any ceiling
        // product. A room height of 2800 gives 2550, and a product with marginFloor 280, Scale 10
        // and height 400 lowers it to 2400.
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto diaoDing = ShareMethods.GetProductDataByGUID(guid);
            if (diaoDing == null || diaoDing.DeleteStatus == 1)
                continue;
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                string[] sizes = diaoDing.realSize.Split('_');
                string[] cors = diaoDing.coordinate.Split('_');
                float l = 0, w = 0, h = 0, x = 0, y = 0;
                if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
                    && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
                    && float.TryParse(cors[1], out y))
                {
                    if (lightFloor > diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - h)
                    {
                        lightFloor = (int)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - h);
                    }
                }
            }
        }
        float curX = startX;
        float curY = startY;
        // The grid runs down each column from the top and then moves right; curY is reset for
        // every column.
        for (int xIndex = 0; xIndex < countX; xIndex++)
        {
            for (int yIndex = 0; yIndex < countY; yIndex++)
            {
                LightDto buGuang = ShareMethods.createDefaultBuGuang(lightFloor);
                buGuang.productGUID = Guid.NewGuid().ToString();
                buGuang.coordinate = curX + "_" + curY;
                curY -= stepY;
                roomDto.addLightList.Add(buGuang);
                buGuang.saveDefJsonStr();
            }
            curY = startY;
            curX += stepX;
        }
        //地面产品
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Room membership uses string Contains on RoomDtoGuid, so any product whose
            // RoomDtoGuid contains this room's GUID counts. Product lights hang 50 below the fill
            // lights.
            if (pro == null || pro.DeleteStatus == 1 || !pro.RoomDtoGuid.Contains(roomDto.gUID))
                continue;
            createFloorProDefLight_Office(pro, roomDto, lightFloor - 50);
        }
        //墙面产品
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pro == null || pro.DeleteStatus == 1 || !pro.RoomDtoGuid.Contains(roomDto.gUID))
                continue;
            // Only category 7010 gets a wall spotlight here.
            if (pro.categoryID == 7010)
            {
                createWallProDefLight_Office(pro, roomDto, lightFloor - 50);
            }
        }
    }

    /// <summary>
    /// Adds office downlights for one floor product, chosen by category; a category not in the
    /// switch gets none. An empty realSize is first filled from originalSize on the product itself.
    /// Products with fewer than three size parts or two coordinate parts are skipped.
    /// </summary>
    static void createFloorProDefLight_Office(RoomProductDto proDto, RoomDto roomDto, int roomHeight)
    {
        if (string.IsNullOrEmpty(proDto.realSize))
            proDto.realSize = proDto.originalSize;
        if (proDto.realSize.Split('_').Length < 3)
            return;
        if (proDto.coordinate.Split('_').Length < 2)
            return;
        string[] sizes = proDto.realSize.Split('_');
        string[] cors = proDto.coordinate.Split('_');
        float l = 0, w = 0, h = 0, x = 0, y = 0;
        if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
            && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
            && float.TryParse(cors[1], out y))
        {
            HouseGroupProduct tempGroupProduct = null;
            HouseGroupProduct tempLevelOneGroupProdcut = null;
            // Grouped products use their GameObject position in houseAnchor space, as in
            // createProLight_Home.
            GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out tempGroupProduct, out tempLevelOneGroupProdcut);
            if (tempGroupProduct != null && tempLevelOneGroupProdcut != null)
            {
                GameObject proGh = ShareMethods.GetProductGObj(proDto.gUID, null);
                if (proGh != null)
                {
                    Vector3 proV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(proGh.transform.position);
                    x = proV3.x;
                    y = proV3.y;
                }
            }
            // Category groups select the pattern; the cabinet group reuses the single centre light
            // of the tea-table case.
            switch (proDto.categoryID)
            {
                //床
                case 1160:
                case 1010:
                case 22400:
                case 22790:
                case 22840:
                    createBedDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
                //沙发
                case 9031:
                case 9032:
                case 9035:
                case 1065:
                case 8000:
                case 22190:
                case 22870:
                    createSofaDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
                //桌子
                case 9024:
                case 9025:
                case 9040:
                case 9041:
                case 9042:
                case 9043:
                case 9044:
                case 1151:
                case 1154:
                case 1110:
                case 1135:
                case 7340:
                case 9019:
                case 22200:
                case 22350:
                case 22370:
                case 22380:
                case 22430:
                case 22460:
                case 22500:
                case 22520:
                case 22530:
                case 22540:
                case 22550:
                case 22560:
                case 22630:
                case 22740:
                case 22760:
                case 22780:
                case 22810:
                    createTableDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
                //茶几 椅子
                case 9027:
                case 1020:
                case 1030:
                case 1070:
                case 1080:
                case 1085:
                case 1120:
                case 1165:
                case 9001:
                case 10080:
                case 22490:
                case 22880:
                case 22960:
                    createTeaTableAndChairDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
                //电视柜
                case 1075:
                case 22420:
                case 22970:
                    createTVCabinetDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
                //柜子 组合
                case 9036:
                case 9037:
                case 9038:
                case 9039:
                case 1156:
                case 1158:
                case 1045:
                case 1095:
                case 1115:
                case 1145:
                case 1180:
                case 22360:
                case 22470:
                case 22580:
                case 22590:
                case 22600:
                case 22610:
                case 22620:
                case 22680:
                case 22860:
                case 22910:
                case 22920:
                    createTeaTableAndChairDefLight_Office(proDto, roomDto, l, w, h, x, y, roomHeight);
                    break;
            }
        }
    }

    /// <summary>
    /// Bed lights. Points are offset by a twentieth of each size, i.e. half the size at the
    /// coordinate scale, then rotated around the centre by the product angle. A bed 1500 or longer
    /// gets two lights at the head corners, a shorter one a single light at the head centre, and a
    /// foot light is always added. For 1800 by 2000 at (500,500), before rotation, the head corners
    /// are (410,600) and (590,600) and the foot is (500,400).
    /// </summary>
    static void createBedDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
    {
        Vector2 centerV2 = new Vector2(x, y);
        Vector2 headV2 = new Vector2(x, y + width / 20);
        Vector2 headLeftV2 = new Vector2(headV2.x - length / 20, headV2.y);
        Vector2 headRightV2 = new Vector2(headV2.x + length / 20, headV2.y);
        Vector2 footV2 = new Vector2(x, y - width / 20);
        headV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, headV2, (float)proDto.angle);
        headLeftV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, headLeftV2, (float)proDto.angle);
        headRightV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, headRightV2, (float)proDto.angle);
        footV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, footV2, (float)proDto.angle);
        if (length >= 1500)
        {
            LightDto leftLight = ShareMethods.createDefaultTongDeng(roomHeight);
            leftLight.productGUID = Guid.NewGuid().ToString();
            leftLight.coordinate = headLeftV2.x + "_" + headLeftV2.y;
            roomDto.addLightList.Add(leftLight);
            leftLight.saveDefJsonStr();

            LightDto rightLight = ShareMethods.createDefaultTongDeng(roomHeight);
            rightLight.productGUID = Guid.NewGuid().ToString();
            rightLight.coordinate = headRightV2.x + "_" + headRightV2.y;
            roomDto.addLightList.Add(rightLight);
            rightLight.saveDefJsonStr();
        }
        else
        {
            LightDto headLight = ShareMethods.createDefaultTongDeng(roomHeight);
            headLight.productGUID = Guid.NewGuid().ToString();
            headLight.coordinate = headV2.x + "_" + headV2.y;
            roomDto.addLightList.Add(headLight);
            headLight.saveDefJsonStr();
        }
        LightDto footLight = ShareMethods.createDefaultTongDeng(roomHeight);
        footLight.productGUID = Guid.NewGuid().ToString();
        footLight.coordinate = footV2.x + "_" + footV2.y;
        roomDto.addLightList.Add(footLight);
        footLight.saveDefJsonStr();
    }

    /// <summary>
    /// Sofa lights: a centre light always, plus two lights 60 either side at the back edge when the
    /// sofa is 1200 or longer.
    /// </summary>
    static void createSofaDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
    {
        Vector2 centerV2 = new Vector2(x, y);
        Vector2 leftV2 = new Vector2(centerV2.x - 60, centerV2.y + width / 20);
        Vector2 rightV2 = new Vector2(centerV2.x + 60, centerV2.y + width / 20);
        leftV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, leftV2, (float)proDto.angle);
        rightV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, rightV2, (float)proDto.angle);
        if (length >= 1200)
        {
            LightDto leftLight = ShareMethods.createDefaultTongDeng(roomHeight);
            leftLight.productGUID = Guid.NewGuid().ToString();
            leftLight.coordinate = leftV2.x + "_" + leftV2.y;
            roomDto.addLightList.Add(leftLight);
            leftLight.saveDefJsonStr();

            LightDto rightLight = ShareMethods.createDefaultTongDeng(roomHeight);
            rightLight.productGUID = Guid.NewGuid().ToString();
            rightLight.coordinate = rightV2.x + "_" + rightV2.y;
            roomDto.addLightList.Add(rightLight);
            rightLight.saveDefJsonStr();
        }
        LightDto centerLight = ShareMethods.createDefaultTongDeng(roomHeight);
        centerLight.productGUID = Guid.NewGuid().ToString();
        centerLight.coordinate = centerV2.x + "_" + centerV2.y;
        roomDto.addLightList.Add(centerLight);
        centerLight.saveDefJsonStr();
    }

    /// <summary>
    /// Table lights: a centre light always. When either size reaches 1500, two more go at the ends
    /// of the longer axis, but only if length is at least 1200, so a 1000 by 1600 table gets only
    /// the centre light.
    /// </summary>
    static void createTableDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
    {
        Vector2 centerV2 = new Vector2(x, y);
        if (length >= 1500 || width >= 1500)
        {
            Vector2 firstV2 = Vector2.zero;
            Vector2 secondV2 = Vector2.zero;
            if (length > width)
            {
                firstV2 = new Vector2(centerV2.x - length / 20, centerV2.y);
                secondV2 = new Vector2(centerV2.x + length / 20, centerV2.y);
            }
            else
            {
                firstV2 = new Vector2(centerV2.x, centerV2.y + width / 20);
                secondV2 = new Vector2(centerV2.x, centerV2.y - width / 20);
            }
            firstV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, firstV2, (float)proDto.angle);
            secondV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, secondV2, (float)proDto.angle);
            if (length >= 1200)
            {
                LightDto firstLight = ShareMethods.createDefaultTongDeng(roomHeight);
                firstLight.productGUID = Guid.NewGuid().ToString();
                firstLight.coordinate = firstV2.x + "_" + firstV2.y;
                roomDto.addLightList.Add(firstLight);
                firstLight.saveDefJsonStr();

                LightDto secondLight = ShareMethods.createDefaultTongDeng(roomHeight);
                secondLight.productGUID = Guid.NewGuid().ToString();
                secondLight.coordinate = secondV2.x + "_" + secondV2.y;
                roomDto.addLightList.Add(secondLight);
                secondLight.saveDefJsonStr();
            }
        }
        LightDto centerLight = ShareMethods.createDefaultTongDeng(roomHeight);
        centerLight.productGUID = Guid.NewGuid().ToString();
        centerLight.coordinate = centerV2.x + "_" + centerV2.y;
        roomDto.addLightList.Add(centerLight);
        centerLight.saveDefJsonStr();
    }

    /// <summary>
    /// One downlight over the product's centre.
    /// </summary>
    static void createTeaTableAndChairDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
    {
        Vector2 centerV2 = new Vector2(x, y);
        LightDto centerLight = ShareMethods.createDefaultTongDeng(roomHeight);
        centerLight.productGUID = Guid.NewGuid().ToString();
        centerLight.coordinate = centerV2.x + "_" + centerV2.y;
        roomDto.addLightList.Add(centerLight);
        centerLight.saveDefJsonStr();
    }

    /// <summary>
    /// TV cabinet: when either size exceeds 1500, two lights 60 either side of the centre along the
    /// longer axis; otherwise one light at the front edge, offset along the shorter axis. Exactly
    /// 1500 takes the single-light path.
    /// </summary>
    static void createTVCabinetDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
    {
        Vector2 centerV2 = new Vector2(x, y);
        Vector2 frontV2 = Vector2.zero;
        if (length > width)
        {
            frontV2 = new Vector2(centerV2.x, centerV2.y - width / 20);
        }
        else
        {
            frontV2 = new Vector2(centerV2.x + length / 20, centerV2.y);
        }
        if (length > 1500 || width > 1500)
        {
            Vector2 firstV2 = Vector2.zero;
            Vector2 secondV2 = Vector2.zero;
            if (length > width)
            {
                firstV2 = new Vector2(centerV2.x - 60, centerV2.y);
                secondV2 = new Vector2(centerV2.x + 60, centerV2.y);
            }
            else
            {
                firstV2 = new Vector2(centerV2.x, centerV2.y + 60);
                secondV2 = new Vector2(centerV2.x, centerV2.y - 60);
            }
            firstV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, firstV2, (float)proDto.angle);
            secondV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, secondV2, (float)proDto.angle);

            LightDto firstLight = ShareMethods.createDefaultTongDeng(roomHeight);
            firstLight.productGUID = Guid.NewGuid().ToString();
            firstLight.coordinate = firstV2.x + "_" + firstV2.y;
            roomDto.addLightList.Add(firstLight);
            firstLight.saveDefJsonStr();

            LightDto secondLight = ShareMethods.createDefaultTongDeng(roomHeight);
            secondLight.productGUID = Guid.NewGuid().ToString();
            secondLight.coordinate = secondV2.x + "_" + secondV2.y;
            roomDto.addLightList.Add(secondLight);
            secondLight.saveDefJsonStr();
        }
        else
        {
            frontV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, frontV2, (float)proDto.angle);
            LightDto frontLight = ShareMethods.createDefaultTongDeng(roomHeight);
            frontLight.productGUID = Guid.NewGuid().ToString();
            frontLight.coordinate = frontV2.x + "_" + frontV2.y;
            roomDto.addLightList.Add(frontLight);
            frontLight.saveDefJsonStr();
        }
    }

    /// <summary>
    /// Spotlight for a wall product whose top is above half of roomHeight. The light goes 400 above
    /// the top, capped at roomHeight. It is placed 60 in front of the product, or 60 behind it when
    /// TriangleInPolygonOuterOtherV2 returns true for the front point.
    /// </summary>
    static void createWallProDefLight_Office(RoomProductDto proDto, RoomDto roomDto, int roomHeight)
    {
        if (string.IsNullOrEmpty(proDto.realSize))
            proDto.realSize = proDto.originalSize;
        if (proDto.realSize.Split('_').Length < 3)
            return;
        if (proDto.coordinate.Split('_').Length < 2)
            return;
        string[] sizes = proDto.realSize.Split('_');
        string[] cors = proDto.coordinate.Split('_');
        float l = 0, w = 0, h = 0, x = 0, y = 0;
        // proFloor scales marginFloor by a fixed 10 rather than by Scale. With marginFloor 120 and
        // height 600, the top is 1800; with roomHeight 2250, the light goes to 2200, under the
        // cap.
        float proFloor = (float)proDto.marginFloor * 10f;
        if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
            && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
            && float.TryParse(cors[1], out y) && proFloor + h > roomHeight / 2)
        {
            Vector2 centerV2 = new Vector2(x, y);
            Vector2 frontV2 = new Vector2(x, y - 60);
            Vector2 backV2 = new Vector2(x, y + 60);
            float lightFloor = proFloor + h + 400;
            if (lightFloor > roomHeight)
                lightFloor = roomHeight;
            frontV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, frontV2, (float)proDto.angle);
            backV2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerV2, backV2, (float)proDto.angle);
            //射灯放在房间内的一侧
            if (!ShareMethods.TriangleInPolygonOuterOtherV2(roomDto.WallGUIDList, frontV2))
            {
                LightDto sheDeng = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(lightFloor));
                sheDeng.productGUID = Guid.NewGuid().ToString();
                sheDeng.coordinate = frontV2.x + "_" + frontV2.y;
                roomDto.addLightList.Add(sheDeng);
                sheDeng.saveDefJsonStr();
            }
            else
            {
                LightDto sheDeng = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(lightFloor));
                sheDeng.productGUID = Guid.NewGuid().ToString();
                sheDeng.coordinate = backV2.x + "_" + backV2.y;
                roomDto.addLightList.Add(sheDeng);
                sheDeng.saveDefJsonStr();
            }
        }
    }
    #endregion

    #region 胶合板 乳胶漆 均衡方案
    /// <summary>
    /// Entry point for the plywood, paint and balance packages. It rebuilds the tables, picks the
    /// main window and totals the window area, then runs the sun, window, ceiling, downlight and
    /// wall-product stages, each in its own try/catch. Balance gets a dimmer sun and windows, its
    /// own ceiling method, no window reflections, and no downlight or wall-product lights.
    /// </summary>
    public static void setDefaultByPlywoodOrPaint(RoomDto roomDto, RenderLightPackage lightPackage)
    {
        if (roomDto == null)
            return;
        //全自动必须清空
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Cleared here as in the Home schemes, so each run replaces all automatic lights of the
        // room.
        roomDto.addLightList.Clear();
        //房间面积计算
        double roomArea = DrawRoomScript.drawRoomScript.
            shareMathD.PolygonAreas(ShareMethods.
            ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) /
            ShareMethods.exceptNum / ShareMethods.exceptNum;
        // Same once-only load of the shape-wall categories; createWallProductLight_PlywoodOrPaint
        // depends on it.
        if (CSencesController.Instance != null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
        {
            CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
        }
        if (allWallDic == null)
            allWallDic = new Dictionary<string, RoomWallDto>();
        // Refilled from the whole program data for the helpers below and for later
        // UIAutoSetSun_PlywoodOrPaint calls.
        allWallDic.Clear();
        if (allPointDic == null)
            allPointDic = new Dictionary<string, RoomPointDto>();
        allPointDic.Clear();
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            if (wallDto == null || allWallDic.ContainsKey(wallDto.gUID) == true)
                continue;
            allWallDic.Add(wallDto.gUID, wallDto);
        }
        foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList)
        {
            if (pointDto == null || allPointDic.ContainsKey(pointDto.gUID) == true)
                continue;
            allPointDic.Add(pointDto.gUID, pointDto);
        }
        RoomWallWindowDto mainLight = null;
        float windowArea = 0;
        float mainLightDepth = 0;
        //全部窗面积 平方米
        float allWindowArea = 0;
        // Main-window choice as in the Home schemes, plus a running total of all window areas.
        foreach (string wallGuid in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGuid) == true)
                wallDto = allWallDic[wallGuid];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                foreach (RoomWallWindowDto temp in wallDto.WallWindowList)
                {
                    if (temp == null || temp.DeleteStatus == 1)
                        continue;
                    float relSize = 0;
                    string[] tempSizes = temp.realSize.Split('_');
                    float tempLength = 0, tempWidth = 0;
                    if (tempSizes.Length == 3
                        && float.TryParse(tempSizes[0], out tempLength)
                        && float.TryParse(tempSizes[2], out tempWidth))
                    {
                        // Each window adds its two sizes, each divided by exceptNum and by Scale,
                        // multiplied together.
                        allWindowArea += tempLength / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale
                            * (tempWidth / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale);
                        relSize = tempLength * tempWidth;
                        // As elsewhere, depth is a property of the wall and only breaks ties in
                        // area.
                        float depth = getWinDepth(roomDto, wallDto);
                        if (relSize > windowArea)
                        {
                            windowArea = relSize;
                            mainLight = temp;
                            mainLightDepth = depth;
                        }
                        else if (relSize == windowArea)
                        {
                            if (mainLightDepth < depth)
                            {
                                windowArea = relSize;
                                mainLight = temp;
                                mainLightDepth = depth;
                            }
                        }
                    }
                }
            }
        }
        // Window light factor: 1 by default, 0.25 for Balance, and 0.5 whenever twice the total
        // window area exceeds the room area, even for Balance. Windows totalling 8 in a room of 12
        // give 16 > 12, hence 0.5.
        float lightFixNum = 1;
        if (lightPackage == RenderLightPackage.Balance)
            lightFixNum = 0.25f;
        //窗多的房间 窗光减弱
        if (allWindowArea > 0 && allWindowArea * 2 > roomArea)
            lightFixNum = 0.5f;
        //计算太阳
        try
        {
            // The sun's factor depends only on the package (0.25 for Balance, otherwise 1), not on
            // the window total.
            if (lightPackage == RenderLightPackage.Balance)
                createSun_PlywoodOrPaint(roomDto, mainLight, 0.25f);
            else
                createSun_PlywoodOrPaint(roomDto, mainLight, 1f);
        }
        catch (System.Exception ex)
        {

        }
        //墙壁窗
        float winLightArea = 0;
        try
        {
            // If the window stage throws, winLightArea stays 0 and the ceiling stage treats the
            // room as windowless.
            winLightArea = createWindowLight_PlywoodOrPaint(roomDto, lightFixNum, lightPackage != RenderLightPackage.Balance);
        }
        catch (System.Exception ex)
        {

        }
        //天花板
        try
        {
            // Exposure is reset to 1 before the ceiling stage, since createCeilLight_Balance may
            // lower it for window-rich rooms.
            roomDto.ExposureControlValue = 1;
            if (lightPackage == RenderLightPackage.Balance)
                createCeilLight_Balance(roomDto, winLightArea);
            else
                createCeilLight_PlywoodOrPaint(roomDto, lightPackage, winLightArea);
        }
        catch (System.Exception ex)
        {

        }
        //筒灯
        try
        {
            // Only non-Balance packages get lights under downlight and ceiling-light products.
            if (lightPackage != RenderLightPackage.Balance)
                createCellProLight_PlywoodOrPaint(roomDto);
        }
        catch (System.Exception ex)
        {

        }
        //墙面产品射灯
        try
        {
            // Wall-product spotlights, also non-Balance only, use light value 1000.
            if (lightPackage != RenderLightPackage.Balance)
                createWallProductLight_PlywoodOrPaint(roomDto, 1000);
        }
        catch (System.Exception ex)
        {

        }
    }

    /// <summary>
    /// Re-places the sun on demand. In home mode it configures the program-wide sun, creating it
    /// when missing, with fixed values, and puts it along +x from the room centre. Otherwise it
    /// picks the room's main window from the tables as last filled and calls the selected package's
    /// sun method. Both paths finish with SetRoomSunGObj.
    /// </summary>
    public static void UIAutoSetSun_PlywoodOrPaint(RoomDto roomDto)
    {
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            SunDto sunDto = ShareMethods.currentProgramData.sunDto;
            if (sunDto == null)
            {
                sunDto = new SunDto();
                ShareMethods.currentProgramData.sunDto = sunDto;
                // SunType is set only when the sun is created; an existing sun keeps its type.
                if (CHouse3D.cHouse3D.curSelectRenderLightPackage == RenderLightPackage.SolriTia2)
                    sunDto.SunType = 2;
                else
                    sunDto.SunType = 0;
            }
            // Every call gives the sun a new GUID and resets all of its fixed settings,
            // overwriting any earlier edits to them.
            sunDto.GUID = Guid.NewGuid().ToString();
            sunDto.isOpen = true;
            sunDto.IsHome = false;
            sunDto.status = 1;
            sunDto.angle = 60;
            sunDto.marginFloor = 10000;
            sunDto.waiJing = 1;
            sunDto.SunBrightness = 2;
            sunDto.isTargetDirectionalSun = true;
            sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
            sunDto.kNum = 5800;
            sunDto.r = 255;
            sunDto.g = 241;
            sunDto.b = 231;
            sunDto.isAutoSet = true;
            //计算房间中心点
            float roomSize = 0;
            Vector2 centerV2 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
            GlobalObject.lightRange.transform.localPosition = new Vector3(
                centerV2.x / ShareMethods.exceptNum, -0.010f, centerV2.y / ShareMethods.exceptNum);
            // The distance in scene units is the next multiple of 15 above the room size in those
            // units: 20 gives 30, 30 gives 45, and 0 gives 15.
            float sunDistance = ((int)(roomSize / ShareMethods.exceptNum / 15f) + 1) * 15;
            // The home-mode sun always stays on +x; no window direction is applied in this branch.
            sunDto.coordinate = (centerV2.x + sunDistance * ShareMethods.exceptNum) + "_" + centerV2.y;
        }
        else
        {
            if (roomDto == null)
                return;
            // The tables are not refilled here, so walls and points come from the last run that
            // filled them.
            RoomWallWindowDto mainLight = null;
            float windowArea = 0;
            float mainLightDepth = 0;
            foreach (string wallGuid in roomDto.WallGUIDList)
            {
                RoomWallDto wallDto = null;
                if (allWallDic.ContainsKey(wallGuid) == true)
                    wallDto = allWallDic[wallGuid];
                if (wallDto == null || wallDto.DeleteStatus == 1)
                    continue;
                RoomPointDto beginPointDto = null;
                if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                    beginPointDto = allPointDic[wallDto.BeginPointGUID];
                RoomPointDto endPointDto = null;
                if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                    endPointDto = allPointDic[wallDto.EndPointGUID];
                if (beginPointDto == null || endPointDto == null)
                    continue;
                if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto temp in wallDto.WallWindowList)
                    {
                        if (temp == null || temp.DeleteStatus == 1)
                            continue;
                        float relSize = 0;
                        string[] tempSizes = temp.realSize.Split('_');
                        float tempLength = 0, tempWidth = 0;
                        if (tempSizes.Length == 3
                            && float.TryParse(tempSizes[0], out tempLength)
                            && float.TryParse(tempSizes[2], out tempWidth))
                        {
                            relSize = tempLength * tempWidth;
                            float depth = getWinDepth(roomDto, wallDto);
                            if (relSize > windowArea)
                            {
                                windowArea = relSize;
                                mainLight = temp;
                                mainLightDepth = depth;
                            }
                            else if (relSize == windowArea)
                            {
                                if (mainLightDepth < depth)
                                {
                                    windowArea = relSize;
                                    mainLight = temp;
                                    mainLightDepth = depth;
                                }
                            }
                        }
                    }
                }
            }
            // SolriTia2 gets its own sun; every other package gets the plywood-or-paint sun at
            // full factor.
            if (CHouse3D.cHouse3D.curSelectRenderLightPackage == RenderLightPackage.SolriTia2)
                createSun_SolriTia2(roomDto, mainLight);
            else
                createSun_PlywoodOrPaint(roomDto, mainLight, 1f);
        }
        // Called on both paths to update the scene's sun object from the room data.
        CHouse3D.cHouse3D.SetRoomSunGObj(roomDto);
    }

    /// <summary>
    /// Plywood-or-paint sun: fixed non-home settings with brightness 2 times lightFixNum. It is
    /// placed at the rounded-up distance used by UIAutoSetSun_PlywoodOrPaint, then turned toward
    /// the main window as in createSun_Home.
    /// </summary>
    static void createSun_PlywoodOrPaint(RoomDto roomDto, RoomWallWindowDto mainLight, float lightFixNum = 1f)
    {
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = false;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;
        roomDto.sunDto.marginFloor = 10000;
        roomDto.sunDto.waiJing = 1;
        // Brightness is 0.5 for Balance and 2 otherwise.
        roomDto.sunDto.SunBrightness = 2f * lightFixNum;
        roomDto.sunDto.isTargetDirectionalSun = true;
        roomDto.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
        roomDto.sunDto.kNum = 5800;
        roomDto.sunDto.r = 255;
        roomDto.sunDto.g = 241;
        roomDto.sunDto.b = 231;
        roomDto.sunDto.isAutoSet = true;
        roomDto.sunDto.SunType = 0;
        //计算房间中心点
        float roomSize = 0;
        Vector2 centerV2 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
        GlobalObject.lightRange.transform.localPosition = new Vector3(
            centerV2.x / ShareMethods.exceptNum, -0.010f, centerV2.y / ShareMethods.exceptNum);
        // Same rounding as in UIAutoSetSun_PlywoodOrPaint: the next multiple of 15 above the room
        // size in scene units.
        float sunDistance = ((int)(roomSize / ShareMethods.exceptNum / 15f) + 1) * 15;
        roomDto.sunDto.coordinate = (centerV2.x + sunDistance * ShareMethods.exceptNum) + "_" + centerV2.y;
        if (mainLight != null)
        {
            RoomWallDto mainWall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID) == true)
                mainWall = allWallDic[mainLight.wallGUID];
            if (mainWall != null)
            {
                RoomPointDto beginPointDto = null;
                if (allPointDic.ContainsKey(mainWall.BeginPointGUID) == true)
                    beginPointDto = allPointDic[mainWall.BeginPointGUID];
                RoomPointDto endPointDto = null;
                if (allPointDic.ContainsKey(mainWall.EndPointGUID) == true)
                    endPointDto = allPointDic[mainWall.EndPointGUID];
                if (beginPointDto != null && endPointDto != null
                    && beginPointDto.DeleteStatus == 0 && endPointDto.DeleteStatus == 0)
                {
                    Vector2 winPoint = DrawRoomScript.drawRoomScript.shareMathD.
                        GetPointByMarginSegmentBeginPointTo2D(
                        beginPointDto.MyV2(), endPointDto.MyV2(),
                        (float)mainLight.distanceFromStart);
                    //太阳放在主窗方向
                    Vector3 winV3 = new Vector3(winPoint.x, winPoint.y, 0);
                    Vector3 sunV3 = new Vector3(centerV2.x + sunDistance * ShareMethods.exceptNum, centerV2.y, 0);
                    float sunToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), sunV3);
                    float winToCenter = Vector3.Distance(new Vector3(centerV2.x, centerV2.y, 0), winV3);
                    // Same distance-keeping move as createSun_Home: the sun ends sunDistance times
                    // exceptNum from the centre, in the window's direction.
                    Vector3 temp = Vector3.MoveTowards(winV3, new Vector3(centerV2.x, centerV2.y, 0), winToCenter - sunToCenter);
                    roomDto.sunDto.coordinate = temp.x + "_" + temp.y;
                }
            }
        }
    }

    /// <summary>
    /// Adds one window light per undeleted window of the room, like createWindowLight_SolriTia2 but
    /// with colour "211_227_255" and brightness scaled by lightFixNum. Returns the total window
    /// area: the sum of length times width, each divided by 1000.
    /// </summary>
    static float createWindowLight_PlywoodOrPaint(RoomDto roomDto, float lightFixNum = 1f, bool openReflect = true)
    {
        float winArea = 0;
        foreach (string s in roomDto.WallGUIDList)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(s) == true)
                wallDto = allWallDic[s];
            if (wallDto == null || wallDto.DeleteStatus == 1)
                continue;
            RoomPointDto beginPointDto = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                beginPointDto = allPointDic[wallDto.BeginPointGUID];
            RoomPointDto endPointDto = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                endPointDto = allPointDic[wallDto.EndPointGUID];
            if (beginPointDto == null || endPointDto == null)
                continue;
            if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
            {
                GameObject wallGameObject = ShareMethods.getWallObjectByGUID(wallDto.gUID);
                GameObject wallNeiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_a");
                GameObject wallWaiGameObject = ShareMethods.GetSubGameObjectBySubName(wallGameObject, "wallmesh_b");

                bool wallNeiFlag = false;
                RoomDto Nei = ShareMethods.GetWallMeshInRoom(wallDto, wallNeiGameObject);
                if (Nei != null && Nei.gUID == roomDto.gUID)
                {
                    wallNeiFlag = true;
                }
                foreach (RoomWallWindowDto dto in wallDto.WallWindowList)
                {
                    if (dto == null || dto.DeleteStatus == 1)
                        continue;
                    string[] tempWalls = dto.realSize.Split('_');
                    // float.Parse throws on a malformed size, ending the stage; the caller then
                    // keeps winLightArea at 0.
                    float l = float.Parse(tempWalls[0]);
                    float h = float.Parse(tempWalls[1]);
                    float w = float.Parse(tempWalls[2]);

                    Vector2 winPoint = DrawRoomScript.drawRoomScript.
                        shareMathD.GetPointByMarginSegmentBeginPointTo2D(
                            beginPointDto.MyV2(), endPointDto.MyV2(), (float)dto.distanceFromStart);
                    float tempMin = h / 10;
                    if (h < 10)
                        tempMin = 10;
                    Vector2[] vectors = DrawRoomScript.drawRoomScript.shareMathD.
                        getp(beginPointDto.MyV2(), winPoint, tempMin);
                    Vector2 light1 = Vector2.zero;
                    Vector2 light2 = Vector2.zero;
                    if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic))
                    {
                        light1 = vectors[1];
                        light2 = vectors[2];
                    }
                    else
                    {
                        light1 = vectors[2];
                        light2 = vectors[1];
                    }

                    LightDto mainLight = ShareMethods.createDefaultWindowLight();
                    mainLight.productGUID = dto.gUID;
                    mainLight.color = "211_227_255";
                    if (wallNeiFlag)
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2());
                    }
                    else
                    {
                        mainLight.angle = DrawRoomScript.drawRoomScript.
                            shareMathD.anglefromLine(beginPointDto.MyV2(), endPointDto.MyV2()) + 180;
                    }
                    mainLight.size = l + "_" + w;
                    mainLight.coordinate = light2.x + "_" + light2.y;
                    mainLight.marginFloor = dto.marginFloor * ShareMethods.currentProgramData.Scale + w / 2;
                    // Brightness is 4 times the factor, rounded: 1 for 0.25, 2 for 0.5, and 4 for
                    // 1. Only a negative result would be raised to 1.
                    int brightness = Mathf.RoundToInt(4 * lightFixNum);
                    if (brightness < 0)
                        brightness = 1;
                    mainLight.brightness = brightness;
                    // Reflections are off for Balance, since the caller passes false for that
                    // package.
                    mainLight.openAffectReflections = openReflect;
                    // 默认开启窗光
                    mainLight.isWindowsLight = true;
                    roomDto.addLightList.Add(mainLight);
                    mainLight.saveDefJsonStr();
                    // Added only after the light is created; a 1500 by 1200 window adds 1.8.
                    winArea += l / 1000f * (w / 1000f);
                }
            }
        }
        return winArea;
    }

    /// <summary>
    /// Balance ceiling lights: like createCeilLight_Solritia2, but with a 50 wall margin and
    /// brightness from SetBrightness_balance. Outside home mode it also adds weak lights under
    /// ceiling products. It adds points where diagonal walls meet corner grid lines, and lowers the
    /// room's exposure for window-rich rooms under 100 in area.
    /// </summary>
    static void createCeilLight_Balance(RoomDto roomDto, float WinArea)
    {
        float maxfloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float maxH = 0;
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto diaoDing = ShareMethods.GetProductDataByGUID(guid);
            if (diaoDing == null || diaoDing.DeleteStatus == 1)
                continue;
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                float diaoDingLength = 0;
                float diaoDingWidth = 0;
                float diaoDingHeight = 0;
                string[] diaoDingSizes = diaoDing.realSize.Split('_');
                // The tallest ceiling product sets the grid height, 50 below its underside, as in
                // the other ceiling methods.
                if (diaoDingSizes.Length == 3
                    && float.TryParse(diaoDingSizes[0], out diaoDingLength)
                    && float.TryParse(diaoDingSizes[1], out diaoDingWidth)
                    && float.TryParse(diaoDingSizes[2], out diaoDingHeight) && diaoDingHeight > maxH)
                {
                    maxH = diaoDingHeight;
                    maxfloor = (float)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 50);
                }
                //非家装模式 吊顶下增加弱光
                if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
                {
                    // Outside home mode, every ceiling product also gets a 0.1-brightness light
                    // with angleX 180 at its underside. The +1000 and /10 cancel SetlightDto's *10
                    // - 1000, so the light size equals the product size: 2400 by 1800 gives
                    // "2400_1800". If the sizes did not parse, they stay 0 and the size becomes
                    // "0_0".
                    string[] cors = diaoDing.coordinate.Split('_');
                    // float.Parse throws on a malformed coordinate, ending the ceiling stage.
                    Vector2 diaoDingV2 = new Vector2(float.Parse(cors[0]), float.Parse(cors[1]));
                    float diaoDingFloor = (float)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 50);
                    SetlightDto(roomDto, diaoDingV2, (diaoDingWidth + 1000) / 10, (diaoDingLength + 1000) / 10, 0.1f, diaoDingFloor, 180);
                }
            }
        }
        List<string> inPointList, inWallList;
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out inPointList, out inWallList);
        int i = 0, j = 0, lineIndex = 0;
        // Walls come from inWallList as in createCeilLight_Solritia2, and their endpoints are
        // resolved with throwing indexers.
        List<RoomWallDto> wallDtos = new List<RoomWallDto>();
        foreach (string guid in inWallList)
        {
            if (allWallDic.ContainsKey(guid))
            {
                RoomWallDto wall = allWallDic[guid];
                wallDtos.Add(wall);
            }
        }
        Vector2[][] wallLines = new Vector2[wallDtos.Count][];
        foreach (RoomWallDto wall in wallDtos)
        {
            Vector2 begin = allPointDic[wall.BeginPointGUID].MyV2();
            Vector2 end = allPointDic[wall.EndPointGUID].MyV2();
            wallLines[i] = new Vector2[] { begin, end };
            i++;
        }
        List<Vector2> outline = new List<Vector2>();
        List<Vector2[]> mergedLines = wallLines.ToList();
        // Collinear points are merged out, leaving only true corners in the outline.
        foreach (string temp in inPointList)
        {
            if (allPointDic.ContainsKey(temp))
            {
                RoomPointDto roomPoint = allPointDic[temp];
                Vector2 corner = roomPoint.MyV2();
                Vector2[] otherEnds = new Vector2[2];
                foreach (Vector2[] line in mergedLines)
                {
                    if (line.Contains(corner))
                    {
                        if (line[0] != corner)
                        {
                            otherEnds[0] = line[0];
                        }
                        else if (line[1] != corner)
                        {
                            otherEnds[1] = line[1];
                        }
                    }
                }
                Vector2[] neighbours = otherEnds.ToArray();
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(neighbours[0], neighbours[1], corner)
                    && DrawRoomScript.drawRoomScript.shareMathD.Angle(neighbours[0], neighbours[1], corner) > 1)
                {
                    outline.Add(corner);
                }
                else
                {
                    List<Vector2[]> pieces = new List<Vector2[]>();
                    foreach (Vector2[] line in mergedLines)
                    {
                        if (line.Contains(corner))
                        {
                            if (line.Contains(neighbours[0]) || line.Contains(neighbours[1]))
                            {
                                pieces.Add(line);
                            }
                        }
                    }
                    foreach (Vector2[] piece in pieces)
                    {
                        mergedLines.Remove(piece);
                    }
                    mergedLines.Add(new Vector2[] { neighbours[0], neighbours[1] });
                }
            }
        }
        wallLines = mergedLines.ToArray();
        //斜线上补充与轮廓点对齐的交点
        List<Vector2> crossDots = new List<Vector2>();
        // For each diagonal line and each corner whose x (or y) lies strictly inside the line's
        // range, adds the point at that x (or y) on the line through (xmin, ymin) and (xmax,
        // ymax), and splits the line there. For line (0,0)-(200,100) and a corner at x 100, this
        // adds (100,50).
        List<Vector2[]> crossLines = wallLines.ToList();
        foreach (Vector2[] line in wallLines)
        {
            if (line[0].x == line[1].x || line[0].y == line[1].y)
                continue;
            foreach (Vector2 dot in outline)
            {
                float xmin, xmax, ymin, ymax;
                if (line[0].x > line[1].x)
                {
                    xmin = line[1].x;
                    xmax = line[0].x;
                }
                else
                {
                    xmin = line[0].x;
                    xmax = line[1].x;
                }
                if (line[0].y > line[1].y)
                {
                    ymin = line[1].y;
                    ymax = line[0].y;
                }
                else
                {
                    ymin = line[0].y;
                    ymax = line[1].y;
                }
                float slope = (ymax - ymin) / (xmax - xmin);
                float intercept = (ymin * xmax - xmin * ymax) / (xmax - xmin);
                if (dot.x > xmin && dot.x < xmax)
                {
                    Vector2 crossV2 = new Vector2(dot.x, slope * dot.x + intercept);
                    crossDots.Add(crossV2);
                    crossLines.Add(new Vector2[] { line[0], crossV2 });
                    crossLines.Add(new Vector2[] { line[1], crossV2 });
                }
                if (dot.y > ymin && dot.y < ymax)
                {
                    Vector2 crossV2 = new Vector2((dot.y - intercept) / slope, dot.y);
                    crossDots.Add(crossV2);
                    crossLines.Add(new Vector2[] { line[0], crossV2 });
                    crossLines.Add(new Vector2[] { line[1], crossV2 });
                }
            }
        }
        // The extra points and split lines are used only when fewer than 10 were found; otherwise
        // the lines stay as they were.
        if (crossDots.Count < 10)
        {
            outline.AddRange(crossDots);
            wallLines = crossLines.ToArray();
        }
        List<float> X_coordinates = new List<float>();
        List<float> Z_coordinates = new List<float>();
        // The added points widen the grid with the same within-1 merging of coordinates.
        foreach (Vector2 s in outline)
        {
            if (!X_coordinates.Contains(s.x))
            {
                bool isRong = true;
                foreach (float kept in X_coordinates)
                {
                    if (Mathf.Abs(kept - s.x) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    X_coordinates.Add(s.x);
            }
            if (!Z_coordinates.Contains(s.y))
            {
                bool isRong = true;
                foreach (float kept in Z_coordinates)
                {
                    if (Mathf.Abs(kept - s.y) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    Z_coordinates.Add(s.y);
            }
        }
        X_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Z_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Vector2[][] vector = new Vector2[X_coordinates.Count][];
        //除去近线的点
        for (int ki = 0; ki <= wallLines.Length - 1; ki++)
        {
            // Wall ends are snapped onto grid values within 1, as in createCeilLight_Solritia2, so
            // exact corner matches still hit.
            bool isx1 = true, isx2 = true, isz1 = true, isz2 = true;
            foreach (float temp in X_coordinates)
            {
                if (isx1 && Mathf.Abs(temp - wallLines[ki][0].x) < 1)
                {
                    wallLines[ki][0] = new Vector2(temp, wallLines[ki][0].y);
                    isx1 = false;
                }
                if (isx2 && Mathf.Abs(temp - wallLines[ki][1].x) < 1)
                {
                    wallLines[ki][1] = new Vector2(temp, wallLines[ki][1].y);
                    isx2 = false;
                }
                if (!isx1 && !isx2)
                    break;
            }
            foreach (float temp in Z_coordinates)
            {
                if (isz1 && Mathf.Abs(temp - wallLines[ki][0].y) < 1)
                {
                    wallLines[ki][0] = new Vector2(wallLines[ki][0].x, temp);
                    isz1 = false;
                }
                if (isz2 && Mathf.Abs(temp - wallLines[ki][1].y) < 1)
                {
                    wallLines[ki][1] = new Vector2(wallLines[ki][1].x, temp);
                    isz2 = false;
                }
                if (!isz1 && !isz2)
                    break;
            }
        }
        //确定边
        i = 0;
        foreach (float tempX in X_coordinates)
        {
            List<Vector2> vs = new List<Vector2>();
            foreach (float tempY in Z_coordinates)
            {
                vs.Add(new Vector2(tempX, tempY));
            }
            vector[i] = vs.ToArray();
            i++;
        }
        // Exposure rule: a room under 100 in area with more than 10 of window area gets 0.7, over
        // 20 gives 0.6, over 30 gives 0.5, and over 40 gives 0.4; a window area of 25 gives 0.6.
        float areaNum = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(outline.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        //窗多的小房间 降低曝光
        if (WinArea > 10 && areaNum < 100)
        {
            if (WinArea > 40)
                roomDto.ExposureControlValue = 0.4f;
            else if (WinArea > 30)
                roomDto.ExposureControlValue = 0.5f;
            else if (WinArea > 20)
                roomDto.ExposureControlValue = 0.6f;
            else
                roomDto.ExposureControlValue = 0.7f;
        }
        List<Region> regions = new List<Region>();
        //确认灯光是否能够放下
        i = 0;
        for (; i < vector.Length - 1; i++)
        {
            j = 0;
            for (; j < vector[i].Length - 1; j++)
            {
                Region region = new Region();
                List<Vector2> temp = new List<Vector2>();
                List<Vector2[]> tempLines = new List<Vector2[]>();
                temp.Add(vector[i][j]);
                temp.Add(vector[i][j + 1]);
                temp.Add(vector[i + 1][j]);
                temp.Add(vector[i + 1][j + 1]);
                tempLines.Add(new Vector2[] { vector[i][j], vector[i][j + 1] });
                tempLines.Add(new Vector2[] { vector[i + 1][j], vector[i + 1][j + 1] });
                tempLines.Add(new Vector2[] { vector[i][j], vector[i + 1][j] });
                tempLines.Add(new Vector2[] { vector[i][j + 1], vector[i + 1][j + 1] });
                List<Vector2[]> moreDots = new List<Vector2[]>();
                bool isAdd = true;
                lineIndex = 0;
                // Each wall line is tested against the cell exactly as in the other ceiling
                // methods; any counted crossing rejects the cell.
                for (; lineIndex <= wallLines.Length - 1; lineIndex++)
                {
                    if (temp.Contains(wallLines[lineIndex][0])
                        && temp.Contains(wallLines[lineIndex][1]))
                    {
                        if (wallLines[lineIndex][0].x == wallLines[lineIndex][1].x
                            || wallLines[lineIndex][0].y == wallLines[lineIndex][1].y)
                        {

                        }
                        else
                        {
                            float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]) / 2;
                            float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]) / 2;
                            // For a split cell, brightness comes from the half spans of the cell,
                            // divided by 10000, against the room area.
                            int brightness = SetBrightness_balance(long_temp * bor_temp / 10000, areaNum);
                            if (wallLines[lineIndex].Contains(vector[i][j]))
                            {
                                Vector2 v2 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2 + long_temp);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2);
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v2, allPointDic, allWallDic))
                                {
                                    // wallLimit 50 keeps the grid 50 from the quarter's edges
                                    // instead of 100.
                                    calculationCeilLight_SolriTia2(roomDto, v2, long_temp, bor_temp, maxfloor, outline, 50, brightness);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline, 50, brightness);
                                }
                            }
                            else
                            {
                                Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2 + long_temp);
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v1, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_SolriTia2(roomDto, v1, long_temp, bor_temp, maxfloor, outline, 50, brightness);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline, 50, brightness);
                                }
                            }
                            isAdd = false;
                            break;
                        }
                    }
                    else
                    {
                        List<Vector2> isSees = new List<Vector2>();
                        foreach (Vector2[] edge in tempLines)
                        {
                            if (edge.Contains(wallLines[lineIndex][0]) || edge.Contains(wallLines[lineIndex][1]))
                                continue;
                            Vector2 crossing = new Vector2();
                            int inter = DrawRoomScript.drawRoomScript.
                                    shareMathD.GetIntersections(
                                     edge[0],
                                     edge[1],
                                     wallLines[lineIndex][0],
                                      wallLines[lineIndex][1], out crossing);
                            if (inter == 1 && !isSees.Contains(crossing))
                            {
                                bool isAddCen = true;
                                foreach (Vector2 s in temp)
                                {
                                    if (s.normalized == crossing.normalized)
                                    {
                                        isAddCen = false;
                                    }
                                }
                                if (isAddCen)
                                    isSees.Add(crossing);
                            }
                        }
                        if (isSees.Count > 0)
                        {
                            moreDots.Add(isSees.ToArray());
                        }
                    }
                }
                if (moreDots.Count > 0)
                {
                    isAdd = false;
                }
                if (isAdd)
                {
                    float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]);
                    float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]);
                    Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                    // Full cells get brightness from their whole area.
                    region.lights = calculationCeilLight_SolriTia2(roomDto, v1, long_temp, bor_temp, maxfloor, outline, 50, SetBrightness_balance(long_temp * bor_temp / 10000, areaNum));
                    if (region.lights.Count > 0)
                    {
                        region.Dots = temp;
                        regions.Add(region);
                    }
                }
            }
        }
        //确认灯光是否重叠
        i = 0;
        for (; i < regions.Count; i++)
        {
            j = 0;
            for (; j < regions.Count; j++)
            {
                if (i == j)
                    continue;
                List<Vector2> duo = new List<Vector2>();
                foreach (Vector2 v2 in regions[j].Dots)
                {
                    if (!regions[i].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                foreach (Vector2 v2 in regions[i].Dots)
                {
                    if (!regions[j].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                if (duo.Count == 4)
                {
                    // The lights of both merged cells are removed, and the combined box gets a
                    // fresh grid with brightness from its own area.
                    List<LightDto> lightDtos = regions[i].lights;
                    lightDtos.AddRange(regions[j].lights);
                    foreach (LightDto l in lightDtos)
                    {
                        roomDto.addLightList.Remove(l);
                    }
                    Region region1 = new Region();
                    region1.Dots = duo;
                    Vector2 v12 = region1.Dots[0];
                    Vector2 v22 = region1.Dots[0];
                    foreach (Vector2 temp in duo)
                    {
                        if (temp.x < v12.x)
                        {
                            v12 = new Vector2(temp.x, v12.y);
                        }
                        else if (temp.x > v22.x)
                        {
                            v22 = new Vector2(temp.x, v22.y);
                        }
                        if (temp.y < v12.y)
                        {
                            v12 = new Vector2(v12.x, temp.y);
                        }
                        else if (temp.y > v22.y)
                        {
                            v22 = new Vector2(v22.x, temp.y);
                        }
                    }
                    float long_temp = Vector2.Distance(new Vector2(0, v12.y), new Vector2(0, v22.y));
                    float bor_temp = Vector2.Distance(new Vector2(v12.x, 0), new Vector2(v22.x, 0));
                    Vector2 v3 = new Vector2(v12.x + bor_temp / 2, v12.y + long_temp / 2);
                    region1.lights = calculationCeilLight_SolriTia2(roomDto, v3, long_temp, bor_temp, maxfloor, outline, 50, SetBrightness_balance(long_temp * bor_temp / 10000, areaNum));
                    regions.RemoveAt(j);
                    regions.RemoveAt(i);
                    regions.Add(region1);
                    i--;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plywood and paint ceiling lights: outline and grid as in createCeilLight_Solritia2, but each
    /// free cell gets a row of strip lights from calculationCeilLight_PlywoodOrPaint. Brightness
    /// comes from a base value that depends on the package and on whether the room has windows.
    /// </summary>
    static void createCeilLight_PlywoodOrPaint(RoomDto roomDto, RenderLightPackage lightPackage, float WinArea)
    {
        float maxfloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 100;
        float maxH = 0;
        foreach (RoomProductDto diaoDing in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Ceiling products are taken from the whole program list and matched by equal
            // RoomDtoGuid, unlike the other ceiling methods, which use RoomProductDtoGUIDList.
            // Only the height is parsed, and the lights go 100 under the tallest product.
            if (diaoDing == null || diaoDing.DeleteStatus == 1 || diaoDing.RoomDtoGuid != roomDto.gUID)
                continue;
            if (diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDing
                || diaoDing.categoryID == (int)ProduceSortList.defaultDiaoDengID)
            {
                float diaoDingHeight = 0;
                string[] diaoDingSizes = diaoDing.realSize.Split('_');
                if (diaoDingSizes.Length == 3
                    && float.TryParse(diaoDingSizes[2], out diaoDingHeight) && diaoDingHeight > maxH)
                {
                    maxH = diaoDingHeight;
                    maxfloor = (float)(diaoDing.marginFloor * ShareMethods.currentProgramData.Scale - diaoDingHeight - 100);
                }
            }
        }
        List<string> inPointList, inWallList;
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out inPointList, out inWallList);
        int i = 0, j = 0, lineIndex = 0;
        List<RoomWallDto> wallDtos = new List<RoomWallDto>();
        // Walls from inWallList only; endpoints use throwing indexers.
        foreach (string guid in inWallList)
        {
            if (allWallDic.ContainsKey(guid))
            {
                RoomWallDto wall = allWallDic[guid];
                wallDtos.Add(wall);
            }
        }
        Vector2[][] wallLines = new Vector2[wallDtos.Count][];
        foreach (RoomWallDto wall in wallDtos)
        {
            Vector2 begin = allPointDic[wall.BeginPointGUID].MyV2();
            Vector2 end = allPointDic[wall.EndPointGUID].MyV2();
            wallLines[i] = new Vector2[] { begin, end };
            i++;
        }
        List<Vector2> outline = new List<Vector2>();
        List<Vector2[]> mergedLines = wallLines.ToList();
        foreach (string temp in inPointList)
        {
            if (allPointDic.ContainsKey(temp))
            {
                RoomPointDto roomPoint = allPointDic[temp];
                Vector2 corner = roomPoint.MyV2();
                Vector2[] otherEnds = new Vector2[2];
                foreach (Vector2[] line in mergedLines)
                {
                    if (line.Contains(corner))
                    {
                        if (line[0] != corner)
                        {
                            otherEnds[0] = line[0];
                        }
                        else if (line[1] != corner)
                        {
                            otherEnds[1] = line[1];
                        }
                    }
                }
                Vector2[] neighbours = otherEnds.ToArray();
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(neighbours[0], neighbours[1], corner)
                    && DrawRoomScript.drawRoomScript.shareMathD.Angle(neighbours[0], neighbours[1], corner) > 1)
                {
                    outline.Add(corner);
                }
                else
                {
                    List<Vector2[]> pieces = new List<Vector2[]>();
                    foreach (Vector2[] line in mergedLines)
                    {
                        if (line.Contains(corner))
                        {
                            if (line.Contains(neighbours[0]) || line.Contains(neighbours[1]))
                            {
                                pieces.Add(line);
                            }
                        }
                    }
                    foreach (Vector2[] piece in pieces)
                    {
                        mergedLines.Remove(piece);
                    }
                    mergedLines.Add(new Vector2[] { neighbours[0], neighbours[1] });
                }
            }
        }
        wallLines = mergedLines.ToArray();
        List<float> X_coordinates = new List<float>();
        List<float> Z_coordinates = new List<float>();
        // Grid values within 1 of each other are merged, the first one seen kept.
        foreach (Vector2 s in outline)
        {
            if (!X_coordinates.Contains(s.x))
            {
                bool isRong = true;
                foreach (float kept in X_coordinates)
                {
                    if (Mathf.Abs(kept - s.x) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    X_coordinates.Add(s.x);
            }
            if (!Z_coordinates.Contains(s.y))
            {
                bool isRong = true;
                foreach (float kept in Z_coordinates)
                {
                    if (Mathf.Abs(kept - s.y) < 1)
                    {
                        isRong = false;
                        break;
                    }
                }
                if (isRong)
                    Z_coordinates.Add(s.y);
            }
        }
        X_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Z_coordinates.Sort((x, y) => { return x.CompareTo(y); });
        Vector2[][] vector = new Vector2[X_coordinates.Count][];
        //除去近线的点
        for (int ki = 0; ki <= wallLines.Length - 1; ki++)
        {
            bool isx1 = true, isx2 = true, isz1 = true, isz2 = true;
            foreach (float temp in X_coordinates)
            {
                if (isx1 && Mathf.Abs(temp - wallLines[ki][0].x) < 1)
                {
                    wallLines[ki][0] = new Vector2(temp, wallLines[ki][0].y);
                    isx1 = false;
                }
                if (isx2 && Mathf.Abs(temp - wallLines[ki][1].x) < 1)
                {
                    wallLines[ki][1] = new Vector2(temp, wallLines[ki][1].y);
                    isx2 = false;
                }
                if (!isx1 && !isx2)
                    break;
            }
            foreach (float temp in Z_coordinates)
            {
                if (isz1 && Mathf.Abs(temp - wallLines[ki][0].y) < 1)
                {
                    wallLines[ki][0] = new Vector2(wallLines[ki][0].x, temp);
                    isz1 = false;
                }
                if (isz2 && Mathf.Abs(temp - wallLines[ki][1].y) < 1)
                {
                    wallLines[ki][1] = new Vector2(wallLines[ki][1].x, temp);
                    isz2 = false;
                }
                if (!isz1 && !isz2)
                    break;
            }
        }
        //确定边
        i = 0;
        foreach (float tempX in X_coordinates)
        {
            List<Vector2> vs = new List<Vector2>();
            foreach (float tempY in Z_coordinates)
            {
                vs.Add(new Vector2(tempX, tempY));
            }
            vector[i] = vs.ToArray();
            i++;
        }
        float areaNum = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(outline.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        //无窗房间亮度更高
        int baseBrightness = WinArea == 0 ? 16 : 14;
        // Base brightness is higher for rooms without windows: 16 or 14 for other packages, 10 or
        // 8 for Paint, and 6 or 4 for Plywood.
        if (lightPackage == RenderLightPackage.Paint)
            baseBrightness = WinArea == 0 ? 10 : 8;
        else if (lightPackage == RenderLightPackage.Plywood)
            baseBrightness = WinArea == 0 ? 6 : 4;
        List<Region> regions = new List<Region>();
        //确认灯光是否能够放下
        i = 0;
        for (; i < vector.Length - 1; i++)
        {
            j = 0;
            for (; j < vector[i].Length - 1; j++)
            {
                Region region = new Region();
                List<Vector2> temp = new List<Vector2>();
                List<Vector2[]> tempLines = new List<Vector2[]>();
                temp.Add(vector[i][j]);
                temp.Add(vector[i][j + 1]);
                temp.Add(vector[i + 1][j]);
                temp.Add(vector[i + 1][j + 1]);
                tempLines.Add(new Vector2[] { vector[i][j], vector[i][j + 1] });
                tempLines.Add(new Vector2[] { vector[i + 1][j], vector[i + 1][j + 1] });
                tempLines.Add(new Vector2[] { vector[i][j], vector[i + 1][j] });
                tempLines.Add(new Vector2[] { vector[i][j + 1], vector[i + 1][j + 1] });
                List<Vector2[]> moreDots = new List<Vector2[]>();
                bool isAdd = true;
                lineIndex = 0;
                for (; lineIndex <= wallLines.Length - 1; lineIndex++)
                {
                    if (temp.Contains(wallLines[lineIndex][0])
                        && temp.Contains(wallLines[lineIndex][1]))
                    {
                        if (wallLines[lineIndex][0].x == wallLines[lineIndex][1].x
                            || wallLines[lineIndex][0].y == wallLines[lineIndex][1].y)
                        {

                        }
                        else
                        {
                            float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]) / 2;
                            float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]) / 2;
                            // Split quarters get brightness from the half-span area, full cells
                            // from the whole cell.
                            int brightness = SetBrightness(baseBrightness, long_temp * bor_temp / 10000, areaNum, lightPackage);
                            if (wallLines[lineIndex].Contains(vector[i][j]))
                            {
                                Vector2 v2 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2 + long_temp);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2);
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v2, allPointDic, allWallDic))
                                {
                                    // These calls pass the y span as width and the x span as
                                    // length.
                                    calculationCeilLight_PlywoodOrPaint(roomDto, v2, long_temp, bor_temp, brightness, maxfloor, outline);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_PlywoodOrPaint(roomDto, v3, long_temp, bor_temp, brightness, maxfloor, outline);
                                }
                            }
                            else
                            {
                                Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                                Vector2 v3 = new Vector2(vector[i][j].x + bor_temp / 2 + bor_temp, vector[i][j].y + long_temp / 2 + long_temp);
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v1, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_PlywoodOrPaint(roomDto, v1, long_temp, bor_temp, brightness, maxfloor, outline);
                                }
                                else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, v3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, v3, allPointDic, allWallDic))
                                {
                                    calculationCeilLight_PlywoodOrPaint(roomDto, v3, long_temp, bor_temp, brightness, maxfloor, outline);
                                }
                            }
                            isAdd = false;
                            break;
                        }
                    }
                    else
                    {
                        List<Vector2> isSees = new List<Vector2>();
                        foreach (Vector2[] edge in tempLines)
                        {
                            if (edge.Contains(wallLines[lineIndex][0]) || edge.Contains(wallLines[lineIndex][1]))
                                continue;
                            Vector2 crossing = new Vector2();
                            int inter = DrawRoomScript.drawRoomScript.
                                    shareMathD.GetIntersections(
                                     edge[0],
                                     edge[1],
                                     wallLines[lineIndex][0],
                                      wallLines[lineIndex][1], out crossing);
                            if (inter == 1 && !isSees.Contains(crossing))
                            {
                                bool isAddCen = true;
                                foreach (Vector2 s in temp)
                                {
                                    if (s.normalized == crossing.normalized)
                                    {
                                        isAddCen = false;
                                    }
                                }
                                if (isAddCen)
                                    isSees.Add(crossing);
                            }
                        }
                        if (isSees.Count > 0)
                        {
                            moreDots.Add(isSees.ToArray());
                        }
                    }
                }
                if (moreDots.Count > 0)
                {
                    isAdd = false;
                }
                if (isAdd)
                {
                    float long_temp = Vector2.Distance(vector[i][j], vector[i][j + 1]);
                    float bor_temp = Vector2.Distance(vector[i][j], vector[i + 1][j]);
                    Vector2 v1 = new Vector2(vector[i][j].x + bor_temp / 2, vector[i][j].y + long_temp / 2);
                    // A cell is stored for merging only when at least one strip fits.
                    region.lights = calculationCeilLight_PlywoodOrPaint(roomDto, v1, long_temp, bor_temp, SetBrightness(baseBrightness, long_temp * bor_temp / 10000, areaNum, lightPackage), maxfloor, outline);
                    if (region.lights.Count > 0)
                    {
                        region.Dots = temp;
                        regions.Add(region);
                    }
                }
            }
        }
        //确认灯光是否重叠
        i = 0;
        for (; i < regions.Count; i++)
        {
            j = 0;
            for (; j < regions.Count; j++)
            {
                if (i == j)
                    continue;
                List<Vector2> duo = new List<Vector2>();
                foreach (Vector2 v2 in regions[j].Dots)
                {
                    if (!regions[i].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                foreach (Vector2 v2 in regions[i].Dots)
                {
                    if (!regions[j].Dots.Contains(v2))
                    {
                        duo.Add(v2);
                    }
                }
                if (duo.Count == 4)
                {
                    List<LightDto> lightDtos = regions[i].lights;
                    lightDtos.AddRange(regions[j].lights);
                    foreach (LightDto l in lightDtos)
                    {
                        roomDto.addLightList.Remove(l);
                    }
                    Region region1 = new Region();
                    region1.Dots = duo;
                    Vector2 v12 = region1.Dots[0];
                    Vector2 v22 = region1.Dots[0];
                    foreach (Vector2 temp in duo)
                    {
                        if (temp.x < v12.x)
                        {
                            v12 = new Vector2(temp.x, v12.y);
                        }
                        else if (temp.x > v22.x)
                        {
                            v22 = new Vector2(temp.x, v22.y);
                        }
                        if (temp.y < v12.y)
                        {
                            v12 = new Vector2(v12.x, temp.y);
                        }
                        else if (temp.y > v22.y)
                        {
                            v22 = new Vector2(v22.x, temp.y);
                        }
                    }
                    float long_temp = Vector2.Distance(new Vector2(0, v12.y), new Vector2(0, v22.y));
                    float bor_temp = Vector2.Distance(new Vector2(v12.x, 0), new Vector2(v22.x, 0));
                    Vector2 v3 = new Vector2(v12.x + bor_temp / 2, v12.y + long_temp / 2);
                    // The merged box gets a new row of strips with brightness from its own area.
                    region1.lights = calculationCeilLight_PlywoodOrPaint(roomDto, v3, long_temp, bor_temp, SetBrightness(baseBrightness, long_temp * bor_temp / 10000, areaNum, lightPackage), maxfloor, outline);
                    regions.RemoveAt(j);
                    regions.RemoveAt(i);
                    regions.Add(region1);
                    i--;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plywood and Paint delegate to SetBrightnessOld. For other packages, brightness drops 0.05
    /// per area unit above 50, either for the cell, or for the room averaged with the base, and
    /// never falls below half the base. With base 16, a cell of 70 gives 15, and a cell of 20 in a
    /// room of 90 averages 16 and 14 to 15.
    /// </summary>
    static int SetBrightness(int brightness, float area, float allarea, RenderLightPackage renderType)
    {
        if (renderType == RenderLightPackage.Plywood || renderType == RenderLightPackage.Paint)
        {
            return SetBrightnessOld(area, allarea, brightness);
        }
        float maxArea = 50;
        int minBrightness = (int)(brightness * 0.5f);
        if (area > maxArea)
        {
            brightness = Mathf.RoundToInt(brightness + (maxArea - area) * 0.05f);
        }
        else if (allarea > maxArea)
        {
            int allBrightness = Mathf.RoundToInt(brightness + (maxArea - allarea) * 0.05f);
            brightness = (brightness + allBrightness) / 2;
        }
        brightness = brightness > minBrightness ? brightness : minBrightness;
        return brightness;
    }

    /// <summary>
    /// Balance brightness starts at 30. A cell above 100 loses 0.1 per unit over; in a room above
    /// 100, the cell's share of the excess times 0.1 is subtracted; otherwise it gains 0.05 per
    /// unit below 100. Casts truncate, and the result is held between 20 and 40. A cell of 20 in a
    /// room of 60 gives 34; a cell of 150 gives 25; a cell of 40 in a room of 200 gives 28.
    /// </summary>
    static int SetBrightness_balance(float area, float allarea)
    {
        int brightness = 30;
        float maxArea = 100;
        if (area > maxArea)
        {
            brightness -= (int)((area - maxArea) * 0.1f);
        }
        else if (allarea > maxArea)
        {
            brightness -= (int)(area / allarea * (allarea - maxArea) * 0.1f);
        }
        else
        {
            brightness += (int)((maxArea - area) * 0.05f);
        }
        brightness = brightness > 20 ? (brightness < 40 ? brightness : 40) : 20;
        return brightness;
    }

    /// <summary>
    /// Plywood and paint brightness around a base area of 25, held between half and twice the base,
    /// rounded up. A cell above 25 loses 0.1 per unit; a cell that is more than 80 percent of the
    /// room gains 0.2 per unit below 25; any other cell, raised to at least 10, loses 0.2 per unit
    /// below 25. With base 10: a cell of 35 gives 9, a cell of 15 in a room of 16 gives 12, and a
    /// cell of 5 in a room of 40 gives 7.
    /// </summary>
    static int SetBrightnessOld(float area, float allarea, int brightness)
    {
        float baseArea = 25;
        int minBrightness = Mathf.CeilToInt(brightness * 0.5f);
        int maxBrightness = Mathf.CeilToInt(brightness * 2f);
        if (area > baseArea)
        {
            brightness = Mathf.RoundToInt(brightness + (baseArea - area) * 0.1f);
        }
        else if (area / allarea > 0.8f)
        {
            // The 0.01 that callers add to the room area keeps the ratio above defined even for an
            // empty outline.
            brightness = Mathf.RoundToInt(brightness + (baseArea - area) * 0.2f);
        }
        else
        {
            if (area < 10)
                area = 10;
            brightness = Mathf.RoundToInt(brightness - (baseArea - area) * 0.2f);
        }
        brightness = brightness < minBrightness ? minBrightness : (brightness > maxBrightness ? maxBrightness : brightness);
        return brightness;
    }

    /// <summary>
    /// Places a row of strip lights across a cell. Sizes are converted to exceptNum units, less a
    /// 1.5 margin, and floored at 0. The long side sets the spacing: none up to 2, 1.5 up to 5, 2.5
    /// up to 10, 3 beyond. Each strip is 0.5 wide and as long as the short side, at least 0.5, and
    /// is turned 90 degrees when the x span is the longer.
    /// </summary>
    static List<LightDto> calculationCeilLight_PlywoodOrPaint(RoomDto roomDto, Vector2 centerV2, float width, float length, int brightness, float marginFloor, List<Vector2> orderDotsList)
    {
        //四周各留0.75米
        float lengthM = length / ShareMethods.exceptNum - 1.5f;
        float widthM = width / ShareMethods.exceptNum - 1.5f;
        if (lengthM < 0)
            lengthM = 0;
        if (widthM < 0)
            widthM = 0;
        float space = 1.5f;
        float longSide = 0;
        float shortSide = 0;
        float lightWidth = 0.5f;
        bool isLength = true;
        if (lengthM > widthM)
        {
            longSide = lengthM;
            shortSide = widthM;
        }
        else
        {
            longSide = widthM;
            shortSide = lengthM;
            isLength = false;
        }
        if (shortSide < 0.5f)
            shortSide = 0.5f;
        //按长边决定灯间距
        if (longSide <= 2)
            space = 0;
        else if (longSide <= 5)
            space = 1.5f;
        else if (longSide <= 10)
            space = 2.5f;
        else
            space = 3;
        float step = 0;
        int lightCount = 1;
        int gapCount = 0;
        if (space > 0)
        {
            // The gap count is the long side over the spacing, rounded down, plus one more gap
            // when the resulting step would exceed the spacing. For a long side of 4, 2 gaps give
            // a step of 1.75, too wide, so there are 3 gaps of about 1.17 and 4 strips.
            gapCount = Mathf.FloorToInt(longSide / space);
            step = (longSide - 0.5f) / gapCount;
            if (step > space)
            {
                gapCount++;
                step = (longSide - 0.5f) / gapCount;
            }
        }
        // With no spacing, the gap count stays 0 and a single strip is placed at the centre.
        lightCount = gapCount + 1;
        float angle = 0;
        if (isLength)
            angle = 90;
        List<LightDto> lights = new List<LightDto>();
        if (lightCount == 1)
        {
            LightDto light = createCeilLightDto_PlywoodOrPaint(roomDto, centerV2, lightWidth, shortSide, brightness, marginFloor, angle, orderDotsList);
            if (light != null)
                lights.Add(light);
        }
        else
        {
            Vector2 firstV2 = centerV2;
            // The row starts half the long side from the centre (toward lower x, or toward higher
            // y when it runs along y) and advances by step, covering the long side minus 0.5 from
            // that end. In the example above, the strips sit at -2, -0.83, 0.33 and 1.5 from the
            // centre, in exceptNum units.
            if (isLength)
                firstV2 = new Vector2(centerV2.x - longSide / 2 * ShareMethods.exceptNum, centerV2.y);
            else
                firstV2 = new Vector2(centerV2.x, centerV2.y + longSide / 2 * ShareMethods.exceptNum);
            for (int index = 0; index < lightCount; index++)
            {
                Vector2 lightV2 = firstV2;
                if (isLength)
                    lightV2 = new Vector2(firstV2.x + index * step * ShareMethods.exceptNum, firstV2.y);
                else
                    lightV2 = new Vector2(firstV2.x, firstV2.y - index * step * ShareMethods.exceptNum);
                LightDto light = createCeilLightDto_PlywoodOrPaint(roomDto, lightV2, lightWidth, shortSide, brightness, marginFloor, angle, orderDotsList);
                if (light != null)
                    lights.Add(light);
            }
        }
        return lights;
    }

    /// <summary>
    /// Makes one rotated area light and returns it only when none of its four rectangle corners is
    /// reported outer: by isInPolygonOuterByVecs against orderDotsList, or by
    /// TriangleInPolygonOuterOtherV2 against the room walls when the list is null. Otherwise it
    /// returns null and adds nothing.
    /// </summary>
    static LightDto createCeilLightDto_PlywoodOrPaint(RoomDto roomDto, Vector2 centerV2, float width, float length, int brightness, float marginFloor, float angle, List<Vector2> orderDotsList)
    {
        LightDto ceilLight = null;
        // Rectangle of length by width, times exceptNum, around the centre, rotated by angle in
        // radians; anything other than four vertices gives null.
        List<Vector2> lightDots = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length * ShareMethods.exceptNum, width * ShareMethods.exceptNum, centerV2, Mathf.Deg2Rad * angle);
        Polygon2 lightPolygon = new Polygon2(4);
        if (lightDots.Count == 4)
        {
            //四个角都在房间内
            bool isInRoom = false;
            if (orderDotsList != null)
            {
                if (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, lightDots[0])
                    && !ShareMethods.isInPolygonOuterByVecs(orderDotsList, lightDots[1])
                    && !ShareMethods.isInPolygonOuterByVecs(orderDotsList, lightDots[2])
                    && !ShareMethods.isInPolygonOuterByVecs(orderDotsList, lightDots[3]))
                {
                    isInRoom = true;
                }
            }
            else if (!ShareMethods.TriangleInPolygonOuterOtherV2(roomDto.WallGUIDList, lightDots[0])
                && !ShareMethods.TriangleInPolygonOuterOtherV2(roomDto.WallGUIDList, lightDots[1])
                && !ShareMethods.TriangleInPolygonOuterOtherV2(roomDto.WallGUIDList, lightDots[2])
                && !ShareMethods.TriangleInPolygonOuterOtherV2(roomDto.WallGUIDList, lightDots[3]))
            {
                isInRoom = true;
            }
            if (isInRoom)
            {
                // The polygon stores the vertices in reverse order. The intersection test below
                // runs only when IsConvex reports counter-clockwise order for both polygons, so
                // the vertex order matters for it.
                lightPolygon[0] = lightDots[3];
                lightPolygon[1] = lightDots[2];
                lightPolygon[2] = lightDots[1];
                lightPolygon[3] = lightDots[0];
                lightPolygon.UpdateEdges();
                ceilLight = ShareMethods.createDefaultWindowLight();
                ceilLight.closeAffectSpecualr = true;
                ceilLight.color = "255_241_230";
                ceilLight.angleX = 0;
                ceilLight.productGUID = Guid.NewGuid().ToString();
                ceilLight.angle = angle;
                // Size is each dimension times exceptNum times Scale, truncated.
                ceilLight.size = (int)(length * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale) + "_" + (int)(width * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale);
                ceilLight.coordinate = centerV2.x + "_" + centerV2.y;
                ceilLight.marginFloor = marginFloor;
                ceilLight.brightness = brightness;
                ceilLight.excludeList = new List<string>();
                foreach (string guid in roomDto.RoomProductDtoGUIDList)
                {
                    RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
                    if (pro == null || pro.DeleteStatus == 1)
                        continue;
                    if (pro.categoryID == (int)ProduceSortList.defaultDiaoDing
                        || pro.categoryID == (int)ProduceSortList.defaultDiaoDengID)
                    {
                        continue;
                    }
                    else if (pro.categoryID == (int)ProduceSortList.defaultTongDeng
                        || pro.categoryID == (int)ProduceSortList.ceilLightID)
                    {
                        ceilLight.excludeList.Add(pro.gUID);
                    }
                    else
                    {
                        string[] s1 = pro.realSize.Split('_');
                        string[] s2 = pro.coordinate.Split('_');
                        float l = 0, w = 0, h = 0, x = 0, y = 0;
                        if (float.TryParse(s1[0], out l) && float.TryParse(s1[1], out w) &&
                            float.TryParse(s1[2], out h) && float.TryParse(s2[0], out x) &&
                            float.TryParse(s2[1], out y)
                            && h + pro.marginFloor * ShareMethods.currentProgramData.Scale >= ceilLight.marginFloor)
                        {
                            //产品与灯光投影相交则排除
                            List<Vector2> proDots = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(l / ShareMethods.furnitureScale, w / ShareMethods.furnitureScale, new Vector2(x, y), Mathf.Deg2Rad * (float)pro.angle);
                            // A product tall enough to reach the light is excluded only when its
                            // footprint (realSize divided by furnitureScale, rotated by its angle)
                            // intersects the light rectangle; a product that fails the convex
                            // counter-clockwise check is never excluded.
                            if (lightDots.Count == 4 && proDots.Count == 4)
                            {
                                Polygon2 proPolygon = new Polygon2(4);
                                proPolygon[0] = proDots[3];
                                proPolygon[1] = proDots[2];
                                proPolygon[2] = proDots[1];
                                proPolygon[3] = proDots[0];
                                proPolygon.UpdateEdges();
                                Orientations lightOrientation;
                                bool lightConvex = lightPolygon.IsConvex(out lightOrientation, 1e-05f);
                                Orientations proOrientation;
                                bool proConvex = proPolygon.IsConvex(out proOrientation, 1e-05f);
                                if (lightConvex && proConvex && lightOrientation == Orientations.CCW && proOrientation == Orientations.CCW)
                                {
                                    if (Intersection.TestConvexPolygon2ConvexPolygon2(lightPolygon, proPolygon))
                                    {
                                        ceilLight.excludeList.Add(pro.gUID);
                                    }
                                }
                            }
                        }
                    }
                }
                roomDto.addLightList.Add(ceilLight);
                ceilLight.saveDefJsonStr();
            }
        }
        return ceilLight;
    }

    /// <summary>
    /// Adds a small area light under every downlight and ceiling-light product that belongs to this
    /// room, searching the whole program's product list. Along the way it writes the found room
    /// GUID back onto grouped products' group records.
    /// </summary>
    static void createCellProLight_PlywoodOrPaint(RoomDto roomDto)
    {
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pro == null || pro.DeleteStatus == 1)
                continue;
            if (pro.categoryID != (int)ProduceSortList.defaultTongDeng
                && pro.categoryID != (int)ProduceSortList.ceilLightID)
                continue;
            string[] proCors = pro.coordinate.Split('_');
            string roomGuid = string.Empty;
            HouseGroupProduct tempGroupProduct = null;
            HouseGroupProduct tempLevelOneGroupProdcut = null;
            // Room membership: a grouped product takes the room found at its level-one group's
            // coordinate and stores it on both group records. Other products either already name
            // this room or are located by their own coordinate.
            GroupController.Instance.GetProductInGroupAndLevel1Group(pro.gUID, out tempGroupProduct, out tempLevelOneGroupProdcut);
            //确定产品所在房间
            if (tempGroupProduct != null && tempLevelOneGroupProdcut != null)
            {
                string[] groupCors = tempLevelOneGroupProdcut.coordinate.Split('_');
                // float.Parse throws on a malformed coordinate, ending the stage.
                Vector2 groupV2 = new Vector2(float.Parse(groupCors[0]), float.Parse(groupCors[1]));
                roomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(groupV2);
                tempLevelOneGroupProdcut.RoomDtoGUID = roomGuid;
                tempGroupProduct.RoomDtoGUID = roomGuid;
            }
            else if (pro.RoomDtoGuid == roomDto.gUID)
            {
                roomGuid = pro.RoomDtoGuid;
            }
            else
            {
                Vector2 proV2 = new Vector2(float.Parse(proCors[0]), float.Parse(proCors[1]));
                roomGuid = ShareMethods.GetLoactionInRoomInside_lantavia(proV2);
            }
            if (roomGuid == roomDto.gUID)
            {
                string[] sizes = pro.realSize.Split('_');
                string[] cors = pro.coordinate.Split('_');
                float l = 0, w = 0, h = 0, x = 0, y = 0;
                if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
                    && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
                    && float.TryParse(cors[1], out y))
                {
                    if (tempGroupProduct != null && tempLevelOneGroupProdcut != null)
                    {
                        GameObject proGh = ShareMethods.GetProductGObj(pro.gUID, null);
                        if (proGh != null)
                        {
                            Vector3 proV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(proGh.transform.position);
                            x = proV3.x;
                            y = proV3.y;
                        }
                    }
                    LightDto cellLight = ShareMethods.createDefaultWindowLight();
                    cellLight.brightness = 2;
                    cellLight.color = "255_241_230";
                    cellLight.angleX = 0;
                    cellLight.angle = 0;
                    // The light sits 100 below the product's underside.
                    cellLight.marginFloor = (float)(pro.marginFloor * ShareMethods.currentProgramData.Scale - h - 100);
                    // 1.1 times the product size, capped at 500: 300 by 300 gives "330_330", and
                    // 600 by 400 gives "500_440".
                    int lightLength = (int)(l * 1.1f);
                    int lightWidth = (int)(w * 1.1f);
                    if (lightLength > 500)
                        lightLength = 500;
                    if (lightWidth > 500)
                        lightWidth = 500;
                    cellLight.size = lightLength + "_" + lightWidth;
                    // Unlike the other product lights, this one keeps the product's own GUID.
                    cellLight.productGUID = pro.gUID;
                    cellLight.coordinate = x + "_" + y;
                    roomDto.addLightList.Add(cellLight);
                    cellLight.saveDefJsonStr();
                }
            }
        }
    }

    /// <summary>
    /// Spotlights in front of shape-wall products and of categories 7010, 7045, 7352 and 7030 whose
    /// wall is in the tables. A product 2400 or longer gets a centre light plus a pair every 120
    /// either side; shorter ones get the centre light only.
    /// </summary>
    static void createWallProductLight_PlywoodOrPaint(RoomDto roomDto, int lightValue = 1000)
    {
        float roomHeight = ShareMethods.returnRoomHeight(roomDto) * 1000;
        foreach (string guid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto pro = ShareMethods.GetProductDataByGUID(guid);
            if (pro == null || pro.DeleteStatus == 1)
                continue;
            string[] sizes = pro.realSize.Split('_');
            string[] cors = pro.coordinate.Split('_');
            float l = 0, w = 0, h = 0, x = 0, y = 0;
            if (float.TryParse(sizes[0], out l) && float.TryParse(sizes[1], out w)
                && float.TryParse(sizes[2], out h) && float.TryParse(cors[0], out x)
                && float.TryParse(cors[1], out y))
            {
                HouseGroupProduct tempGroupProduct = null;
                HouseGroupProduct tempLevelOneGroupProdcut = null;
                GroupController.Instance.GetProductInGroupAndLevel1Group(pro.gUID, out tempGroupProduct, out tempLevelOneGroupProdcut);
                if (tempGroupProduct != null && tempLevelOneGroupProdcut != null)
                {
                    GameObject proGh = ShareMethods.GetProductGObj(pro.gUID, null);
                    if (proGh != null)
                    {
                        Vector3 proV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(proGh.transform.position);
                        x = proV3.x;
                        y = proV3.y;
                    }
                }
                bool isZaoXingQiang = zaoXingQiangCategorys.Contains(pro.categoryID + string.Empty);
                if (isZaoXingQiang || pro.categoryID == 7010 || pro.categoryID == 7045
                    || pro.categoryID == 7352 || pro.categoryID == 7030)
                {
                    RoomWallDto wallDto = null;
                    if (allWallDic.ContainsKey(pro.wallGUID) == true)
                        wallDto = allWallDic[pro.wallGUID];
                    if (wallDto != null)
                    {
                        RoomPointDto beginPointDto = null;
                        if (allPointDic.ContainsKey(wallDto.BeginPointGUID) == true)
                            beginPointDto = allPointDic[wallDto.BeginPointGUID];
                        RoomPointDto endPointDto = null;
                        if (allPointDic.ContainsKey(wallDto.EndPointGUID) == true)
                            endPointDto = allPointDic[wallDto.EndPointGUID];
                        if (beginPointDto == null || endPointDto == null)
                            continue;
                        if (isZaoXingQiang && !string.IsNullOrEmpty(pro.wallGUID))
                        {
                            // For shape-wall products, marginLeft is overwritten with the distance
                            // from the wall's begin point to the product position.
                            pro.marginLeft = Vector2.Distance(new Vector2(x, y), beginPointDto.MyV2());
                        }
                        //产品前方40cm
                        Vector2[] vectors = DrawRoomScript.drawRoomScript.shareMathD.getp(beginPointDto.MyV2(), new Vector2(x, y), w / 10 + 40);
                        // Light points come from getp at an offset of the product's depth over 10
                        // plus 40. The GuidelinesRay test picks the pair at indices 1 and 0, or 2
                        // and 3. The left and right ends lie half the product's length over 10
                        // either way.
                        Vector2 leftV2 = Vector2.zero;
                        Vector2 rightV2 = Vector2.zero;
                        Vector2 centerV2 = Vector2.zero;
                        if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(vectors[0], vectors[1]), allPointDic, allWallDic))
                        {
                            leftV2 = Vector2.MoveTowards(vectors[1], vectors[0], l / 2 / 10);
                            rightV2 = Vector2.MoveTowards(vectors[1], vectors[0], -l / 2 / 10);
                        }
                        else
                        {
                            leftV2 = Vector2.MoveTowards(vectors[2], vectors[3], l / 2 / 10);
                            rightV2 = Vector2.MoveTowards(vectors[2], vectors[3], -l / 2 / 10);
                        }
                        centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(leftV2, rightV2);
                        // Shape-wall lights hang at the product height minus 200. Other categories
                        // go 200 above their top, or 10 under the room height when that would be
                        // exceeded.
                        float lightFloor = h - 200;
                        if (!isZaoXingQiang)
                        {
                            lightFloor = h + (float)pro.marginFloor * 10 + 200;
                            if (roomHeight < lightFloor)
                                lightFloor = roomHeight - 10;
                        }
                        if (l >= 2400)
                        {
                            LightDto centerLight = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFloor, lightValue);
                            centerLight.productGUID = Guid.NewGuid().ToString();
                            centerLight.coordinate = centerV2.x + "_" + centerV2.y;
                            roomDto.addLightList.Add(centerLight);
                            centerLight.saveDefJsonStr();
                            //两侧每1.2米一个射灯
                            int sideCount = Mathf.FloorToInt(l / 2 / 1200);
                            // sideCount is the length over 2400, rounded down: 3000 gives one pair
                            // at 120, and 5000 gives two pairs, at 120 and 240.
                            for (int index = 0; index < sideCount; index++)
                            {
                                Vector2 sideLeftV2 = Vector2.MoveTowards(centerV2, leftV2, 120 * (index + 1));
                                Vector2 sideRightV2 = Vector2.MoveTowards(centerV2, rightV2, 120 * (index + 1));
                                LightDto leftLight = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFloor, lightValue);
                                leftLight.productGUID = Guid.NewGuid().ToString();
                                leftLight.coordinate = sideLeftV2.x + "_" + sideLeftV2.y;
                                roomDto.addLightList.Add(leftLight);
                                leftLight.saveDefJsonStr();

                                LightDto rightLight = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFloor, lightValue);
                                rightLight.productGUID = Guid.NewGuid().ToString();
                                rightLight.coordinate = sideRightV2.x + "_" + sideRightV2.y;
                                roomDto.addLightList.Add(rightLight);
                                rightLight.saveDefJsonStr();
                            }
                        }
                        else
                        {
                            LightDto centerLight = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(lightFloor, lightValue);
                            centerLight.productGUID = Guid.NewGuid().ToString();
                            centerLight.coordinate = centerV2.x + "_" + centerV2.y;
                            roomDto.addLightList.Add(centerLight);
                            centerLight.saveDefJsonStr();
                        }
                    }
                }
            }
        }
    }
    #endregion
}
