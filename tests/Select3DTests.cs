using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>3D selection with distance lines, custom-cabinet collisions and a wall's openings.</summary>
public class Select3DTests
{
    /// <summary>The plan in 3D around room R2 (sofa F2, custom cabinet F3 on wall W3), the company set first.</summary>
    static Session In3D(string plan = null, string company = "Other")
    {
        var session = new Session();
        session.Run("CSencesController SetCustomerInfo {\"CustomerID\":1,\"CompanyID\":2,\"CompanyName\":\"" + company + "\"}");
        session.Player.SendPlan(plan ?? Session.ExamplePlan);
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R2"));
        session.Run("Go3DScript Go3DSetDefault false");
        // The models are downloaded in the background; the cabinet is placed on its wall after.
        session.FramesUntil(() => ShareMethods.GetProduct3DGObj("F3") != null && ShareMethods.GetProduct3DGObj("F3").transform.parent.name == "W3");
        session.Run("frame 30");
        return session;
    }

    /// <summary>A tap on a product's 3D object, at the screen point of a point offset from its base.</summary>
    static string TapOn(Session session, string guid, Vector3 offset)
    {
        Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(ShareMethods.GetProduct3DGObj(guid).transform.position + offset);
        return session.Run("tap " + (int)p.x + " " + (int)p.y);
    }

    /// <summary>A point on the side of a cabinet on wall W3 that the camera sees.</summary>
    static readonly Vector3 OnSide = new Vector3(-0.1f, 1f, -0.55f);

    static Transform Button(string name) { return DrawWallSizeInfo.current.MarginInputParent.Find(name); }

    /// <summary>A finger presses and lifts on a distance button of the selection.</summary>
    static void PressButton(Session session, string name)
    {
        Vector3 p = Button(name).position;
        session.Run("press " + (int)p.x + " " + (int)p.y);
        session.Run("release " + (int)p.x + " " + (int)p.y);
    }

    /// <summary>Keys of the number pad, then its confirm.</summary>
    static void TypeAndConfirm(Session session, params string[] keys)
    {
        foreach (string key in keys)
            session.Run("InputNumberPanel InputKey " + key);
        session.Run("InputNumberPanel Sure");
    }

    /// <summary>A tap on empty space ends the selection (and the selection's static state with it).</summary>
    static void EndSelection(Session session) { session.Run("tap 960 1070"); }

