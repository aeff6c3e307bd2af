/*
 * Drives the 3D editor through Session's text commands as the native side would, then checks both
 * the plan data found through ShareMethods and the scene objects built from it.
 * Modification3DHouseParams acts on CHouse3D.currentChooseProduct, which the tests set by a
 * command, by direct assignment or by a simulated tap. Modification3DHouseWinDoor instead names
 * its door, window or hole by GUID after the JSON. Replies are the printed native and server
 * calls, searched as text. A frame is run after each delete because Unity destroys objects at the
 * end of a frame. Back2DAndGo3DAgain rebuilds the scene from the data, to show that an edit was
 * stored and not only drawn.
 */
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>3D edits: doors and windows, the selected object, custom images, double-tap info, skirting and crown lines.</summary>
public class Edit3DTests
{
    /// <summary>
    /// paramsAry is raw JSON text placed as is; an empty methodType is allowed, as the custom image
    /// edits send one.
    /// </summary>
    static string Json(string methodType, string paramsAry = "{}")
    {
        return "{\"methodType\":\"" + methodType + "\",\"paramsAry\":" + paramsAry + "}";
    }

    /// <summary>
    /// Looks under tijiaoxianParent first, then under dingxianParent, and gives null if neither
    /// parent holds the name.
    /// </summary>
    static Transform Strip(string name)
    {
        return (GlobalObject.tijiaoxianParent.transform.Find(name) ?? GlobalObject.dingxianParent.transform.Find(name));
    }

