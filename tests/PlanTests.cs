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
        Assert.Equal(7, GlobalObject.lines.transform.childCount);
        // W7 from its line (x -50) over its body to x -26, between the faces of W2 and W4.
        Assert.Equal(new Vector3[] { new Vector3(-50, -226, -30), new Vector3(-26, -226, -30), new Vector3(-26, 226, -30), new Vector3(-50, 226, -30) },
            ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID("W7")).GetComponent<MeshFilter>().mesh.vertices);

        GameObject door = Find("D1");
        Assert.Equal("Door", door.tag);
        Assert.Equal("W7", door.transform.parent.name);
        Assert.Equal(new Vector2(-50, 0), (Vector2)door.transform.position);

        GameObject bed = Find("F1");
        Assert.Equal(new Vector3(200, 180, 1), bed.GetComponent<BoxCollider>().size);
        Assert.Equal(ProduceSortList.defaultBedID, bed.GetComponent<FurnitureInfo3D>().myProSort);
        Assert.Same(Find("R1"), bed.GetComponent<FurnitureInfo3D>().parentWall);
    }

    [Fact]
    public void TheWholeSceneRunsFramesWithThePlanIn2DAnd3D()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        session.Run("frame 10");
        session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 10");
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
        plan["HouseLayoutSolution"]["WallList"][5]["DeleteStatus"] = 1;
        plan["HouseLayoutSolution"]["RoomProductDtoList"][1]["DeleteStatus"] = 1;
        session.Player.SendPlan(plan.ToString());

        Assert.Equal(6, GlobalObject.lines.transform.childCount);
        Assert.Null(Find("W6"));
        Assert.Null(Find("F2"));
        Assert.NotNull(Find("F3"));
    }

    [Fact]
    public void ABrokenPlanIsLoggedAndThePlayerGoesOn()
    {
        var session = new Session();
        Assert.Contains("error: JsonReaderException", session.Run("CSencesController LoadHouseLayoutSolution {\"HouseLayoutSolution\": [1,"));
        Assert.Contains("houseAnchor", session.Run("dump houseAnchor"));
    }
}
