/*
 * Sends plans to a fresh Session and checks the 2D drawing: room area labels, one line object per
 * wall, W7's mesh at its T-junctions, and where the door and bed are placed. It also checks that a
 * reloaded plan replaces the drawing and that a broken plan is only logged. WallMeshAt casts a
 * single ray along the z axis to test mesh coverage at one plan point. TJunctionPlan builds a
 * smaller plan from the example by swapping out its points, walls, rooms and products.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class PlanTests
{
    static GameObject Find(string guid) { return ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, guid); }

    [Fact]
    public void ThePlanMessageDrawsThePlanIn2D()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);

        Assert.Equal("17.50㎡", Find("R1").transform.Find("AreaLabel").GetComponent<UILabel>().text);
        Assert.Equal("22.50㎡", Find("R2").transform.Find("AreaLabel").GetComponent<UILabel>().text);
        // Seven walls give seven line objects.
        Assert.Equal(7, GlobalObject.lines.transform.childCount);
        // W7 from its line (x -50) over its body to x -26, between the faces of W2 and W4, its ends
        // round by P2 and P5 (the T-junctions).
        Assert.Equal(new Vector3[] { new Vector3(-50, -226, -30), new Vector3(-50, -250, -30), new Vector3(-26, -226, -30), new Vector3(-26, 226, -30), new Vector3(-50, 250, -30), new Vector3(-50, 226, -30) },
            ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID("W7")).GetComponent<MeshFilter>().mesh.vertices);

        GameObject door = Find("D1");
        Assert.Equal("Door", door.tag);
        Assert.Equal("W7", door.transform.parent.name);
        Assert.Equal(new Vector2(-50, 0), (Vector2)door.transform.position);

        GameObject bed = Find("F1");
        // The bed's collider measures 200 by 180 by 1, and its FurnitureInfo3D names room R1 as
        // its parentWall.
        Assert.Equal(new Vector3(200, 180, 1), bed.GetComponent<BoxCollider>().size);
        Assert.Equal(ProduceSortList.defaultBedID, bed.GetComponent<FurnitureInfo3D>().myProSort);
        Assert.Same(Find("R1"), bed.GetComponent<FurnitureInfo3D>().parentWall);
    }

    static bool WallMeshAt(float x, float y)
    {
        // Only MeshColliders tagged Wall count, so any other collider along the ray is ignored.
        return Physics.RaycastAll(new Ray(new Vector3(x, y, -1000), Vector3.forward)).Any(h => h.collider is MeshCollider && h.collider.CompareTag("Wall"));
    }

    [Fact]
    public void TheWallMeshesCoverTheTJunctionsWhole()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // At P2 and P5 W7 ends on W1 and W2 (W4 and W5) in line: the triangles between W1's end,
        // W2's mitred end and W7's end.
        Assert.True(WallMeshAt(-42, -234));
        Assert.True(WallMeshAt(-42, 234));

        session.Player.SendPlan(TJunctionPlan());
        // Plan (304, -8) lies inside both X3's 12-thick body (x 300 to 312) and the body of X1 and
        // X2 (y -24 to 0).
        Assert.True(WallMeshAt(304, -8));
    }

    /// <summary>A 12-thick wall X3 from (300, 0) to (300, 400) on the line's side of two 24-thick
    /// walls in line, X1 from (0, 0) and X2 to (600, 0) (bodies y -24..0).</summary>
    public static string TJunctionPlan()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JToken house = plan["HouseLayoutSolution"];
        // Q2 is shared: X1 ends there, and X2 and X3 both begin there.
        house["PointList"] = JArray.Parse("[{gUID:'Q1',x:0,y:0},{gUID:'Q2',x:300,y:0},{gUID:'Q3',x:600,y:0},{gUID:'Q4',x:300,y:400}]");
        house["WallList"] = JArray.Parse("[{gUID:'X1',BeginPointGUID:'Q1',EndPointGUID:'Q2',thickness:24},{gUID:'X2',BeginPointGUID:'Q2',EndPointGUID:'Q3',thickness:24},{gUID:'X3',BeginPointGUID:'Q2',EndPointGUID:'Q4',thickness:12}]");
        // Rooms and products are emptied, so only the walls are drawn.
        house["RoomList"] = new JArray();
        house["RoomProductDtoList"] = new JArray();
        return plan.ToString();
    }

    [Fact]
    public void TheWholeSceneRunsFramesWithThePlanIn2DAnd3D()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        session.Run("frame 10");
        session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 10");
        // Twenty frames spread over 2D and 3D must raise no exception in the engine host.
        Assert.Empty(EngineHost.Exceptions);
        Assert.NotNull(DrawLineTo2D.current);
        Assert.NotNull(DrawWallSizeInfo.current);
        Assert.NotNull(CHouse3D.cHouse3D);
    }

    [Fact]
    public void ALoadedPlanReplacesTheDrawingAndLeavesDeletedItemsOut()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // Index 5 is W6 and index 1 is F2, and DeleteStatus 1 keeps both out of the new drawing
        // while F3 stays.
        plan["HouseLayoutSolution"]["WallList"][5]["DeleteStatus"] = 1;
        plan["HouseLayoutSolution"]["RoomProductDtoList"][1]["DeleteStatus"] = 1;
        session.Player.SendPlan(plan.ToString());

        // One line fewer shows that the second plan replaced the first drawing rather than adding
        // to it.
        Assert.Equal(6, GlobalObject.lines.transform.childCount);
        Assert.Null(Find("W6"));
        Assert.Null(Find("F2"));
        Assert.NotNull(Find("F3"));
    }

    [Fact]
    public void ABrokenPlanIsLoggedAndThePlayerGoesOn()
    {
        var session = new Session();
        // The truncated JSON is logged as a JsonReaderException, and the following dump still
        // finds houseAnchor.
        Assert.Contains("error: JsonReaderException", session.Run("CSencesController LoadHouseLayoutSolution {\"HouseLayoutSolution\": [1,"));
        Assert.Contains("houseAnchor", session.Run("dump houseAnchor"));
    }
}
