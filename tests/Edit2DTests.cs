/*
 * Runs the 2D editing commands against a session holding the example plan, then checks the plan
 * data, the objects drawn under the house anchor and the messages sent to native. Every edit goes
 * through Edit, which wraps a methodType and its raw JSON parameters in one
 * Modification2DHouseParams command. That command acts on the current selection, so each test
 * first sets the selection with a Camera2D, DrawRoomScript or ShareMethods command. Plan data
 * lives in static members such as ShareMethods.currentProgramData, so a test reads whatever its
 * latest session loaded. Data is looked up by GUID, and objects through Find, which gives null
 * once an object is removed.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The 2D edit commands and the room tools, sent as the native app sends them.</summary>
public class Edit2DTests
{
    /// <summary>
    /// Searches the house anchor's children by name; the delete tests rely on this returning null
    /// for a removed object.
    /// </summary>
    static GameObject Find(string guid) { return ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, guid); }

    /// <summary>
    /// paramsAry is spliced in as raw JSON, not as a quoted string, so it must be valid object
    /// text; "{}" stands for no parameters.
    /// </summary>
    static string Edit(Session session, string methodType, string paramsAry = "{}")
    {
        return session.Run("DrawRoomScript Modification2DHouseParams {\"methodType\":\"" + methodType + "\",\"paramsAry\":" + paramsAry + "}");
    }

    /// <summary>
    /// A null plan means the shared example plan. The plan arrives through the player as the native
    /// app would send it.
    /// </summary>
    static Session Start(string plan = null)
    {
        var session = new Session();
        session.Player.SendPlan(plan ?? Session.ExamplePlan);
        return session;
    }

    [Fact]
    public void TheEditCommandsRotateMirrorAndDeleteTheSelectedProduct()
    {
        Session session = Start();
        // Makes F2 the current object; the product edits that follow act on it and name no GUID.
        session.Run("Camera2D fnSetCurrenXNT F2");
        Edit(session, "rotation_2DProduct", "{\"angle\":90}");
        string mirrored = Edit(session, "mirror_2DProduct", "{\"MirrorValue\":\"10\"}");

        RoomProductDto sofa = ShareMethods.GetProductDataByGUID("F2");
        Assert.Equal(90, sofa.angle);
        Assert.Equal("10", sofa.FlipStatus);
        Assert.Equal(90, Find("F2").transform.localEulerAngles.z, 3);
        // MirrorValue "10" sets the first flag, which flips the 2D object on x. The door test's
        // "01" flips it on y instead.
        Assert.Equal(-1, Find("F2").transform.localScale.x);
        // The mirror's reply already tells native that one step can be undone.
        Assert.Contains("fnUndoOrRedoDisplayStatus(\"{\"canUndo\":true", mirrored);

        Edit(session, "delete_2DProduct");
        // The product stays in the data with DeleteStatus 1, while its drawn object is removed.
        Assert.Equal(1, sofa.DeleteStatus);
        Assert.Null(Find("F2"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheRoomToolsSwitchTheWallDimensionsBetweenTheNeighbouringFacesAndEndRectangleDrawing()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // Making W3 12 thick moves W3's inner face, and that face is one end of W2's inner
        // dimension.
        plan["HouseLayoutSolution"]["WallList"][2]["thickness"] = 12;
        Session session = Start(plan.ToString());
        session.Run("DrawRoomScript MarkWallInter");
        GameObject mark = ShareMethods.GetSubGameObjectBySubName(Find("W2"), "WallMarkingLine");
        // W2's face in R2, from W3's face (x 388, W3 is 12 thick) to W7's (x -26), then the middle
        // of its body.
        Assert.Equal("4140", mark.GetComponent<UILabel>().text);
        // W3 gets its own label under its own object, measured in the same inner mode.
        Assert.Equal("4520", ShareMethods.GetSubGameObjectBySubName(Find("W3"), "WallMarkingLine").GetComponent<UILabel>().text);
        session.Run("DrawRoomScript MarkWallCenter");
        // MarkWallCenter rewrites the same label object in place, so the reference taken before
        // still shows the new centreline length.
        Assert.Equal("4320", mark.GetComponent<UILabel>().text);

        session.Run("DrawRoomScript isDrawRectRoom true");
        // EndRectDrawRoom clears the flag that the previous command set, and it also hides point
        // P1.
        string ended = session.Run("DrawRoomScript EndRectDrawRoom");
        Assert.False(DrawRoomScript.drawRoomScript.isDrawRectRoom);
        Assert.False(Find("P1").activeSelf);
        // A command naming a field with no value reads the field and prints it.
        Assert.Equal("return: False", session.Run("DrawRoomScript isDrawRectRoom").Trim());

        session.Run("Camera2D fnSetCurrenXNT F2");
        session.Run("DrawRoomScript isStartOrEndRotateProduct true");
        Find("F2").transform.localEulerAngles = new Vector3(0, 0, 45);
        session.Run("DrawRoomScript isStartOrEndRotateProduct false");
        // While rotate mode is on, the object's transform is turned directly. Ending the mode
        // copies the object's z angle (45) into the product's angle.
        Assert.Equal(45, ShareMethods.GetProductDataByGUID("F2").angle, 3);
    }

    [Fact]
    public void ADoorOnItsWallIsMirroredResizedAndDeletedAndFollowsASplit()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // Placing D1 400 along W7 puts it past the point where the split cuts the wall.
        plan["HouseLayoutSolution"]["WallList"][6]["WallDoorList"][0]["distanceFromStart"] = 400;
        Session session = Start(plan.ToString());
        session.Run("DrawRoomScript ontapGObj W7");
        // Splitting W7 keeps its GUID for the first half and adds the second half at index 7,
        // right after W7 at index 6.
        Edit(session, "separate_WallAndPoint");

        RoomWallDto first = ShareMethods.GetWallDataByGUID("W7");
        RoomWallDto second = ShareMethods.currentProgramData.WallList[7];
        RoomWallDoorDto door = second.WallDoorList[0];
        Assert.Equal(new Vector2(-50, 0), first.MyEPV2());
        Assert.Equal(new Vector2(-50, 250), second.MyEPV2());
        Assert.Empty(first.WallDoorList);
        // The door moves to the second half: 400 along the old wall becomes 150 along the new one,
        // so the first half is 250 long, and the door stands at (-50, 150), 150 from the split
        // point (-50, 0).
        Assert.Equal(150, door.distanceFromStart);
        Assert.Equal(second.gUID, Find("D1").transform.parent.name);
        Assert.Equal(new Vector2(-50, 150), (Vector2)Find("D1").transform.position);
        // The new wall joins room R1's wall list, so the room stays closed.
        Assert.Contains(second.gUID, ShareMethods.GetRoomDtoDataByGUID("R1").WallGUIDList);

        session.Run("Camera2D fnSetCurrenXNT D1");
        Edit(session, "mirror_2DDoorAndWindow", "{\"MirrorValue\":\"01\"}");
        Edit(session, "sure_2DDoorAndWindow", "{\"length\":1000,\"width\":240,\"height\":2100,\"margin\":0}");
        Assert.Equal("01", door.FlipStatus);
        Assert.Equal("1000_240_2100", door.realSize);
        // "01" flips the door on y in 2D, while "10" flips on x.
        Assert.Equal(-1, Find("D1").transform.localScale.y);
        // The length is in millimetres and plan units are tenths of that: 1000 gives a collider
        // 100 wide. realSize keeps length_width_height and leaves out the margin.
        Assert.Equal(100, Find("D1").GetComponent<BoxCollider>().size.x);

        Edit(session, "delete_2DDoorAndWindow");
        Assert.Equal(1, door.DeleteStatus);
        Assert.Null(Find("D1"));
    }

    [Fact]
    public void WallCommandsMoveAndDeleteTheSelectedWall()
    {
        Session session = Start();
        session.Run("DrawRoomScript ontapGObj W2");
        Edit(session, "sure_WallAndPoint", "{\"length\":3000}");
        // A length of 3000 mm is 300 plan units, so the end point moves from x 400 (the begin
        // point) to x 100.
        Assert.Equal(new Vector2(100, -250), ShareMethods.GetWallDataByGUID("W2").MyEPV2());
        // The mark follows: the middle of W2's body, now from W3's corner to W7's slanted body.
        Assert.Equal("2791", ShareMethods.GetSubGameObjectBySubName(Find("W2"), "WallMarkingLine").GetComponent<UILabel>().text);

        Edit(session, "finetuning_2DWall", "{\"changeType\":\"down\"}");
        // "down" moves the wall by one plan unit toward negative y: the begin point goes from y
        // -250 to -251.
        Assert.Equal(new Vector2(400, -251), ShareMethods.GetWallDataByGUID("W2").MyBPV2());

        Edit(session, "delete_WallAndPoint");
        Assert.Equal(1, ShareMethods.GetWallDataByGUID("W2").DeleteStatus);
        // Deleting a wall also deletes the room it bounds and that room's products, and removes
        // their objects.
        Assert.Equal(1, ShareMethods.GetRoomDtoDataByGUID("R2").DeleteStatus);
        Assert.Equal(1, ShareMethods.GetProductDataByGUID("F2").DeleteStatus);
        Assert.Null(Find("W2"));
        Assert.Null(Find("R2"));
        Assert.Null(Find("F3"));
    }

    [Fact]
    public void ARoomIsRenamedAndDeletedWithItsOwnWallsAndProductsOnly()
    {
        Session session = Start();
        // Sets the room selection directly through the static field rather than by a tap.
        session.Run("ShareMethods currentClickRoomGUID R2");
        Edit(session, "sure_ChangeRoom", "{\"roomName\":\"书房\"}");
        Assert.Equal("书房", ShareMethods.GetRoomDtoDataByGUID("R2").name);

        string deleted = Edit(session, "delete_Room");
        // Deleting R2 takes its product, its own wall W3 and its own point P3. W7, which R2 shares
        // with R1, keeps DeleteStatus 0 and its object.
        Assert.Equal(1, ShareMethods.GetRoomDtoDataByGUID("R2").DeleteStatus);
        Assert.Equal(1, ShareMethods.GetProductDataByGUID("F2").DeleteStatus);
        Assert.Equal(1, ShareMethods.GetWallDataByGUID("W3").DeleteStatus);
        Assert.Equal(0, ShareMethods.GetWallDataByGUID("W7").DeleteStatus);
        Assert.Equal(1, ShareMethods.GetPointDataByGUID("P3").DeleteStatus);
        Assert.Null(Find("R2"));
        Assert.Null(Find("F3"));
        Assert.NotNull(Find("W7"));
        Assert.Contains("native: fnSetDrawWallHelpMessage(\"\")", deleted);
    }

    [Fact]
    public void AnUnknownCommandOrAMissingSelectionChangesNothing()
    {
        Session session = Start();
        session.Run("DrawRoomScript UnselectedRoom");
        // The whole plan is serialised before and after, so any change made by the four commands
        // below would show.
        string before = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        Edit(session, "rotate_everything", "{\"angle\":90}");
        // With no room or object selected, the door delete, the wall split and the room delete
        // find nothing to act on.
        Edit(session, "delete_2DDoorAndWindow");
        Edit(session, "separate_WallAndPoint");
        Edit(session, "delete_Room");
        Assert.Equal(before, JsonConvert.SerializeObject(ShareMethods.currentProgramData));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void DeleteRoomOfAMeasuredPlanDeletesTheMeasuredRoomNotThePlanRoom()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        plan["HouseLayoutSolution"]["ProviderVersion"] = 2;
        // ProviderVersion 2 with ProviderType 0 loads the plan as a measured plan, whose rooms the
        // AccurateDraw engine holds as well.
        plan["HouseLayoutSolution"]["ProviderType"] = 0;
        Session session = Start(plan.ToString());
        var rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.Rooms;
        Assert.Equal(2, rooms.Count);

        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R2"));
        string deleted = Edit(session, "delete_Room");
        // Only the measured room goes: it is dropped from the engine's room list, its drawing
        // under accurateDraw2DParent is removed and curGaiaRoom is cleared. The plan room R2 keeps
        // DeleteStatus 0, and no toast is sent.
        Assert.Equal(new[] { "R1" }, rooms.ConvertAll(r => r.GUID));
        Assert.Null(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, "R2"));
        Assert.Null(AccurateDrawCreateGObj.current.curGaiaRoom);
        Assert.Equal(0, ShareMethods.GetRoomDtoDataByGUID("R2").DeleteStatus);
        Assert.DoesNotContain("fnNewAlertCommonToast3DToIOS", deleted);

        // ProviderType 1 makes the delete refuse: the room stays in both lists and a toast goes to
        // native instead.
        ShareMethods.currentProgramData.ProviderType = 1;
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R1"));
        deleted = Edit(session, "delete_Room");
        Assert.Equal(new[] { "R1" }, rooms.ConvertAll(r => r.GUID));
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"您已完成量尺，无法删除房间\", 0)", deleted);
        Assert.Equal(0, ShareMethods.GetRoomDtoDataByGUID("R1").DeleteStatus);
    }

    [Fact]
    public void TheUndoAndRedoMessagesStepBackAndForthThroughThe2DEdits()
    {
        Session session = Start();
        // The plan shows in 2D with no steps to undo (an earlier session may have left the static
        // view flag on 3D and its 2D edits in the shared history).
        ShareMethods.is3D = false;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        session.Run("Camera2D fnSetCurrenXNT F2");
        Edit(session, "rotation_2DProduct", "{\"angle\":90}");

        // Undo puts the angle back on both the data and the object, and reports no further undo
        // but one redo.
        string undone = session.Run("CSencesController Undo");
        Assert.Equal(0, ShareMethods.GetProductDataByGUID("F2").angle);
        Assert.Equal(0, Find("F2").transform.localEulerAngles.z, 3);
        Assert.Contains("fnUndoOrRedoDisplayStatus(\"{\"canUndo\":false,\"canRedo\":true}\")", undone);
        session.Run("CSencesController Redo");
        Assert.Equal(90, ShareMethods.GetProductDataByGUID("F2").angle);
        Assert.Equal(90, Find("F2").transform.localEulerAngles.z, 3);
    }
}
