/*
 * Drives 2D interaction on the example plan through session commands and reads the results back
 * from shared statics. These are the selection in DrawLineTo2D, the four lines of
 * FurnitureMarginLine, the ruler labels under biaoChi and the preceptBiaoChiDto list. Each test
 * starts from a fresh Session, so selection and mode flags do not carry between tests. Distances
 * are shown as plan units times ten: the bed's gap of 61 to W6's face (-315 minus -376) reads 610.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>2D taps and drags on the example plan: selection with distance lines, group
/// multi-select, rulers and typed distances. The 2D camera shows plan (x, y) at
/// screen (960 + x, 540 + y): the bed is at plan (-225, 0), the sofa (175, -150), the cabinet
/// (353.5, 150), the door (-50, 0). The walls' lines are their outer faces; W7, shared by the
/// two rooms, has its body on R2's side (x -50..-26).</summary>
public class Plan2DSelectionTests
{
    static Session Start()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        return session;
    }

    /// <summary>
    /// Finds a plan object by guid anywhere under houseAnchor.
    /// </summary>
    static GameObject Find(string guid) { return ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, guid); }

    /// <summary>
    /// Line0 to Line3 are the four distance lines around the selection.
    /// </summary>
    static Transform Line(int i) { return FurnitureMarginLine.Instance.transform.Find("Line" + i); }

    static string[] ShownDistances()
    {
        // Only active lines count, so a door shows two values and a cleared selection shows none.
        return Enumerable.Range(0, 4).Where(i => Line(i).gameObject.activeSelf).Select(i => Line(i).Find("Label").GetComponent<UILabel>().text).ToArray();
    }

    /// <summary>
    /// Returns an empty array when no ruler has been drawn.
    /// </summary>
    static UILabel[] Rulers() { return DrawRoomScript.drawRoomScript.biaoChi.GetComponentsInChildren<UILabel>(); }

    [Fact]
    public void ATapSelectsTheBedWithItsDistancesToTheDrawnWallFacesWhichFollowADragAndATapOnTheFloorClearsIt()
    {
        var session = Start();
        // Screen (735, 540) is plan (-225, 0), the bed's centre.
        session.Run("tap 735 540");
        Assert.Same(Find("F1"), DrawLineTo2D.current.currentDrawLine2DProductObj);
        // The bed's edge at y -100 is drawn as a thin green quad, 0.02 thick, running from x -315
        // to -135.
        Assert.Contains(session.Run("draw").Split('\n'), l => l.StartsWith("GL QUADS (-315, -99.99, -8)-(-315, -100.01, -8)-(-135, -100.01, -8)") && l.Contains("RGBA(0.000, 1.000, 0.000"));
        // The bed (x -315..-135, y -100..100) to the faces of W5 and W1 (y 226, -226) and W6
        // (x -376); to the right the line runs through W7 to R2's face (x -26).
        Assert.Equal(new[] { "1260", "1260", "610", "1090" }, ShownDistances());

        // A 50-pixel drag to the right moves the bed 50 plan units, from -225 to -175, both in the
        // scene and in its stored coordinate.
        session.Run("drag 735 540 785 540");
        Assert.Equal(-175, Find("F1").transform.localPosition.x, 3);
        Assert.Equal(-175, ZFTools.ConventStringToVector2(ShareMethods.GetProductDataByGUID("F1").coordinate).x, 3);
        session.Run("tap 785 540");
        // Worked numbers: the left edge is now at -265, giving a gap of 111 to -376, and the right
        // edge at -85, giving 59 to -26, so the lines read 1110 and 590.
        Assert.Equal(new[] { "1260", "1260", "1110", "590" }, ShownDistances());

        // Empty floor: the selection is cleared and the room is selected.
        Assert.Contains("native: fnTapSelectRoom(\"R1\", \"卧室\")", session.Run("tap 700 700"));
        Assert.Null(DrawLineTo2D.current.currentDrawLine2DProductObj);
        Assert.Empty(ShownDistances());
        Assert.Equal("R1", ShareMethods.currentClickRoomGUID);
    }

    [Fact]
    public void ATapOnTheDoorShowsItsTwoDistancesAlongItsWall()
    {
        var session = Start();
        // Screen (910, 540) is plan (-50, 0), the door D1 in W7, which stands equally far from
        // both ends.
        session.Run("tap 910 540");
        Assert.Same(Find("D1"), DrawLineTo2D.current.currentDrawLine2DProductObj);
        Assert.Equal(new[] { "2050", "2050" }, ShownDistances());
    }

    [Fact]
    public void ATapOnTheWallCabinetShowsItsDistancesWhichFollowADragAlongItsWall()
    {
        // The walls and F3 540 further right (the ray along F3's back starts far from the origin).
        JObject plan = JObject.Parse(Session.ExamplePlan);
        foreach (JToken point in plan["HouseLayoutSolution"]["PointList"])
            point["x"] = (double)point["x"] + 540;
        plan["HouseLayoutSolution"]["RoomProductDtoList"][2]["coordinate"] = "893.5_150";
        var session = new Session();
        session.Player.SendPlan(plan.ToString());
        // Screen (1853, 690) is plan (893, 150), F3's shifted position.
        session.Run("tap 1853 690");
        // F3 (x 871..916, y 90..210) to W4's and W2's faces (y 226, -226), W7's (x 514), W3's (x 916).
        Assert.Equal(new[] { "160", "3160", "3570", "0" }, ShownDistances());
        // Dragging 50 pixels up moves F3 50 down in plan y, so the gap to y 226 becomes 226 - 160
        // = 66 and the gap to -226 becomes 40 + 226 = 266.
        session.Run("drag 1840 720 1840 670");
        session.Run("tap 1840 670");
        Assert.Equal(new[] { "660", "2660", "3570", "0" }, ShownDistances());
    }

    [Fact]
    public void ADragOnTheDoorMovesItAlongItsWallWithinItAndItsDistancesFollow()
    {
        var session = Start();
        // The door slides along W7, and distanceFromStart tracks plan y plus 250: a 60-pixel drag
        // gives 60 + 250 = 310.
        session.Run("drag 925 540 925 600");
        Assert.Equal(310, ShareMethods.GetDoorDataByGUID("D1").distanceFromStart, 3);
        session.Run("tap 925 600");
        Assert.Equal(new[] { "2650", "1450" }, ShownDistances());
        session.Run("drag 925 600 925 800");
        // The second drag ends at plan y 260, but the door stops at y 205, so distanceFromStart is
        // 205 + 250 = 455.
        Assert.Equal(455, ShareMethods.GetDoorDataByGUID("D1").distanceFromStart, 3);
        Assert.Equal(new Vector2(-50, 205), (Vector2)Find("D1").transform.localPosition);
    }

    [Fact]
    public void GroupModeCollectsProductsOfOneRoomAndRefusesAnotherRoom()
    {
        var session = Start();
        // In group mode, taps add products to currentGroupObjs instead of selecting a single one.
        session.Run("ShareMethods SetAddProductGroup true");
        // Screen (1135, 390) is plan (175, -150), the sofa F2, and (1325, 690) is plan (365, 150),
        // the cabinet F3.
        session.Run("tap 1135 390");
        Assert.Contains("native: fnZuHeBtnShowOrHidden(True)", session.Run("tap 1325 690"));
        Assert.Equal(new[] { "F2", "F3" }, ShareMethods.shareMethods.currentGroupObjs.Select(g => g.name).ToArray());

        // The bed stands in R1, not the group's room, so the tap is refused with a toast, the
        // group keeps two members and nothing is selected.
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"请选择同一个房间中的家具或饰品\", 0)", session.Run("tap 735 540"));
        Assert.Equal(2, ShareMethods.shareMethods.currentGroupObjs.Count);
        Assert.Null(DrawLineTo2D.current.currentDrawLine2DProductObj);
    }

    [Fact]
    public void MeasureModeDrawsItemAndWallRulersOverTheirGapsAndATapInTheGapSendsItsData()
    {
        var session = Start();
        session.Run("ShareMethods SetMeasuringDistance true");
        // In measure mode the first tap picks the bed and the second the sofa. The ruler spans the
        // gap from -135 to 65, which is 200 and reads 2000, and is stored with the second pick
        // first.
        session.Run("tap 735 540");
        session.Run("tap 1135 390");
        Assert.Equal(new[] { "2000" }, Rulers().Select(l => l.text).ToArray());
        BiaoChi ruler = ShareMethods.currentProgramData.preceptBiaoChiDto.Single();
        Assert.Equal(new[] { "F2", "F1" }, new[] { ruler.OBJ1GUID, ruler.OBJ2GUID });

        // The ruler lies over the gap between the bed (x -135) and the sofa (x 65): a tap at x 40.
        Assert.Contains("native: fnSendMeasureMentData(\"{\"Direction\":2,\"Distance\":2000.0,\"SelectGUID\":\"F2\",\"wallGUID\":null,\"LineData\":[{\"GUID\":\"F2\",\"ID\":\"2002\",\"SamllImageUrl\":\"\"},{\"GUID\":\"F1\",\"ID\":\"2001\",\"SamllImageUrl\":\"\"}]}\")", session.Run("tap 1000 440"));

        session.Run("tap 735 540");
        // Screen (572, 640) is plan (-388, 100), on W6's body, so this ruler joins the wall to the
        // bed.
        session.Run("tap 572 640");
        BiaoChi wallRuler = ShareMethods.currentProgramData.preceptBiaoChiDto.Single(b => b.WallGUID != null);
        Assert.Equal(new[] { "W6", "F1" }, new[] { wallRuler.WallGUID, wallRuler.OBJ1GUID });
        // From 5 off W6's line (x -395) to the bed's edge (x -315), its label over that gap.
        UILabel wallLabel = Rulers().Single(l => l.text == "800");
        Assert.InRange(wallLabel.transform.position.x, -395, -315);
    }

    [Fact]
    public void ADistanceTypedOnAWallRulerMakesTheRulerReadIt()
    {
        var session = Start();
        session.Run("ShareMethods SetMeasuringDistance true");
        session.Run("tap 735 540");
        session.Run("tap 572 640");
        // A tap on empty floor comes first. The next tap, at plan (-370, 0), lies in the wall
        // ruler's gap and sends its data with the distance 800.
        session.Run("tap 700 700");
        Assert.Contains("\"Distance\":800.0", session.Run("tap 590 540"));
        // Typing 500 puts the bed's edge 50 from x -395, at -345, so its centre moves to -345 + 90
        // = -255.
        session.Run("Camera2D fnSetFurniturAndWallDistance 500");
        Assert.Equal("500", Rulers().Single().text);
        Assert.Equal(-255, Find("F1").transform.localPosition.x, 3);
    }

    [Fact]
    public void DeletingAProductRemovesItsRulers()
    {
        var session = Start();
        session.Run("ShareMethods SetMeasuringDistance true");
        session.Run("tap 735 540");
        // Screen (614, 370) is plan (-346, -170), on the wardrobe F4, which then gets a ruler
        // reading 60.
        session.Run("tap 614 370");
        Assert.Equal(new[] { "60" }, Rulers().Select(l => l.text).ToArray());
        // Deletes the last-tapped product, F4, which marks it DeleteStatus 1 and removes its ruler
        // from both the drawing and preceptBiaoChiDto.
        session.Run("DrawRoomScript Modification2DHouseParams {\"methodType\":\"delete_2DProduct\",\"paramsAry\":{}}");
        Assert.Equal(1, ShareMethods.GetProductDataByGUID("F4").DeleteStatus);
        Assert.Empty(Rulers());
        Assert.Empty(ShareMethods.currentProgramData.preceptBiaoChiDto);
    }

    [Fact]
    public void AWallOfAnotherRoomIsRefusedAndLeavesNoRuler()
    {
        var session = Start();
        session.Run("ShareMethods SetMeasuringDistance true");
        // Screen (1360, 640) is plan (400, 100), on W3 of room R2, while the bed tapped next
        // stands in R1.
        session.Run("tap 1360 640");
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"请选择家具所在房间的墙壁\", 0)", session.Run("tap 735 540"));
        Assert.Empty(ShareMethods.currentProgramData.preceptBiaoChiDto);
        // Turning measure mode on again posts no toast.
        Assert.DoesNotContain("fnNewAlertCommonToast3DToIOS", session.Run("ShareMethods SetMeasuringDistance true"));
    }

    [Fact]
    public void ATypedRulerDistanceMovesTheProductAndRedrawsItsRuler()
    {
        var session = Start();
        session.Run("ShareMethods SetMeasuringDistance true");
        session.Run("tap 735 540");
        session.Run("tap 1135 390");
        const string data = "{\"Direction\":2,\"Distance\":1500,\"SelectGUID\":\"F2\",\"LineData\":[{\"GUID\":\"F2\",\"ID\":\"2002\"},{\"GUID\":\"F1\",\"ID\":\"2001\"}]}";
        // The typed 1500 is applied, and the reply to the native app is the fnTwoClickCloseIOSUI
        // call with "2".
        Assert.Contains("native: fnTwoClickCloseIOSUI(\"2\")", session.Run("Camera2D SetProductMeasureMent " + data));
        // bed (turned: 180 along x) at -225, gap 150, sofa (220 long): -225 + 90 + 150 + 110
        Assert.Equal(125, Find("F2").transform.localPosition.x, 3);
        // The stored coordinate changes only in x, becoming "125_-150".
        Assert.Equal("125_-150", ShareMethods.GetProductDataByGUID("F2").coordinate);
        Assert.Equal("1500", Rulers().Single().text);
    }

    [Fact]
    public void ADistanceThatPutsTheProductOutsideItsRoomIsRefusedAndSentBack()
    {
        var session = Start();
        const string data = "{\"Direction\":2,\"Distance\":5000,\"SelectGUID\":\"F2\",\"LineData\":[{\"GUID\":\"F2\",\"ID\":\"2002\"},{\"GUID\":\"F1\",\"ID\":\"2001\"}]}";
        string output = session.Run("Camera2D SetProductMeasureMent " + data);
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"输入距离过大，导致产品在房间外，请重新输入\", 0)", output);
        // With 5000 the sofa stays at 175, and the unchanged request is sent back through
        // fnSendMeasureMentData.
        Assert.Contains("native: fnSendMeasureMentData(\"" + data + "\")", output);
        Assert.Equal(175, Find("F2").transform.localPosition.x, 3);
    }

    [Fact]
    public void ADistanceTypedOnTheNumberPadMovesTheSelectedBedOrDoor()
    {
        var session = Start();
        session.Run("tap 735 540");
        // Screen (614, 538) is plan (-346, -2), on the bed's distance line to W6, and the number
        // pad keys follow.
        session.Run("tap 614 538");
        // Three deletes clear "610" and 1000 is typed, so on Sure the bed's left gap becomes 100:
        // -376 + 100 + 90 = -186.
        foreach (string key in new[] { "del", "del", "del", "1", "0", "0", "0" })
            session.Run("InputNumberPanel InputKey " + key);
        session.Run("InputNumberPanel Sure");
        Assert.Equal(-186, Find("F1").transform.localPosition.x, 3);
        Assert.Equal("1000", Line(2).Find("Label").GetComponent<UILabel>().text);

        // Selects the door at plan (-40, -20), then taps its lower distance line at plan (-50,
        // -148).
        session.Run("tap 920 520");
        session.Run("tap 910 392");
        // Four deletes clear "2050" and 1500 is typed, so the door moves to distanceFromStart 195
        // and the two distances still sum to 4100.
        foreach (string key in new[] { "del", "del", "del", "del", "1", "5", "0", "0" })
            session.Run("InputNumberPanel InputKey " + key);
        session.Run("InputNumberPanel Sure");
        Assert.Equal(195, ShareMethods.GetDoorDataByGUID("D1").distanceFromStart, 3);
        Assert.Equal(new[] { "1500", "2600" }, ShownDistances());
    }
}
