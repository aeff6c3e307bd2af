/*
 * Drives a Session through furniture groups in 2D and 3D. The tests make a group from a
 * multi-selection, select and drag it, resize it through sure_2DGroup, measure a ruler to it and
 * collect members by tapping in 3D group mode. GroupController keeps its group lists beyond each
 * session, so Dispose clears them after every test. WithGroup builds the common start: group mode
 * on, taps on the bed and the wardrobe, then CreateGroup. GroupOf and PlanPosition read a
 * product's level-1 group and its position in plan space.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Groups: the multi-selection made a group by the native app's group
/// button, then selected, moved, resized and measured as one. On the example plan the bed F1
/// (2000 x 1800, turned 90) stands at plan (-225, 0), screen (735, 540), and the built-in wardrobe
/// F4 (1200 x 600, turned 270) at (-346, -166), screen (614, 370): turned, they span x -376 to -135
/// and y -226 to 100.</summary>
public class GroupTests : IDisposable
{
    /// <summary>The groups live in GroupController, which outlives the scene: each test's go.</summary>
    public void Dispose()
    {
        // Clearing both lists keeps one test's group from being found by the next test's lookups.
        GroupController.Instance.groupList.Clear();
        GroupController.Instance.groupProducts.Clear();
    }

    /// <summary>The example plan in 2D with the bed and the wardrobe made a group, as a user makes it.</summary>
    static Session WithGroup(out string told)
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // With group mode on, each tap adds its product to the multi-selection that CreateGroup
        // turns into a group.
        session.Run("ShareMethods SetAddProductGroup true");
        session.Run("tap 735 540");
        session.Run("tap 614 370");
        told = session.Run("CSencesController CreateGroup");
        return session;
    }

    static Session WithGroup() { string told; return WithGroup(out told); }

    static HouseGroupProduct GroupOf(string guid)
    {
        HouseGroupProduct group, level1Group;
        // The lookup gives both the direct group and the level-1 group. The tests treat the
        // level-1 group as a product's group.
        GroupController.Instance.GetProductInGroupAndLevel1Group(guid, out group, out level1Group);
        return level1Group;
    }

    static Vector2 PlanPosition(string guid)
    {
        // The house anchor's local space is plan space, so the result compares directly with the
        // plan coordinates.
        return GlobalObject.houseAnchor.transform.InverseTransformPoint(ShareMethods.GetProductGObj(guid).transform.position);
    }

    [Fact]
    public void TheGroupButtonMakesAGroupOfTheMultiSelectionSizedByTheTurnedProductsAndEndsGroupMode()
    {
        string told;
        WithGroup(out told);

        HouseGroupProduct group = GroupOf("F1");
        Assert.Same(group, GroupOf("F4"));
        Assert.Equal(new[] { "F1", "F4" }, GroupController.Instance.GetGroupAllSubProduct(group).OrderBy(g => g).ToArray());
        // The coordinate is the centre of the turned span: (-376 + -135) / 2 = -255.5 and (-226 +
        // 100) / 2 = -63.
        Assert.Equal("-255.5_-63", group.coordinate);
        // The first two sizes are the span's extent: -135 - (-376) = 241 and 100 - (-226) = 326.
        Assert.Equal("241_326_220", group.realSize);
        // Members are reparented under the group's 2D node.
        Assert.Same(GroupController.Instance.getGroupNodeObjIn2D(group.GUID).transform, ShareMethods.GetProductGObj("F4").transform.parent);

        // Creating the group hides the group button, leaves group mode and empties the
        // multi-selection.
        Assert.Contains("native: fnZuHeBtnShowOrHidden(False)", told);
        Assert.False(ShareMethods.shareMethods.isAddProductGroup);
        Assert.Empty(ShareMethods.shareMethods.currentGroupObjs);
    }

    [Fact]
    public void ATapOnTheBedOutlinesTheWholeGroupAndADragMovesBoth()
    {
        var session = WithGroup();
        session.Run("tap 735 540");
        // The green outline runs from x -376 to -135 along y -226. That is the whole group's
        // bottom edge, not the bed's.
        Assert.Contains(session.Run("draw").Split('\n'), l => l.StartsWith("GL QUADS (-376, -225.99, -8)-(-376, -226.01, -8)-(-135, -226.01, -8)") && l.Contains("RGBA(0.000, 1.000, 0.000"));

        // A 50-pixel drag moves both members 50 plan units: the bed from -225 to -175, the
        // wardrobe from -346 to -296 and the group's centre from -255.5 to -205.5.
        session.Run("drag 735 540 785 540");
        Assert.Equal(-175, PlanPosition("F1").x, 3);
        Assert.Equal(-296, PlanPosition("F4").x, 3);
        Assert.Equal("-175_0", ShareMethods.GetProductDataByGUID("F1").coordinate);
        Assert.Equal("-296_-166", ShareMethods.GetProductDataByGUID("F4").coordinate);
        Assert.Equal("-205.5_-63", GroupOf("F1").coordinate);
    }

    [Fact]
    public void SureGroupWithANewSizeResizesBothAboutTheGroupsCentre()
    {
        var session = WithGroup();
        session.Run("tap 735 540");
        // Length 1205 is half of the group's 2410 (realSize 241), and width 3260 is its current
        // 326, so only x shrinks.
        session.Run("DrawRoomScript Modification2DHouseParams {\"methodType\":\"sure_2DGroup\",\"paramsAry\":{\"length\":1205,\"width\":3260,\"height\":2200,\"margin\":0}}");

        // Half as long about x -255.5: each member half as far from it and half as wide along x
        // (the turned products' width).
        Assert.Equal("-240.25_0", ShareMethods.GetProductDataByGUID("F1").coordinate);
        Assert.Equal("-300.75_-166", ShareMethods.GetProductDataByGUID("F4").coordinate);
        // The bed stood 30.5 from the centre and now stands 15.25 from it, at -240.25. The
        // wardrobe went from -90.5 to -45.25, landing at -300.75. The bed's 1800 lies along x and
        // becomes 900, and the wardrobe's 600 becomes 300.
        Assert.Equal("2000_900_450", ShareMethods.GetProductDataByGUID("F1").realSize);
        Assert.Equal("1200_300_2200", ShareMethods.GetProductDataByGUID("F4").realSize);
        Assert.Equal(-240.25f, PlanPosition("F1").x, 3);
        Assert.Equal(-300.75f, PlanPosition("F4").x, 3);
        // The group's x size halves from 241 to 120.5, and the other sizes stay.
        Assert.Equal("120.5_326_220", GroupOf("F1").realSize);
    }

    [Fact]
    public void ARulerFromTheGroupToTheSofaMeasuresFromTheGroupsEdge()
    {
        var session = WithGroup();
        // In measuring mode, two taps make a ruler between the tapped objects.
        session.Run("ShareMethods SetMeasuringDistance true");
        session.Run("tap 735 540");
        session.Run("tap 1135 390");

        BiaoChi ruler = ShareMethods.currentProgramData.preceptBiaoChiDto.Single();
        // Tapping the bed gives the group's GUID rather than F1, so the ruler ends on the group.
        Assert.Equal(new[] { "F2", GroupOf("F1").GUID }, new[] { ruler.OBJ1GUID, ruler.OBJ2GUID });
        // The sofa (175, -150), 2200 x 900: left edge 65, bottom edge -195. The group: right edge
        // -135 (the bed's), bottom edge -226 (the turned wardrobe's; the bed alone ends at -100).
        float across = (65 - (-135)) * ShareMethods.furnitureScale;
        float down = (-195 - (-226)) * ShareMethods.furnitureScale;
        Assert.Equal(new[] { across.ToString("0"), down.ToString("0") }, DrawRoomScript.drawRoomScript.biaoChi.GetComponentsInChildren<UILabel>().Select(l => l.text).OrderByDescending(t => t.Length).ToArray());
    }

    [Fact]
    public void In3DGroupModeTapsCollectTwoProductsAndASecondTapDropsOne()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // R2 is selected in 2D before going to 3D.
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R2"));
        session.Run("Go3DScript Go3DSetDefault false");
        // The cabinet is tapped only once it exists and hangs under its wall W3.
        session.FramesUntil(() => ShareMethods.GetProduct3DGObj("F3") != null && ShareMethods.GetProduct3DGObj("F3").transform.parent.name == "W3");
        session.Run("ShareMethods SetAddProductGroup true");
        // The product's position plus an offset is projected through the 3D camera, truncated to
        // whole pixels and tapped.
        Func<string, Vector3, string> tapOn = (guid, offset) =>
        {
            Vector3 p = GlobalObject.camera3D.WorldToScreenPoint(ShareMethods.GetProduct3DGObj(guid).transform.position + offset);
            return session.Run("tap " + (int)p.x + " " + (int)p.y);
        };
        // The sofa is tapped 0.4 above its base, on its body.
        Vector3 onSofa = new Vector3(0, 0.4f, 0);

        tapOn("F2", onSofa);
        string told = tapOn("F3", new Vector3(-0.1f, 1f, -0.55f));
        // With two products selected, the group button is shown.
        Assert.Contains("native: fnZuHeBtnShowOrHidden(True)", told);
        Assert.DoesNotContain("error", told);
        Assert.Equal(new[] { "F2", "F3" }, ShareMethods.shareMethods.currentGroupObjs3D.Select(g => g.name).ToArray());
        // Each is outlined: the sofa (x 0.65 to 2.85) and the wall cabinet (z 0.9 to 2.1).
        string[] drawn = session.Run("draw").Split('\n');
        Assert.Contains(drawn, l => l.StartsWith("GL QUADS (0.65, 0, -1.003)-(0.65, 0, -1.097)-(2.85, 0, -1.097)"));
        Assert.Contains(drawn, l => l.StartsWith("GL QUADS (3.357, 0, 0.9)-(3.263, 0, 0.9)-(3.263, 0, 2.1)"));
        // The 3D selection is mirrored in the 2D multi-selection list, and no single product is
        // left selected for size info.
        Assert.Equal(new[] { "F2", "F3" }, ShareMethods.shareMethods.currentGroupObjs.Select(g => g.name).ToArray());
        Assert.Null(DrawWallSizeInfo.current.currentObj);

        // Tapping a selected product again drops it. With one product left, the group button
        // hides.
        Assert.Contains("native: fnZuHeBtnShowOrHidden(False)", tapOn("F2", onSofa));
        Assert.Equal(new[] { "F3" }, ShareMethods.shareMethods.currentGroupObjs3D.Select(g => g.name).ToArray());
        Assert.Equal(new[] { "F3" }, ShareMethods.shareMethods.currentGroupObjs.Select(g => g.name).ToArray());
    }

    [Fact]
    public void A3DGroupOfTheWallCabinetAndTheSofaKeepsTheSofaShownWhenTheCameraHidesTheWall()
    {
        // The example plan is used in 3D with R2 selected, and the taps hit the cabinet and then
        // the sofa at fixed screen points.
        var session = Session.In3D(null, "R2");
        session.Run("ShareMethods SetAddProductGroup true");
        session.Run("tap 1113 505");
        session.Run("tap 960 430");
        session.Run("CSencesController CreateGroup");
        // The drag moves the camera. RefulshWall then updates which walls show, and W3 is hidden.
        session.Run("drag 1200 800 700 800");
        session.Run("CHouse3D RefulshWall false");

        GameObject sofa = ShareMethods.GetProduct3DGObj("F2");
        // The sofa hangs under the group's node, named by the group's GUID, so hiding W3 leaves it
        // active.
        Assert.Equal(GroupOf("F3").GUID, sofa.transform.parent.name);
        Assert.False(ShareMethods.getWallObjectByGUID("W3").activeSelf);
        Assert.True(sofa.activeInHierarchy);
    }
}