    [Fact]
    public void DoorsWindowsAndHolesAreEditedIn3DByTheirName()
    {
        var session = Session.In3D();
        // The door command takes the GUID as a separate argument after the JSON, so no selection
        // is needed.
        string told = session.Run("CHouse3D Modification3DHouseWinDoor " + Json("mirror_3DDoorAndWindow", "{\"MirrorValue\":\"10\"}") + " D1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("sure_3DDoorAndWindow", "{\"length\":1500,\"width\":240,\"height\":1500,\"margin\":1200}") + " N1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("delete_3DWallHole") + " H1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("ChangeLightValue", "{\"LightValue\":0.6}") + " D1");

        Assert.Contains("native: fnUndoOrRedoDisplayStatus(\"{\"canUndo\":true,\"canRedo\":false}\")", told);
        Assert.Equal("10", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
        Assert.Equal(-1f, ShareMethods.GetProduct3DGObj("D1").transform.localScale.x);
        // The margin of 1200 mm is stored as 120 plan units and placed at 1.2 world units: plan
        // units are 10 mm and world units are 1000 mm.
        Assert.Equal(120f, ShareMethods.GetWindowDataByGUID("N1").marginFloor);
        Assert.Equal(1.2f, ShareMethods.GetProduct3DGObj("N1").transform.position.y, 3);
        Assert.NotEqual(0, ShareMethods.GetHoleDataByGUID("H1").DeleteStatus);
        Assert.Null(ShareMethods.GetProduct3DGObj("H1"));
        // ChangeLightValue sets the scene's ambient intensity, although the command still names a
        // door.
        Assert.Equal(0.6f, RenderSettings.ambientIntensity, 3);
    }

    [Fact]
    public void TheSelected3DProductIsRotatedMirroredMovedLitCopiedAndDeleted()
    {
        var session = Session.In3D();
        session.Run("CHouse3D currentChooseProduct CHouse3D/F2");
        session.Run("CHouse3D Modification3DHouseParams " + Json("rotation_3DProduct", "{\"angle\":90}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("mirror_3DProduct", "{\"MirrorValue\":\"10\"}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("finetuning_3DProduct", "{\"changeType\":\"right\"}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("change_RangeLight_JY", "{\"rangeValue\":3.5}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("change_IintensityLight_DJ", "{\"intensityValue\":0.7}"));
        RoomProductDto sofa = ShareMethods.GetProductDataByGUID("F2");
        string before = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        // The snapshot is taken after the valid edits, so the check shows that only the unknown
        // method changed nothing.
        session.Run("CHouse3D Modification3DHouseParams " + Json("no_such_method", "{\"angle\":10}"));
        Assert.Equal(before, JsonConvert.SerializeObject(ShareMethods.currentProgramData));

        Transform sofa3D = ShareMethods.GetProduct3DGObj("F2").transform;
        Assert.Equal(90d, sofa.angle);
        // A data angle of 90 appears as a world y angle of 270 on the 3D object.
        Assert.Equal(270f, sofa3D.eulerAngles.y, 3);
        Assert.Equal("10", sofa.FlipStatus);
        Assert.Equal(-1f, sofa3D.localScale.x);
        Assert.Equal("176_-150", sofa.coordinate);
        // "right" moves the product one plan unit along x. Plan x 176 is 1.76 world units, since a
        // plan unit is a hundredth of a world unit.
        Assert.Equal(1.76f, sofa3D.position.x, 3);
        Assert.Equal(3.5, sofa.lightRange);
        Assert.Equal(0.7, sofa.lightness, 3);

        session.Run("CHouse3D Modification3DHouseParams " + Json("copy_3DProduct"));
        // The copy is appended to the product list with a new GUID, listed in the sofa's room, and
        // built in 3D.
        RoomProductDto copy = ShareMethods.currentProgramData.RoomProductDtoList.Last();
        Assert.NotEqual("F2", copy.gUID);
        Assert.Contains(copy.gUID, ShareMethods.GetRoomDtoDataByGUID("R2").RoomProductDtoGUIDList);
        Assert.NotNull(ShareMethods.GetProduct3DGObj(copy.gUID));

        // The copy leaves the sofa selected, so this delete removes F2 and not the copy.
        session.Run("CHouse3D Modification3DHouseParams " + Json("delete_3DProduct"));
        session.Run("frame");
        Assert.NotEqual(0, sofa.DeleteStatus);
        Assert.Null(ShareMethods.GetProduct3DGObj("F2"));
    }

    [Fact]
    public void ACustomImageTakesANewLayoutAndIsDeleted()
    {
        var session = Session.In3D();
        GameObject image = GameObject.Find("CHouse3D/I1");
        Assert.Equal("CustomImage", image.tag);
        // The plan's 800 x 600 mm image is scaled to 0.8 x 0.6: millimetres over 1000.
        Assert.Equal(new Vector3(0.8f, 0.6f, 1f), image.transform.localScale);
        session.Run("CHouse3D currentChooseProduct CHouse3D/I1");
        string told = session.Run("CHouse3D ModificationCustomImageTransitionData " + Json("", "{\"width\":1000,\"height\":500,\"isJuZhong\":1}"));

        HouseUsedCustomImage data = ShareMethods.GetUserCustomImageDataByGUID("I1");
        Assert.Contains("\"canUndo\":true", told);
        Assert.Equal(1000d, data.Width);
        Assert.Equal(CustomImageType.JuZhong, data.ShowType);
        // The new 1000 x 500 size gives a scale of (1, 0.5), and isJuZhong 1 becomes the JuZhong
        // show type.
        Assert.Equal(new Vector3(1f, 0.5f, 1f), image.transform.localScale);

        // A delete while the sofa is chosen deletes nothing and records no undo step.
        session.Run("CHouse3D currentChooseProduct CHouse3D/F2");
        // The command acts only when an image is chosen; here it neither fails nor sends undo
        // status.
        told = session.Run("CHouse3D DeleteCustomImageTransitionData");
        session.Run("frame");
        Assert.DoesNotContain("error:", told);
        Assert.DoesNotContain("canUndo", told);
        Assert.NotNull(GameObject.Find("CHouse3D/F2"));

        session.Run("CHouse3D currentChooseProduct CHouse3D/I1");
        session.Run("CHouse3D DeleteCustomImageTransitionData");
        session.Run("frame");
        // A custom image is marked deleted through State 1 rather than DeleteStatus.
        Assert.Equal(1, data.State);
        Assert.Null(GameObject.Find("CHouse3D/I1"));
    }

    /// <summary>
    /// Projects the centre of the target's first collider to screen pixels, truncated to whole
    /// numbers, and taps twice at that point; both replies are returned joined together.
    /// </summary>
    static string DoubleTap(Session session, GameObject target)
    {
        Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(target.GetComponentsInChildren<Collider>()[0].bounds.center);
        string told = session.Run("tap " + (int)p.x + " " + (int)p.y);
        return told + session.Run("tap " + (int)p.x + " " + (int)p.y);
    }

    [Fact]
    public void DoubleTappingLightsACeilingAndACustomImageSendsTheirSettings()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        var products = (JArray)plan["HouseLayoutSolution"]["RoomProductDtoList"];
        var catalogue = (JArray)plan["Products"];
        // Each row holds the GUID, catalogue ID, proSort and plan coordinate. proSort decides
        // which native message a double tap sends.
        string[][] items = { new[] { "L1", "3001", "defaultTongDeng", "50_0" }, new[] { "L2", "3002", "defaultXiDingDengID", "175_0" }, new[] { "C1", "3003", "defaultDiaoDing", "300_0" } };
        foreach (string[] item in items)
        {
            // marginFloor 150 is reported as margin 1500.0 mm, and realSize 400_400_100 as length,
            // width and height.
            products.Add(JObject.FromObject(new { gUID = item[0], productID = item[1], RoomDtoGuid = "R2", categoryID = 22300, realSize = "400_400_100",
                coordinate = item[3], angle = 0, marginFloor = 150, lightRange = 2.5, lightness = 0.8, DeleteStatus = 0 }));
            catalogue.Add(JObject.FromObject(new { ID = item[1], CategoryID = 22300, proSort = item[2], SmallImageURL = "" }));
        }
        var session = Session.In3D(plan.ToString());

        string spot = DoubleTap(session, ShareMethods.GetProduct3DGObj("L1"));
        string ceilingLight = DoubleTap(session, ShareMethods.GetProduct3DGObj("L2"));
        string furred = DoubleTap(session, ShareMethods.GetProduct3DGObj("C1"));
        string image = DoubleTap(session, GameObject.Find("CHouse3D/I1"));

        // A spot light's double tap first closes native UI 3, then sends its range and intensity
        // with its product ID.
        Assert.Contains("native: fnTwoClickCloseIOSUI(\"3\")", spot);
        Assert.Contains("native: fnUserChickEventShadow3D(", spot);
        Assert.Contains("\"productID\":\"3001\"", spot);
        Assert.Contains("\"rangeValue\":2.5,\"intensityValue\":0.8", spot);
        Assert.Contains("native: fnUserChickEventCeilingLight3D(", ceilingLight);
        Assert.Contains("\"length\":400.0,\"width\":400.0,\"height\":100.0,\"margin\":1500.0", ceilingLight);
        Assert.Contains("native: fnUserChickEventFurredCeiling3D(", furred);
        Assert.Contains("\"isCanEdit\":true", furred);
        Assert.Contains("native: fnUserChickEventCustomImage3D(", image);
        Assert.Contains("\"width\":800.0,\"height\":600.0", image);
        // The plan's image is laid out in the PingPu mode, shown by its flag set to 1 and the
        // other two set to 0.
        Assert.Contains("\"isPingPu\":1,\"isZhengPu\":0,\"isJuZhong\":0,\"Customindex\":0", image);
    }

    /// <summary>The example plan with a product (its fields, JSON) in its room and its catalogue entry.</summary>
    static string PlanWith(string product, string catalogue)
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // The product's GUID is also added to its room's product list; Single throws unless
        // exactly one room has the named RoomDtoGuid.
        JObject pro = JObject.Parse(product);
        ((JArray)plan["HouseLayoutSolution"]["RoomProductDtoList"]).Add(pro);
        ((JArray)plan["HouseLayoutSolution"]["RoomList"].Single(r => (string)r["gUID"] == (string)pro["RoomDtoGuid"])["RoomProductDtoGUIDList"]).Add(pro["gUID"]);
        ((JArray)plan["Products"]).Add(JObject.Parse(catalogue));
        return plan.ToString();
    }

    [Fact]
    public void DoubleTappingACeilingLightOnItsDragArrowSendsItsSettings()
    {
        // marginFloor 260 is reported as margin 2600.0; the trailing "R1" is the room that the 3D
        // view opens in.
        var session = Session.In3D(PlanWith("{\"gUID\":\"F6\",\"productID\":\"3002\",\"RoomDtoGuid\":\"R1\",\"categoryID\":22300,\"realSize\":\"600_600_100\","
            + "\"coordinate\":\"-225_-100\",\"angle\":0,\"marginFloor\":260,\"lightRange\":4,\"lightness\":1.2,\"DeleteStatus\":0}",
            "{\"ID\":\"3002\",\"CategoryID\":22300,\"proSort\":\"defaultXiDingDengID\",\"SmallImageURL\":\"\"}"), "R1");
        // Seen from below, the drag arrow the first tap opens at the light's base covers it.
        string told = DoubleTap(session, ShareMethods.GetProduct3DGObj("F6"));

        // The arrow opened by the first tap is still open, yet the second tap reaches the light
        // beneath it.
        Assert.True(ShareMethods.shareMethods.my3DDragArrow.isOpen);
        Assert.Contains("native: fnTwoClickCloseIOSUI(", told);
        Assert.Contains("native: fnUserChickEventCeilingLight3D(", told);
        Assert.Contains("\"rangeValue\":4.0,\"intensityValue\":1.2,\"length\":600.0,\"width\":600.0,\"height\":100.0,\"margin\":2600.0,\"productID\":\"3002\"", told);
    }

    [Fact]
    public void ASculptureWallFilledOnItsWallSpansItsRoomsFaceOfTheWall()
    {
        var session = Session.In3D(PlanWith("{\"gUID\":\"F8\",\"productID\":\"2008\",\"RoomDtoGuid\":\"R2\",\"wallGUID\":\"W4\",\"categoryID\":1300,"
            + "\"realSize\":\"2000_100_2400\",\"coordinate\":\"100_221\",\"angle\":180,\"marginFloor\":0,\"DeleteStatus\":0}",
            "{\"ID\":\"2008\",\"CategoryID\":1300,\"proSort\":\"defaultCommon\",\"SmallImageURL\":\"\"}"));
        // Declares category 1300 as ZaoXingQiang, so that full_3DZaoXingQiang applies to F8.
        session.Run("CSencesController SetCategoryLists {\"ZaoXingQiang\":[\"1300\"]}");
        // A product with a wallGUID sits under its wall's object, hence the path W4/F8.
        session.Run("CHouse3D currentChooseProduct W4/F8");
        session.Run("CHouse3D Modification3DHouseParams " + Json("full_3DZaoXingQiang"));

        // R2's face of W4 runs from W7's face (x -26) to W3's (x 376).
        RoomProductDto dto = ShareMethods.GetProductDataByGUID("F8");
        // The face spans 376 - (-26) = 402 plan units, which is 4020 mm long. The width of 100 is
        // kept, and the centre (376 + (-26)) / 2 = 175 becomes the x coordinate, while y 221
        // stays.
        Assert.StartsWith("4020_100_", dto.realSize);
        Assert.Equal("175_221", dto.coordinate);
    }

    [Fact]
    public void TheSameMaterialFlagIsSetOnlyWhenAnotherLiveItemOfTheRoomHasTheSameModel()
    {
        var session = Session.In3D(roomGUID: "R2");
        RoomProductDto sofa = ShareMethods.GetProductDataByGUID("F2");
        RoomProductDto cabinet = ShareMethods.GetProductDataByGUID("F3");
        sofa.isMiniVersion = true;
        sofa.miniModelChangeMat.Add("M1");

        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
        // With no other product of the same model in the room, the flag is false.
        Assert.False(sofa.ShowMatSameAs);

        cabinet.productID = sofa.productID;
        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
        // Once the cabinet in the same room shares the sofa's model, the flag turns true.
        Assert.True(sofa.ShowMatSameAs);

        cabinet.DeleteStatus = 1;
        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
        // A deleted product no longer counts as a match.
        Assert.False(sofa.ShowMatSameAs);

        // The bed has the same model but stands in the other room.
        ShareMethods.GetProductDataByGUID("F1").productID = sofa.productID;
        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
        Assert.False(sofa.ShowMatSameAs);
    }

    [Fact]
    public void SkirtingAndCrownLinesAreBuiltChangedAndDeletedForTheRoomAFaceLooksInto()
    {
        var session = Session.In3D(roomGUID: "R2");
        // A skirting height of 80 becomes a scale of 0.8, and the strip stands centred at half
        // that height (0.4). The crown line sits at 2.5.
        Assert.Equal(0.8f, Strip("W7_a_tijiaoxian").localScale.y, 3);
        Assert.Equal(0.4f, Strip("W7_a_tijiaoxian").position.y, 3);
        Assert.Equal(2.5f, Strip("W7_a_dingxian").position.y, 3);

        session.Run("CHouse3D curTiJiaoXianAndDingXian tijiaoxianParent/W7_a_tijiaoxian");
        // With true, the new height applies to every face that looks into the chosen face's room
        // R2, and to the room itself. Faces looking into R1 keep 80.
        string told = session.Run("CHouse3D ChangeTiJiaoXianAndDingXianHeight 120 true");

        Assert.Contains("\"canUndo\":true", told);
        Assert.Equal(120, ShareMethods.GetRoomDtoDataByGUID("R2").tiJiaoXianHeight);
        Assert.Equal(80, ShareMethods.GetRoomDtoDataByGUID("R1").tiJiaoXianHeight);
        foreach (string name in new[] { "W7_a_tijiaoxian", "W2_a_tijiaoxian", "W3_a_tijiaoxian", "W4_a_tijiaoxian" })
        {
            // 120 gives a scale of 1.2 and a centre of 0.6, following the same height over 100
            // rule.
            Assert.Equal(1.2f, Strip(name).localScale.y, 3);
            Assert.Equal(0.6f, Strip(name).position.y, 3);
        }
        Assert.Equal(120, ShareMethods.GetWallDataByGUID("W7").WallMeshATiJiaoXianHeight);
        Assert.Equal(120, ShareMethods.GetWallDataByGUID("W2").WallMeshATiJiaoXianHeight);
        // W7's b face looks into R1, so it keeps 80 in the data and in the scene.
        Assert.Equal(80, ShareMethods.GetWallDataByGUID("W7").WallMeshBTiJiaoXianHeight);
        Assert.Equal(0.8f, Strip("W7_b_tijiaoxian").localScale.y, 3);
        // The change also clears the strip selection.
        Assert.Null(CHouse3D.cHouse3D.curTiJiaoXianAndDingXian);

        session.Run("CHouse3D curTiJiaoXianAndDingXian dingxianParent/W3_a_dingxian");
        // Deleting with true removes the crown line from all four faces of R2 and empties each
        // face's crown line ID, while R2's skirting lines and W7's R1 face keep theirs.
        session.Run("CHouse3D DeleteTiJiaoXianAndDingXian true");
        session.Run("frame");
        foreach (string name in new[] { "W7_a_dingxian", "W2_a_dingxian", "W3_a_dingxian", "W4_a_dingxian" })
            Assert.Null(Strip(name));
        Assert.Equal("", ShareMethods.GetWallDataByGUID("W7").WallMeshADingXianID);
        Assert.NotNull(Strip("W7_b_dingxian"));
        Assert.NotNull(Strip("W2_a_tijiaoxian"));

        // Going to 3D again builds the changed heights and no deleted line.
        session.Run("CHouse3D Back2D false");
        // Going to 3D again rebuilds the lines from the stored data, so the deleted crown line
        // stays gone and the 1.2 height stays.
        session.Run("Go3DScript Go3DSetDefault false");
        Assert.Null(Strip("W4_a_dingxian"));
        Assert.Equal(1.2f, Strip("W4_a_tijiaoxian").localScale.y, 3);
    }

    [Fact]
    public void WithNoRoomChosenADeletedCrownLineGoesFromTheRoomItsFaceLooksInto()
    {
        var session = Session.In3D();
        // With no room selected, the room is found from the face: W7's b face looks into R1, so
        // R1's faces W1_a, W5_a and W6_a lose their crown lines.
        session.Run("DrawRoomScript UnselectedRoom");
        session.Run("CHouse3D curTiJiaoXianAndDingXian dingxianParent/W7_b_dingxian");
        Assert.DoesNotContain("error:", session.Run("CHouse3D DeleteTiJiaoXianAndDingXian true"));
        session.Run("frame");
        foreach (string name in new[] { "W7_b_dingxian", "W1_a_dingxian", "W5_a_dingxian", "W6_a_dingxian" })
            Assert.Null(Strip(name));
        Assert.NotNull(Strip("W7_a_dingxian"));
        Assert.NotNull(Strip("W3_a_dingxian"));
    }

    [Fact]
    public void AColumnsLinesChangeAndGoOnTheColumnOnly()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JToken cabinet = plan["HouseLayoutSolution"]["RoomProductDtoList"][2];
        // Index 2 is the cabinet F3. Giving it column line IDs and heights builds strips named
        // after F3 rather than after a wall.
        cabinet["zhuZiTiJiaoXianID"] = "4001";
        cabinet["zhuZiTiJiaoXianHeight"] = 100;
        cabinet["zhuZiDingXianID"] = "4002";
        cabinet["zhuZiDingXianHeight"] = 50;
        var session = Session.In3D(plan.ToString(), "R2");
        // The column skirting height of 100 gives a mesh 1 unit high.
        Assert.Equal(1f, Strip("F3_a_tijiaoxian").GetComponentInChildren<MeshFilter>().mesh.bounds.size.y, 3);

        session.Run("CHouse3D curTiJiaoXianAndDingXian tijiaoxianParent/F3_a_tijiaoxian");
        session.Run("CHouse3D ChangeTiJiaoXianAndDingXianHeight 150 true");
        RoomProductDto column = ShareMethods.GetProductDataByGUID("F3");
        Assert.Equal(150, column.zhuZiTiJiaoXianHeight);
        Assert.Equal(1.5f, Strip("F3_a_tijiaoxian").GetComponentInChildren<MeshFilter>().mesh.bounds.size.y, 3);
        // Changing the column's line changes only the column's height and leaves R2's skirting
        // height at 80.
        Assert.Equal(80, ShareMethods.GetRoomDtoDataByGUID("R2").tiJiaoXianHeight);

        session.Run("CHouse3D curTiJiaoXianAndDingXian dingxianParent/F3_a_dingxian");
        session.Run("CHouse3D DeleteTiJiaoXianAndDingXian false");
        session.Run("frame");
        // Unlike a wall face, whose crown line ID is emptied to "", the column's ID becomes null
        // and its height 0.
        Assert.Null(column.zhuZiDingXianID);
        Assert.Equal(0, column.zhuZiDingXianHeight);
        Assert.Null(Strip("F3_a_dingxian"));
        Assert.NotNull(Strip("F3_a_tijiaoxian"));
        Assert.NotNull(Strip("W3_a_dingxian"));
    }

    /// <summary>The CAD data a CAD export sends the server.</summary>
    static JObject CadData(Session session)
    {
        // The options ask for the wall and furniture dimension maps; the export then goes to the
        // server over later frames.
        session.Run("CreateCADdata Create {\"WallAllethicMap\":true,\"FurnitureDimensionMap\":true,\"Format\":\"dwg\",\"Email\":\"a@b.c\"}");
        // Runs frames until the export request has been printed, since it is not sent within the
        // command itself.
        session.FramesUntil(() => session.Printed.Contains("server: api/ExportCAD "));
        string line = session.Printed.Split('\n').First(l => l.StartsWith("server: api/ExportCAD "));
        // The request body is JSON whose SolutionJsonContent is itself a JSON string, so the text
        // is parsed twice.
        return JObject.Parse((string)JObject.Parse(line.Substring("server: api/ExportCAD ".Length))["SolutionJsonContent"]);
    }

    /// <summary>
    /// Leaving 3D and entering it again rebuilds the scene from the data, and three frames let the
    /// rebuild finish.
    /// </summary>
    static void Back2DAndGo3DAgain(Session session)
    {
        session.Run("CHouse3D Back2D false");
        session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 3");
    }

    [Fact]
    public void ADoorMirroredXKeepsItsMirrorIn3DTheCadDataAndWhenGoingTo3DAgain()
    {
        var session = Session.In3D();
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("mirror_3DDoorAndWindow", "{\"MirrorValue\":\"10\"}") + " D1");
        Assert.Equal(new Vector3(-1, 1, 1), ShareMethods.GetProduct3DGObj("D1").transform.localScale);
        // Single requires exactly one ShuangKaiMen entry in the exported list, which is D1.
        JToken door = CadData(session)["DoorWinHoleList"].Single(o => (int)o["Type"] == (int)CAD_DoorWinHoleType.ShuangKaiMen);
        // "10" exports as MirrorX 1 and MirrorZ 0. The product test's "01" exports as MirrorX 0
        // and MirrorZ 1.
        Assert.Equal((1d, 0d), ((double)door["MirrorX"], (double)door["MirrorZ"]));

        Back2DAndGo3DAgain(session);
        Assert.Equal("10", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
        Assert.Equal(new Vector3(-1, 1, 1), ShareMethods.GetProduct3DGObj("D1").transform.localScale);
        // The door's drawing under GlobalObject.lines is rebuilt mirrored too.
        Assert.Equal(new Vector3(-1, 1, 1), ShareMethods.GetSubGameObjectBySubName(GlobalObject.lines, "D1").transform.localScale);
    }

    [Fact]
    public void AProductMirroredZKeepsItsMirrorIn3DTheCadDataAndWhenGoingTo3DAgainOrReopened()
    {
        var session = Session.In3D();
        session.Run("CHouse3D currentChooseProduct CHouse3D/F2");
        session.Run("CHouse3D Modification3DHouseParams " + Json("mirror_3DProduct", "{\"MirrorValue\":\"01\"}"));
        // In 3D the second flag flips the product on z, whereas in 2D it flips the product on y.
        Assert.Equal(new Vector3(1, 1, -1), ShareMethods.GetProduct3DGObj("F2").transform.localScale);
        JToken sofa = CadData(session)["ProductsList"].Single(p => (string)p["ProductID"] == "2002");
        Assert.Equal((0d, 1d), ((double)sofa["MirrorX"], (double)sofa["MirrorZ"]));

        Back2DAndGo3DAgain(session);
        Assert.Equal(new Vector3(1, 1, -1), ShareMethods.GetProduct3DGObj("F2").transform.localScale);

        // The plan opened again draws it mirrored in 2D.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // The edited data replaces the plan's layout, so the new session loads the stored
        // FlipStatus.
        plan["HouseLayoutSolution"] = JObject.FromObject(ShareMethods.currentProgramData);
        var reopened = new Session();
        reopened.Player.SendPlan(plan.ToString());
        Assert.Equal(new Vector3(1, -1, 1), ShareMethods.GetProductGObj("F2").transform.localScale);
    }

    /// <summary>The example plan with, in room R2, a floor border B1, a wallpaper WP1 on W3, a floor
    /// covering FL1, and a waist line Y1 on W4's face that holds the custom image I1.</summary>
    static string PlanWithSurfaces()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JObject house = (JObject)plan["HouseLayoutSolution"];
        JToken r2 = house["RoomList"].Single(r => (string)r["gUID"] == "R2");
        // B1 has three points but only one wall, BW1, running from BP1 to BP2.
        r2["BoDaXianList"] = JArray.Parse("[{\"GUID\":\"B1\",\"BoDaXianPoints\":[{\"GUID\":\"BP1\",\"X\":0,\"Y\":-200},{\"GUID\":\"BP2\",\"X\":350,\"Y\":-200},{\"GUID\":\"BP3\",\"X\":350,\"Y\":200}],"
            + "\"BoDaXianWalls\":[{\"GUID\":\"BW1\",\"BeginPointGUID\":\"BP1\",\"EndPointGUID\":\"BP2\"}]}]");
        // Both items are put in R2. WP1 is tied to wall W3 and FL1 to no wall, and their proSort
        // tells which surface each one covers.
        foreach (string[] item in new[] { new[] { "WP1", "5001", "defaultQiangZhiID", "W3" }, new[] { "FL1", "5002", "defaultDiBanID", null } })
        {
            ((JArray)house["RoomProductDtoList"]).Add(JObject.FromObject(new { gUID = item[0], productID = item[1], RoomDtoGuid = "R2", wallGUID = item[3], realSize = "10_10_10", coordinate = "175_0", DeleteStatus = 0 }));
            ((JArray)plan["Products"]).Add(JObject.FromObject(new { ID = item[1], CategoryID = 0, proSort = item[2], SmallImageURL = "" }));
        }
        // Y1 takes the wallSide of the plan's first custom image, so it lies on the same face of
        // W4. marginFloor 90 and height 100 place its centre at 0.9 + 0.05 = 0.95.
        house["WallList"].Single(w => (string)w["gUID"] == "W4")["YaoXianList"] = JArray.FromObject(new[] { new { GUID = "Y1", wallSide = (string)house["usedCustomImageList"][0]["wallSide"],
            marginFloor = 90, height = 100, WallTex = new { GUID = "Y1T" } } });
        return plan.ToString();
    }

    /// <summary>The 3D face of a wall that looks into a room.</summary>
    static GameObject FaceInto(string wallGUID, string roomGUID)
    {
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        // Single throws unless exactly one Wall-tagged child of the wall belongs to the asked
        // room.
        return ShareMethods.getWallObjectByGUID(wallGUID).transform.Cast<Transform>().Select(t => t.gameObject)
            .Single(f => f.CompareTag("Wall") && ShareMethods.GetWallMeshInRoom(wall, f) == ShareMethods.GetRoomDtoDataByGUID(roomGUID));
    }

    /// <summary>
    /// This is null once a wallpaper or floor covering has been removed.
    /// </summary>
    static Texture Texture(GameObject surface) { return surface.GetComponent<Renderer>().material.mainTexture; }

    static string TapAt(Session session, Vector3 world)
    {
        Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(world);
        return session.Run("tap " + (int)p.x + " " + (int)p.y);
    }

    [Fact]
    public void ADeletedFloorBorderWallpaperAndFloorTextureStayDeletedWhenGoingTo3DAgain()
    {
        var session = Session.In3D(PlanWithSurfaces(), "R2");
        GameObject floor = GameObject.Find("CHouse3D/R2_3DFloor");
        // A surface's texture is named after the catalogue ID of the product covering it.
        Assert.Equal("5001", Texture(FaceInto("W3", "R2")).name);
        Assert.Equal("5002", Texture(floor).name);

        // Each delete needs its own selection, so the tests assign currentChooseProduct directly
        // before each command.
        CHouse3D.cHouse3D.currentChooseProduct = GameObject.Find("boDaXianParent/R2/B1");
        session.Run("CHouse3D Modification3DHouseParams " + Json("deleteBoDaXian"));
        CHouse3D.cHouse3D.currentChooseProduct = FaceInto("W3", "R2");
        session.Run("CHouse3D Modification3DHouseParams " + Json("delete_3DWallShi"));
        CHouse3D.cHouse3D.currentChooseProduct = floor;
        // delete_3DWallShi also clears the floor's texture when the floor is chosen.
        session.Run("CHouse3D Modification3DHouseParams " + Json("delete_3DWallShi"));
        // The border's wall object is gone at once, without a frame.
        Assert.Null(GameObject.Find("boDaXianParent/R2/BW1"));
        Assert.Null(Texture(floor));

        Back2DAndGo3DAgain(session);
        Assert.Null(GameObject.Find("boDaXianParent/R2/B1"));
        Assert.Null(Texture(FaceInto("W3", "R2")));
        Assert.Null(Texture(GameObject.Find("CHouse3D/R2_3DFloor")));
        Assert.Equal(1, ShareMethods.GetProductDataByGUID("WP1").DeleteStatus);
        // Only the surface items are deleted; the cabinet F3 keeps DeleteStatus 0.
        Assert.Equal(0, ShareMethods.GetProductDataByGUID("F3").DeleteStatus);
    }

    [Fact]
    public void ATapOnAWallFaceChoosesItSoTheDeleteTakesItsWallpaperNotTheProductChosenBefore()
    {
        var session = Session.In3D(PlanWithSurfaces(), "R2");
        // A tap just above the sofa's origin hits the sofa and selects it.
        TapAt(session, ShareMethods.GetProduct3DGObj("F2").transform.position + new Vector3(0, 0.4f, 0));
        Assert.Equal("F2", CHouse3D.cHouse3D.currentChooseProduct.name);
        GameObject face = FaceInto("W3", "R2");
        // This point lies on W3's face in R2. The tap replaces the sofa selection and clears
        // DrawWallSizeInfo's object.
        TapAt(session, new Vector3(3.87f, 1.5f, -1.5f));

        Assert.Same(face, CHouse3D.cHouse3D.currentChooseProduct);
        Assert.Null(DrawWallSizeInfo.current.currentObj);
        // With a wall face chosen, delete_3DProduct removes the face's wallpaper and leaves the
        // sofa alone.
        session.Run("CHouse3D Modification3DHouseParams " + Json("delete_3DProduct"));
        Assert.Null(Texture(face));
        Assert.Equal(1, ShareMethods.GetProductDataByGUID("WP1").DeleteStatus);
        Assert.Equal(0, ShareMethods.GetProductDataByGUID("F2").DeleteStatus);
    }

    [Fact]
    public void APlansWaistLineStandsIn3DIsChosenByATapAndChangedAndDeleted()
    {
        var session = Session.In3D(PlanWithSurfaces(), "R2");
        Transform line = GlobalObject.yaoXianParent.transform.Find("Y1");
        // Margin 90 plan units is 0.9 and height 100 mm is 0.1, so the centre stands at 0.95 and
        // the scale is 0.1.
        Assert.Equal(0.95f, line.position.y, 3);
        Assert.Equal(0.1f, line.localScale.y, 3);
        Assert.NotNull(GlobalObject.yaoXianParent.transform.Find("Y1T"));
        TapAt(session, line.position);
        Assert.Same(line.gameObject, CHouse3D.cHouse3D.currentChooseProduct);

        session.Run("CHouse3D Modification3DHouseParams " + Json("modifyYaoXian", "{\"height\":200,\"margin\":1000}"));
        Assert.Equal(0.2f, line.localScale.y, 3);
        // Margin 1000 mm and height 200 mm give a scale of 0.2 and a centre of 1.0 + 0.1 = 1.1;
        // the texture object Y1T moves with the line.
        Assert.Equal(1.1f, line.position.y, 3);
        Assert.Equal(1.1f, GlobalObject.yaoXianParent.transform.Find("Y1T").position.y, 3);
        // The waist-line commands leave anything else alone.
        GameObject face = FaceInto("W4", "R2");
        // With a wall face chosen, modifyYaoXian and deleteYaoXian must change nothing: the face's
        // scale stays one and the face stays in place.
        CHouse3D.cHouse3D.currentChooseProduct = face;
        session.Run("CHouse3D Modification3DHouseParams " + Json("modifyYaoXian", "{\"height\":200,\"margin\":1000}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("deleteYaoXian"));
        Assert.Equal(Vector3.one, face.transform.localScale);
        Assert.NotNull(FaceInto("W4", "R2"));

        Back2DAndGo3DAgain(session);
        line = GlobalObject.yaoXianParent.transform.Find("Y1");
        Assert.Equal(1.1f, line.position.y, 3);
        CHouse3D.cHouse3D.currentChooseProduct = line.gameObject;
        // After the rebuild, the delete removes both the object and the wall's YaoXianList entry.
        session.Run("CHouse3D Modification3DHouseParams " + Json("deleteYaoXian"));
        session.Run("frame");
        Assert.Equal(0, GlobalObject.yaoXianParent.transform.childCount);
        Assert.Empty(ShareMethods.GetWallDataByGUID("W4").YaoXianList);
    }

    [Fact]
    public void AModelChangeToAModelTheCatalogueLacksLeavesTheProductAndASuccessfulOneMovesTheSelection()
    {
        var session = Session.In3D(roomGUID: "R2");
        GameObject sofa = ShareMethods.GetProduct3DGObj("F2");
        TapAt(session, sofa.transform.position + new Vector3(0, 0.4f, 0));
        Assert.Same(sofa, CHouse3D.cHouse3D.currentChooseProduct);
        // Model 9999 is not in the catalogue: a failure toast goes to native and the sofa keeps
        // its object and product ID.
        string told = session.Run("CHouse3D Modification3DHouseParams " + Json("ChangeModel_3DProduct", "{\"ModelID\":9999,\"MakeupID\":1}"));
        told += session.Run("frame 3");

        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"产品下载失败\", 0)", told);
        Assert.Same(sofa, ShareMethods.GetProduct3DGObj("F2"));
        Assert.Equal("2002", ShareMethods.GetProductDataByGUID("F2").productID);

        session.Run("CHouse3D Modification3DHouseParams " + Json("ChangeModel_3DProduct", "{\"ModelID\":2003,\"MakeupID\":1}"));
        session.Run("frame 3");
        GameObject changed = ShareMethods.GetProduct3DGObj("F2");
        // A successful change builds a new object with the new model as its child, and moves both
        // the selection and the size display to that object.
        Assert.Equal("2003", changed.transform.GetChild(0).name);
        Assert.Equal("2003", ShareMethods.GetProductDataByGUID("F2").productID);
        Assert.Same(changed, CHouse3D.cHouse3D.currentChooseProduct);
        Assert.Same(changed, DrawWallSizeInfo.current.currentObj);
        session.Run("tap 960 1070");
    }

    [Fact]
    public void AResizedCustomImageKeepsItsBottomAndAnEditWithoutAnImageChangesNothing()
    {
        var session = Session.In3D();
        session.Run("CHouse3D currentChooseProduct CHouse3D/I1");
        session.Run("CHouse3D ModificationCustomImageTransitionData " + Json("", "{\"width\":800,\"height\":1000,\"isPingPu\":1}"));
        // The image is resized to 1.0 tall while keeping its bottom, so a centre at 1.7 puts that
        // bottom edge at 1.7 - 0.5 = 1.2. The rebuild keeps that position.
        Assert.Equal(1.7f, GameObject.Find("CHouse3D/I1").transform.position.y, 3);
        Back2DAndGo3DAgain(session);
        Assert.Equal(1.7f, GameObject.Find("CHouse3D/I1").transform.position.y, 3);

        foreach (string chosen in new[] { "null", "CHouse3D/F2" })
        {
            // The argument "null" clears the choice; the sofa is a chosen object that is not an
            // image. Neither case sends undo status or an error.
            session.Run("CHouse3D currentChooseProduct " + chosen);
            string told = session.Run("CHouse3D ModificationCustomImageTransitionData " + Json("", "{\"width\":100,\"height\":100}"));
            Assert.DoesNotContain("canUndo", told);
            Assert.DoesNotContain("error", told);
        }
        // Neither edit reached the image, so its height is still the 1000 set above.
        Assert.Equal(1000d, ShareMethods.GetUserCustomImageDataByGUID("I1").Height);
    }

    [Fact]
    public void TheUndoAndRedoMessagesStepBackAndForthThroughThe3DDoorEdits()
    {
        var session = Session.In3D();
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("mirror_3DDoorAndWindow", "{\"MirrorValue\":\"10\"}") + " D1");

        session.Run("CSencesController Undo");
        // Undo sets FlipStatus back to "00" and the x scale back to 1. Redo applies "10" again.
        Assert.Equal("00", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
        Assert.Equal(1f, ShareMethods.GetProduct3DGObj("D1").transform.localScale.x, 3);
        session.Run("CSencesController Redo");
        Assert.Equal("10", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
        Assert.Equal(-1f, ShareMethods.GetProduct3DGObj("D1").transform.localScale.x, 3);
    }

    [Fact]
    public void AHoleOnAWallTheCameraHidesIsResizedMirroredAndDeletedIn3D()
    {
        var session = Session.In3D();
        GameObject wall = ShareMethods.getWallObjectByGUID("W1");
        // At the start of 3D the camera hides W1, yet its hole can still be edited by GUID.
        Assert.False(wall.activeSelf);
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("sure_3DWallHole", "{\"length\":1000,\"width\":240,\"height\":2100,\"margin\":0}") + " H1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("mirror_3DDoorAndWindow", "{\"MirrorValue\":\"01\"}") + " H1");
        // Switching off the hide-wall mode and refreshing shows W1, so the hole's scale can be
        // read.
        session.Run("CHouse3D isShowHideWallSwitch false");
        session.Run("CHouse3D RefulshWall false");
        // 800 x 2000 made 1000 x 2100, mirrored across the wall.
        Assert.Equal(new Vector3(1.25f, 1.05f, -1f), wall.transform.Find("H1").localScale);

        session.Run("CHouse3D isShowHideWallSwitch true");
        session.Run("CHouse3D RefulshWall false");
        // Switching the mode back on and refreshing hides W1 again; the delete below still removes
        // the hole on the hidden wall.
        Assert.False(wall.activeSelf);
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("delete_3DWallHole") + " H1");
        session.Run("frame");
        Assert.Null(wall.transform.Find("H1"));
    }
}
