/*
 * Drives a Session into 3D and back and checks the built wall, floor and ceiling meshes, the swap
 * of cameras and gesture recognizers, the orbit camera's pinch and drag, and the cloud-render
 * view. Each test builds its own scene. Some send the example plan, run Go3DScript and then let
 * frames pass. Others use Session.In3D with a changed plan or a chosen room. Results are read back
 * from static state in CHouse3D, ShareMethods and GlobalObject, and from the native calls that
 * appear in the text each Run returns.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Going to 3D and back, the 3D camera's gestures and the cloud-render view.</summary>
public class Go3DTests
{
    /// <summary>
    /// Null entries are skipped, and Single throws unless exactly one 3D wall carries the GUID as
    /// its name.
    /// </summary>
    static GameObject Wall3D(string guid) { return CHouse3D.all3DWallParent.Single(w => w != null && w.name == guid); }

    /// <summary>
    /// The tests below see this at 10 on entering 3D, and they see it stop at 1 and 30 under
    /// repeated pinches.
    /// </summary>
    static float OrbitDistance() { return GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance; }

    [Fact]
    public void Go3DBuildsTheHouseIn3DAndSwapsCamerasAndGestures()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // The 3D house is checked only after the three further frames run on the next line.
        string told = session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 3");

        Assert.Contains("native: fnUserClickMapGoto3D()", told);
        // Each of the example plan's seven walls gets one 3D parent.
        Assert.Equal(7, CHouse3D.all3DWallParent.Count);
        Vector3[] faceA = Wall3D("W3").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertices;
        // W3's face in R2: its body (x 3.76 to 4) lies on the room's side of its line.
        Assert.Equal(3.76f, faceA[0].x, 3);
        Assert.Equal(2.8f, faceA[0].y);
        // Vertex 0 is the top and vertex 3 the foot of the same upright edge: they share x, with y
        // 2.8 and then 0.
        Assert.Equal(faceA[0].x, faceA[3].x);
        Assert.Equal(0f, faceA[3].y);
        Assert.Equal("Floor", GameObject.Find("R1_3DFloor").tag);
        Assert.NotNull(GameObject.Find("R1_3DFloor").GetComponent<MeshCollider>());
        Assert.Equal(2, CHouse3D.all3DCeilingParent.Count);
        Assert.All(CHouse3D.all3DCeilingParent, c => Assert.Equal("Celling", c.tag));
        // The second ceiling lies flat at the wall height of 2.8.
        Assert.All(CHouse3D.all3DCeilingParent[1].GetComponent<MeshFilter>().mesh.vertices, v => Assert.Equal(2.8f, v.y));

        GameObject sofa = ShareMethods.GetProduct3DGObj("F2");
        // Plan units become 3D units by dividing by 100, and plan y becomes z. For example, the
        // sofa at plan (175, -150) stands at (1.75, 0, -1.5).
        Assert.Equal(new Vector3(1.75f, 0, -1.5f), sofa.transform.position);
        // The door is parented to its wall's 3D object, so it follows that wall's transform.
        Assert.Same(Wall3D("W7").transform, ShareMethods.GetProduct3DGObj("D1").transform.parent);

        Assert.True(GlobalObject.camera3D.gameObject.activeSelf);
        Assert.False(GlobalObject.camera2D.enabled);
        Assert.True(ShareMethods.is3D);
        // In 3D the 2D anchor's recognizers are all off and the 3D house's are all on; Back2D
        // reverses both.
        Assert.All(GlobalObject.houseAnchor.GetComponents<GestureRecognizer>(), r => Assert.False(r.enabled));
        Assert.All(CHouse3D.cHouse3D.GetComponents<GestureRecognizer>(), r => Assert.True(r.enabled));
    }

    [Fact]
    public void AWallGoingOnInLineAsAThinnerWallShowsAFaceAcrossTheStepIn3D()
    {
        // W3 (x 400, P4 -> P3) split at P7 (400, 0): 30 thick to P7, then W8 10 thick.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JToken house = plan["HouseLayoutSolution"];
        ((JArray)house["PointList"]).Add(JObject.Parse("{gUID:'P7',x:400,y:0}"));
        JToken w3 = house["WallList"].First(w => (string)w["gUID"] == "W3");
        JObject w8 = (JObject)w3.DeepClone();
        w8["gUID"] = "W8";
        w8["BeginPointGUID"] = "P7";
        w8["thickness"] = 10;
        w8["WallWindowList"] = new JArray();
        // W3 is shortened to end at P7, and its one window is set 125 from the wall's start.
        w3["EndPointGUID"] = "P7";
        w3["thickness"] = 30;
        w3["WallWindowList"][0]["distanceFromStart"] = 125;
        ((JArray)house["WallList"]).Add(w8);
        ((JArray)house["RoomList"][1]["PointGUIDList"]).Insert(2, "P7");
        ((JArray)house["RoomList"][1]["WallGUIDList"]).Add("W8");
        Session.In3D(plan.ToString());

        // W3's face in R2 stands at x 3.7, W8's at 3.9: a face of W3 at z 0 spans them.
        Assert.Contains(Wall3D("W3").GetComponentsInChildren<MeshFilter>().Select(f => f.mesh.vertices), v =>
            v.All(p => Mathf.Abs(p.z) < 0.001f) && v.Min(p => p.x) <= 3.7f + 0.001f && v.Max(p => p.x) >= 3.9f);
    }

    [Fact]
    public void The3DWallFacesMeetAtEveryCornerWithWallsOfTwoThicknesses()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // The third wall in the list is W3, as the comment on its 12 thickness below shows.
        plan["HouseLayoutSolution"]["WallList"][2]["thickness"] = 12;
        var session = Session.In3D(plan.ToString());

        // Each end of a face's foot is the end of exactly one other face: no overshoot, no notch.
        var ends = CHouse3D.all3DWallParent.SelectMany(w => new[] { "WallMesh_A", "WallMesh_B" }.Select(f => w.transform.Find(f).GetComponent<MeshFilter>().mesh.vertices))
            .SelectMany(v => new[] { v[2], v[3] }).Select(v => new Vector2(Mathf.Round(v.x * 1000), Mathf.Round(v.z * 1000))).ToList();
        // There are 7 walls with 2 faces each and 2 foot vertices per face: 28 ends.
        Assert.Equal(28, ends.Count);
        Assert.All(ends, e => Assert.Equal(2, ends.Count(o => o == e)));
        // W3, 12 thick, stands between the faces of W2 and W4 (y -2.26 to 2.26) on its room's side.
        Vector3[] w3 = Wall3D("W3").transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertices;
        // W3 is 12 thick at x 4, so its room-side face lies at 4 - 0.12 = 3.88. At the default
        // thickness the face sat at 3.76.
        Assert.Equal(new[] { 3.88f, 3.88f }, new[] { w3[2].x, w3[3].x });
        Assert.Equal(4.52f, Mathf.Abs(w3[2].z - w3[3].z), 3);
    }

    [Fact]
    public void Back2DClearsThe3DSelectionAndReturnsToThe2DView()
    {
        // R2 is selected before going to 3D, so there is a selection for Back2D to clear.
        var session = Session.In3D(roomGUID: "R2");
        string told = session.Run("CHouse3D Back2D true");

        // Going back reports undo and redo as both unavailable and tells the native app that no
        // room is selected.
        Assert.Contains("native: fnUndoOrRedoDisplayStatus(\"{\"canUndo\":false,\"canRedo\":false}\")", told);
        Assert.Contains("native: fnUnselectedRoom()", told);
        // The clicked room is cleared to an empty string, not to null.
        Assert.Equal(string.Empty, ShareMethods.currentClickRoomGUID);
        Assert.False(ShareMethods.is3D);
        Assert.True(GlobalObject.camera2D.enabled);
        Assert.False(GlobalObject.camera3D.gameObject.activeSelf);
        Assert.False(GlobalObject.cameraRoam.activeSelf);
        Assert.All(GlobalObject.houseAnchor.GetComponents<GestureRecognizer>(), r => Assert.True(r.enabled));
        Assert.All(CHouse3D.cHouse3D.GetComponents<GestureRecognizer>(), r => Assert.False(r.enabled));
    }

    [Fact]
    public void APinchZoomsTheOrbitCameraAndADragPansIt()
    {
        var session = Session.In3D();
        Assert.Equal(10f, OrbitDistance());

        // Each pinch reports fnfinishScaleRoom. A pinch of 300 takes the distance from 10 to 7.5,
        // and the camera follows it to z -7.5.
        Assert.Contains("native: fnfinishScaleRoom()", session.Run("pinch 300"));
        Assert.Equal(7.5f, OrbitDistance());
        Assert.Equal(-7.5f, GlobalObject.camera3D.transform.position.z, 3);
        session.Run("pinch -100");
        // A pinch of -100 brings the distance back to 10.
        Assert.Equal(10f, OrbitDistance());

        session.Run("CHouse3D CancelDragEnabled_False");
        Vector3 before = GlobalObject.camera3D.transform.position;
        session.Run("drag 900 1000 1000 950");
        Vector3 moved = GlobalObject.camera3D.transform.position - before;
        // Dragging from (900, 1000) to (1000, 950) moves the finger +100 in x and -50 in y. The
        // camera moves -1 in x and +0.5 in z, against the finger.
        Assert.Equal(-1f, moved.x, 3);
        Assert.Equal(0.5f, moved.z, 3);
    }

    [Fact]
    public void APinchStopsAtTheCameraLimits()
    {
        var session = Session.In3D();
        for (int i = 0; i < 5; i++) session.Run("pinch 600");
        // The distance is clamped: five pinches of 600 stop at 1, and fifteen of -150 stop at 30.
        Assert.Equal(1f, OrbitDistance());
        for (int i = 0; i < 15; i++) session.Run("pinch -150");
        Assert.Equal(30f, OrbitDistance());
    }

    [Fact]
    public void TheCloudRenderViewReportsWhetherTheCameraStandsOverTheRoom()
    {
        var session = Session.In3D(roomGUID: "R2");
        // Status 1 locks 3D, sets the field of view, keeps every wall shown and gives the second
        // ceiling a flat 4.5 x 5 box collider.
        session.Run("CHouse3D SetCurCloudRenderStatus 1");
        Camera camera = GlobalObject.camera3D;

        Assert.True(CSencesController.Instance.IsLock3D);
        Assert.Equal(45.011253f, camera.fieldOfView);
        Assert.All(CHouse3D.all3DWallParent, w => Assert.True(w.activeSelf));
        BoxCollider ceiling = CHouse3D.all3DCeilingParent[1].GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(4.5f, 0, 5f), ceiling.size);
        // Each frame reports whether the camera stands over the room. At the start it does not.
        Assert.Equal("native: fnSetCloudRenderBtnStatus(False)", session.Run("frame").Trim());

        for (int i = 0; i < 4; i++) session.Run("pinch 600");
        // After four pinches the camera has moved into the room at (1.75, 1.4, -1), and the next
        // frame reports True.
        Assert.Equal(new Vector3(1.75f, 1.4f, -1f), camera.transform.position);
        Assert.Equal("native: fnSetCloudRenderBtnStatus(True)", session.Run("frame").Trim());

        // Status 0 undoes each step: 3D is unlocked, the field of view is 60, the collider is
        // removed and frames report nothing.
        session.Run("CHouse3D SetCurCloudRenderStatus 0");
        Assert.False(CSencesController.Instance.IsLock3D);
        Assert.Equal(60f, camera.fieldOfView);
        Assert.Null(CHouse3D.all3DCeilingParent[1].GetComponent<BoxCollider>());
        Assert.Equal("", session.Run("frame").Trim());
    }

    [Fact]
    public void GoingTo3DAgainRebuildsTheHouseFromThePlan()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        // Product ID 9999 is given to the first product. Going to 3D then shows the failure toast,
        // and F1 gets no 3D object.
        plan["HouseLayoutSolution"]["RoomProductDtoList"][0]["productID"] = "9999";
        var session = Session.In3D(plan.ToString());
        session.Run("CHouse3D Back2D true");
        // W6 is marked deleted in the plan data between the two trips, so the rebuild makes 6
        // walls instead of 7.
        ShareMethods.GetWallDataByGUID("W6").DeleteStatus = 1;
        string told = session.Run("Go3DScript Go3DSetDefault false");
        told += session.Run("frame 3");

        Assert.Equal(6, CHouse3D.all3DWallParent.Count);
        // Exactly one floor object exists, so the first trip's 3D objects are not kept beside the
        // new ones.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "R1_3DFloor");
        Assert.Equal(2, CHouse3D.all3DCeilingParent.Count);
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"产品下载失败\", 0)", told);
        Assert.Null(ShareMethods.GetProduct3DGObj("F1"));
        Assert.NotNull(ShareMethods.GetProduct3DGObj("F2"));
    }
}