    /// <summary>The example plan with a second custom cabinet F5 on wall W3 whose span overlaps F3's.</summary>
    static string PlanWithTwoCabinets()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JObject house = (JObject)plan["HouseLayoutSolution"];
        JObject f4 = (JObject)house["RoomProductDtoList"].Single(p => (string)p["gUID"] == "F3").DeepClone();
        f4["gUID"] = "F5";
        f4["coordinate"] = "353.5_35";
        ((JArray)house["RoomProductDtoList"]).Add(f4);
        ((JArray)house["RoomList"].Single(r => (string)r["gUID"] == "R2")["RoomProductDtoGUIDList"]).Add("F5");
        return plan.ToString();
    }

    /// <summary>The example plan with products added to room R2, each the sofa's entry with the
    /// fields given (JSON).</summary>
    static string PlanWith(params string[] products)
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JObject house = (JObject)plan["HouseLayoutSolution"];
        foreach (string fields in products)
        {
            JObject pro = (JObject)house["RoomProductDtoList"].Single(p => (string)p["gUID"] == "F2").DeepClone();
            pro.Merge(JObject.Parse(fields));
            ((JArray)house["RoomProductDtoList"]).Add(pro);
            ((JArray)house["RoomList"].Single(r => (string)r["gUID"] == "R2")["RoomProductDtoGUIDList"]).Add(pro["gUID"]);
        }
        return plan.ToString();
    }

    /// <summary>The screen point of a world point.</summary>
    static string At(Vector3 world)
    {
        Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(world);
        return (int)p.x + " " + (int)p.y;
    }

    static string Shader(string guid)
    {
        return ShareMethods.GetProduct3DGObj(guid).transform.GetChild(0).Find("Furniture").GetComponent<Renderer>().material.shader?.name;
    }

    [Fact]
    public void ATapOnTheSofaOutlinesItWithItsDistancesToTheDrawnWallFacesAndATapOnEmptySpaceClearsIt()
    {
        var session = In3D();
        Assert.DoesNotContain("error", TapOn(session, "F2", new Vector3(0, 0.4f, 0)));

        Assert.Equal("F2", DrawWallSizeInfo.current.currentObj.name);
        Assert.Contains(session.Run("draw").Split('\n'), l => l.StartsWith("GL QUADS (0.697, 0, -1.95)-(0.603, 0, -1.95)"));
        // Sofa 2.2 x 0.9 m at (1.75, -1.5); the lines end at the drawn faces of R2's walls (W4 y 2.26,
        // W2 y -2.26, W7 x -0.26, W3 x 3.76).
        OnWallLineJoint lines = DrawWallSizeInfo.wallLineJoint;
        Assert.False(lines.onWall);
        Assert.Equal(3.31f, lines.up.length, 3);
        Assert.Equal(0.31f, lines.down.length, 3);
        Assert.Equal(0.91f, lines.left.length, 3);
        Assert.Equal(0.91f, lines.right.length, 3);
        // Only custom cabinets get the distance buttons and the red lines.
        Assert.False(DrawWallSizeInfo.showObjectBounds);
        Assert.Null(Button("left"));

        session.Run("tap 960 1070");
        Assert.Null(DrawWallSizeInfo.current.currentObj);
        Assert.Empty(DrawWallSizeInfo.wallSizeLines);
        Assert.DoesNotContain("GL QUADS", session.Run("draw"));
    }

    [Fact]
    public void TheSofasDistanceLineStopsAtTheNearestWallOfARoomWithANotch()
    {
        // R2's side y -250 steps in round a notch from x 320 to 370, 150 deep: the sofa's right
        // line (from x 2.85) meets the notch's wall W10 (face x 2.96) before W3, listed first.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JObject house = (JObject)plan["HouseLayoutSolution"];
        foreach (JToken point in JArray.Parse("[{'gUID':'P7','x':320,'y':-250},{'gUID':'P8','x':320,'y':-100},{'gUID':'P9','x':370,'y':-100},{'gUID':'P10','x':370,'y':-250}]"))
            ((JArray)house["PointList"]).Add(point);
        house["WallList"][1]["EndPointGUID"] = "P10";
        foreach (string wall in new[] { "W8 P10 P9", "W9 P9 P8", "W10 P8 P7", "W11 P7 P2" })
        {
            JToken copy = house["WallList"][1].DeepClone();
            string[] w = wall.Split(' ');
            (copy["gUID"], copy["BeginPointGUID"], copy["EndPointGUID"]) = (w[0], w[1], w[2]);
            ((JArray)house["WallList"]).Add(copy);
        }
        JToken room = house["RoomList"][1];
        room["PointGUIDList"] = JArray.Parse("['P2','P7','P8','P9','P10','P3','P4','P5']");
        room["WallGUIDList"] = JArray.Parse("['W2','W3','W4','W7','W8','W9','W10','W11']");
        var session = In3D(plan.ToString());

        TapOn(session, "F2", new Vector3(0, 0.4f, 0));
        Assert.Equal("F2", DrawWallSizeInfo.current.currentObj.name);
        Assert.Equal(0.11f, DrawWallSizeInfo.wallLineJoint.right.length, 3);
        EndSelection(session);
    }

    [Fact]
    public void ATapOnTheWallCabinetShowsItsDistancesAlongTheWallToTheDrawnFacesWithTheirButtons()
    {
        var session = In3D();
        string told = TapOn(session, "F3", OnSide);

        // F3: 1.2 m along wall W3 (z 0.9 to 2.1), 2 m high, on the floor, room 2.8 m high; the faces
        // of W2 and W4 stand at z -2.26 and 2.26.
        OnWallLineJoint lines = DrawWallSizeInfo.wallLineJoint;
        Assert.DoesNotContain("error", told);
        Assert.True(lines.onWall);
        Assert.Equal(0.8f, lines.up.length, 3);
        Assert.Equal(3.16f, lines.left.length, 3);
        Assert.Equal(0.16f, lines.right.length, 3);
        Assert.Contains(session.Run("draw").Split('\n'), l => l.StartsWith("GL QUADS (3.713, 1, -2.26)-(3.807, 1, -2.26)-(3.806, 1, 0.9)") && l.Contains("RGBA(1.000, 0.000, 0.000"));
        Assert.Equal(new[] { "up", "down", "left", "right" }, new[] { "up", "down", "left", "right" }.Where(n => Button(n) != null && Button(n).gameObject.activeSelf));
        EndSelection(session);
    }

    [Fact]
    public void ADistanceTypedForTheWallCabinetMovesItAlongItsWallToThatGapFromTheDrawnFaceCappedAtTheTwoGaps()
    {
        var session = In3D();
        TapOn(session, "F3", OnSide);
        Transform f3 = ShareMethods.GetProduct3DGObj("F3").transform;
        Vector3 before = f3.position;

        PressButton(session, "right");
        Assert.Equal("160", InputNumberPanel.Instance.value);
        TypeAndConfirm(session, "del", "del", "del", "1", "0", "0");

        // F3 slides 0.06 m along W3 (world z) to 0.1 m from W4's face (z 2.26), staying on the wall;
        // its gaps, labels and data follow.
        OnWallLineJoint lines = DrawWallSizeInfo.wallLineJoint;
        Assert.Equal(0.1f, lines.right.length, 3);
        Assert.Equal(3.22f, lines.left.length, 3);
        Assert.Equal(2.16f, f3.position.z + 0.6f, 3);
        Assert.Equal(before.x, f3.position.x, 4);
        Assert.Equal(before.z + 0.06f, f3.position.z, 3);
        Assert.Equal("100", Button("right").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.Equal(156, ChangeProduct.GetCoordinate(ShareMethods.GetProductDataByGUID("F3").coordinate).y, 1);

        // On a wall up is the gap to the ceiling: the cabinet rises off the floor.
        PressButton(session, "up");
        TypeAndConfirm(session, "del", "del", "del", "5", "0", "0");
        Assert.Equal(0.5f, lines.up.length, 3);
        Assert.Equal(0.3f, lines.down.length, 3);

        // More than the two opposite gaps together (3.32 m) is capped: the cabinet reaches the far corner.
        PressButton(session, "right");
        foreach (string key in new[] { "del", "del", "del", "9", "9", "9", "9" })
            session.Run("InputNumberPanel InputKey " + key);
        Assert.Equal("3320", InputNumberPanel.Instance.value);
        session.Run("InputNumberPanel Sure");
        Assert.Equal(3.32f, lines.right.length, 3);
        Assert.Equal(0f, lines.left.length, 2);
        EndSelection(session);
    }

    [Fact]
    public void OverlappingCabinetsOfASolriTiaPlanAreOutlinedInRedWithTheAlertUntilMovedApart()
    {
        var session = In3D(PlanWithTwoCabinets(), "SolriTia");
        GameObject alert = ShareMethods.GetSubGameObjectBySubName(ShareMethods.shareMethods.PCCanvasGObj, "CabinetColliderAlertPanel");

        Assert.True(alert.activeSelf);
        Assert.Equal(new[] { "F3", "F5" }, CheckCabinetCollider.changeMatPro.Select(p => p.gUID).OrderBy(g => g).ToArray());
        Assert.StartsWith("Unlit/ModelOutLine", Shader("F3"));
        Assert.Equal(new Color(200 / 255f, 90 / 255f, 90 / 255f, 1), ShareMethods.GetProduct3DGObj("F5").transform.GetChild(0).Find("Furniture").GetComponent<Renderer>().material.GetColor("_OutlineColor"));

        // F3 typed 50 mm from its wall's far end (z 1.01 to 2.21) stands clear of F5 (z -0.25 to
        // 0.95): both get the opaque model shader back and the alert goes.
        TapOn(session, "F3", OnSide + new Vector3(0, 0, 1));
        Assert.Equal("F3", DrawWallSizeInfo.current.currentObj.name);
        PressButton(session, "right");
        TypeAndConfirm(session, "del", "del", "del", "5", "0");
        Assert.False(alert.activeSelf);
        Assert.Empty(CheckCabinetCollider.changeMatPro);
        Assert.Equal("Custom/RotateUVsV2", Shader("F3"));
        Assert.Equal("Custom/RotateUVsV2", Shader("F5"));
        EndSelection(session);
    }

    [Fact]
    public void ForAnotherCompanyOverlappingCabinetsStayAsTheyAre()
    {
        var session = In3D(PlanWithTwoCabinets(), "Other");

        Assert.False(ShareMethods.GetSubGameObjectBySubName(ShareMethods.shareMethods.PCCanvasGObj, "CabinetColliderAlertPanel").activeSelf);
        Assert.DoesNotContain("ModelOutLine", Shader("F3"));
    }

    [Fact]
    public void ATapOnAFloorBorderSelectsItAndDeleteBoDaXianRemovesIt()
    {
        // A border area 0.4 x 1 m on R2's floor beside the sofa, with its four edges.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        plan["HouseLayoutSolution"]["RoomList"][1]["BoDaXianList"] = JArray.Parse(
            "[{'GUID':'BD1','BoDaXianPoints':[{'GUID':'B1','X':300,'Y':-200},{'GUID':'B2','X':340,'Y':-200},{'GUID':'B3','X':340,'Y':-100},{'GUID':'B4','X':300,'Y':-100}]," +
            "'BoDaXianWalls':[{'GUID':'E1','BeginPointGUID':'B1','EndPointGUID':'B2'},{'GUID':'E2','BeginPointGUID':'B2','EndPointGUID':'B3'},{'GUID':'E3','BeginPointGUID':'B3','EndPointGUID':'B4'},{'GUID':'E4','BeginPointGUID':'B4','EndPointGUID':'B1'}]}]");
        var session = In3D(plan.ToString());

        session.Run("tap " + At(new Vector3(3.2f, 0, -1.5f)));

        // The area is the selection, outlined by its floor box (x 3 to 3.4, z -2 to -1).
        Assert.Equal("BD1", CHouse3D.cHouse3D.currentChooseProduct.name);
        Assert.Contains("OnTapChooseBoDaXian boDaXianFenQu", System.IO.File.ReadAllText(System.IO.Path.Combine(session.DataPath, "Diagnosis.txt")));
        Assert.Contains("GL QUADS (3.4, 0.05, -2.047)-(3.4, 0.05, -1.953)-(3, 0.05, -1.953)-(3, 0.05, -2.047)", session.Run("draw"));

        // An edge (E4, along x = 3) is selected as its own and outlined.
        string told = session.Run("tap " + At(new Vector3(3f, 0, -1.5f)));
        Assert.DoesNotContain("error", told);
        Assert.Equal("E4", CHouse3D.cHouse3D.currentChooseProduct.name);
        Assert.Contains("GL QUADS", session.Run("draw"));
        // A drag on it measures to the nearest walls: on the left W7's face (x -0.26), not W6 behind it.
        session.Run("drag " + At(new Vector3(3f, 0, -1.5f)) + " " + At(new Vector3(3f, 0, -1.1f)));
        Assert.Equal(-0.26f, DrawWallSizeInfo.wallLineJoint.left.end.x, 3);
        session.Run("tap " + At(new Vector3(3f, 0, -1.5f)));
        Assert.Equal("E4", CHouse3D.cHouse3D.currentChooseProduct.name);

        // The delete takes the border, its area and edges.
        session.Run("CHouse3D Modification3DHouseParams {\"methodType\":\"deleteBoDaXian\"}");
        Assert.Null(GameObject.Find("BD1"));
        Assert.Null(GameObject.Find("E4"));
        Assert.DoesNotContain("GL QUADS", session.Run("draw"));
    }

    [Fact]
    public void ATapOnAColumnsSkirtingSelectsItAndAHeightOf120RaisesItAsOnAWall()
    {
        // A column 0.4 m square left of the sofa, with skirting 80 high, as R2's walls have.
        var session = In3D(PlanWith("{'gUID':'F5','realSize':'400_400_2800','coordinate':'-20_100','zhuZiTiJiaoXianID':'4001','zhuZiTiJiaoXianHeight':80}"));
        Transform skirting = GlobalObject.tijiaoxianParent.transform.Find("F5_a_tijiaoxian");
        Assert.Equal(GlobalObject.tijiaoxianParent.transform.Find("W7_a_tijiaoxian").localScale.y, skirting.GetComponent<Renderer>().bounds.size.y, 3);

        session.Run("tap " + At(new Vector3(-0.2f, 0.4f, 0.79f)));
        Assert.Same(skirting.gameObject, CHouse3D.cHouse3D.curTiJiaoXianAndDingXian);

        session.Run("CHouse3D ChangeTiJiaoXianAndDingXianHeight 120 true");
        Bounds raised = GlobalObject.tijiaoxianParent.transform.Find("F5_a_tijiaoxian").GetComponent<Renderer>().bounds;
        Assert.Equal((0f, 1.2f), (raised.min.y, raised.size.y));
        EndSelection(session);
    }

    [Fact]
    public void AFreeStandingCabinetsDistanceLineStopsAtTheSofa()
    {
        // A cabinet 0.6 x 0.4 m, 2 m high, free-standing behind the sofa (whose back is at z -1.05).
        var session = In3D(PlanWith("{'gUID':'F5','categoryID':1045,'realSize':'600_400_2000','coordinate':'175_0'}"));

        TapOn(session, "F5", new Vector3(0, 1.5f, -0.2f));

        Assert.Equal("F5", DrawWallSizeInfo.current.currentObj.name);
        Assert.Equal(0.85f, DrawWallSizeInfo.wallLineJoint.down.length, 3);
        EndSelection(session);
    }

    [Fact]
    public void FreeStandingCabinetsApartDoNotCollideButOneDraggedIntoTheWallCabinetDoes()
    {
        // Two cabinets 0.6 x 0.4 m, 2 m apart in the middle of R2.
        var session = In3D(PlanWith(
            "{'gUID':'F5','categoryID':1045,'realSize':'600_400_800','coordinate':'250_150'}",
            "{'gUID':'F6','categoryID':1045,'realSize':'600_400_800','coordinate':'50_150'}"), "SolriTia");
        GameObject alert = ShareMethods.GetSubGameObjectBySubName(ShareMethods.shareMethods.PCCanvasGObj, "CabinetColliderAlertPanel");
        Assert.False(alert.activeSelf);
        Assert.Empty(CheckCabinetCollider.changeMatPro);

        // F5 dragged by its arrow 1 m along x, into the wall cabinet F3 (x 3.43 to 3.88).
        TapOn(session, "F5", new Vector3(0, 0.7f, -0.2f));
        Vector3 f5 = ShareMethods.GetProduct3DGObj("F5").transform.position;
        session.Run("drag " + At(f5) + " " + At(f5 + Vector3.right));

        Assert.Equal(3.5f, ShareMethods.GetProduct3DGObj("F5").transform.position.x, 1);
        Assert.True(alert.activeSelf);
        Assert.Equal(new[] { "F3", "F5" }, CheckCabinetCollider.changeMatPro.Select(p => p.gUID).OrderBy(g => g).ToArray());
        EndSelection(session);
    }

    [Fact]
    public void ADragThatStartsOnTheSofasArrowMovesTheSofaWhileTheCameraStaysStill()
    {
        var session = In3D();
        TapOn(session, "F2", new Vector3(0, 0.4f, 0));
        Transform camera = GlobalObject.camera3D.transform;
        (Vector3, Quaternion) pose = (camera.position, camera.rotation);
        Vector3 arrow = GlobalObject.camera3D.WorldToScreenPoint(ShareMethods.shareMethods.my3DDragArrow.transform.position);
        int x = (int)arrow.x, y = (int)arrow.y;
        float to = GlobalObject.camera3D.WorldToScreenPoint(ShareMethods.GetProduct3DGObj("F2").transform.position + new Vector3(0.5f, 0, 0)).x;

        // The finger goes down on the arrow and moves halfway: the sofa follows on the floor with
        // its distance lines and the distance moved so far; the 2D plan waits.
        session.Run("press " + x + " " + y);
        for (int i = 1; i <= 4; i++)
        {
            Input.Move(x + (to - x) * i / 8, y);
            session.Run("frame");
        }
        float moved = ShareMethods.GetProduct3DGObj("F2").transform.position.x - 1.75f;
        Assert.InRange(moved, 0.24f, 0.26f);
        Assert.Equal(0.91f - moved, DrawWallSizeInfo.wallLineJoint.right.length, 3);
        Assert.True(GlobalObject.weiTiao3DLine.activeSelf);
        string label = session.Run("draw").Split('\n').Single(l => l.Contains(" mm\" RGBA(1.000, 0.000, 0.000"));
        Assert.Equal((int)(moved * 1000), int.Parse(label.Split('"')[1].Split(' ')[0]), 1.0);
        Assert.Equal(175f, ShareMethods.GetProductGObj("F2").transform.localPosition.x, 0);

        for (int i = 5; i <= 8; i++)
        {
            Input.Move(x + (to - x) * i / 8, y);
            session.Run("frame");
        }
        Input.Release(to, y);
        session.Run("frame");

        float x3D = ShareMethods.GetProduct3DGObj("F2").transform.position.x;
        Assert.InRange(x3D, 2.24f, 2.26f);
        Assert.Equal(x3D * 100, ChangeProduct.GetCoordinate(ShareMethods.GetProductDataByGUID("F2").coordinate).x, 1);
        Assert.Equal(x3D * 100, ShareMethods.GetProductGObj("F2").transform.localPosition.x, 1);
        Assert.False(GlobalObject.weiTiao3DLine.activeSelf);
        Assert.Equal(pose, (camera.position, camera.rotation));

        // A drag elsewhere turns the camera.
        session.Run("drag 300 900 400 900");
        Assert.NotEqual(pose.Item2, camera.rotation);
        EndSelection(session);
    }

    [Fact]
    public void TheWallCabinetsDistanceButtonsKeepTheirSizeAndLeaveItTappable()
    {
        var session = In3D();
        TapOn(session, "F3", OnSide);
        Assert.All(new[] { "up", "down", "left", "right" }, n => Assert.Equal((80f, 30f), (((RectTransform)Button(n)).rect.width, ((RectTransform)Button(n)).rect.height)));

        // Between its buttons a tap reaches F3: a second tap on it deselects it, a third selects it.
        TapOn(session, "F3", OnSide + new Vector3(0, 0.4f, 0));
        Assert.Null(DrawWallSizeInfo.current.currentObj);
        TapOn(session, "F3", OnSide + new Vector3(0, 0.4f, 0));
        Assert.Equal("F3", DrawWallSizeInfo.current.currentObj.name);
        EndSelection(session);
    }

    [Fact]
    public void AWallsOpeningsAreListedNearestItsStartFirst()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JObject w3 = (JObject)plan["HouseLayoutSolution"]["WallList"].Single(w => (string)w["gUID"] == "W3");
        ((JArray)w3["WallDoorList"]).Add(JObject.Parse("{\"gUID\":\"D2\",\"FlipStatus\":\"00\",\"doorProductID\":\"1001\",\"wallGUID\":\"W3\",\"realSize\":\"900_240_2100\",\"distanceFromStart\":100,\"marginFloor\":0,\"DeleteStatus\":0}"));
        var session = In3D(plan.ToString());

        System.Collections.Generic.List<MyDoorWinInWall> openings;
        CHouse3D.cHouse3D.GetDoorWinListByWall(ShareMethods.GetWallDataByGUID("W3"), out openings, true);

        Assert.Equal(new[] { "D2", "N1" }, openings.Select(o => o._myDoor != null ? o._myDoor.gUID : o._myWin.gUID).ToArray());
        Assert.Equal(new double[] { 100 - ShareMethods.lineWidth, 250 - ShareMethods.lineWidth }, openings.Select(o => o.marginLeft).ToArray());
    }
}
