/*
 * Drives the example plan into 3D through a Session and checks the model downloads and the hole
 * cut in the wall behind a built-in wardrobe. Each test builds a fresh Session and sends a plan,
 * sometimes altered through PlanWith. It then runs the Go3DScript command itself or calls
 * Session.In3D, and advances frames so the queued downloads finish. The assertions read shared
 * static state: DownloadAndCreateAssect's loading-box and waiting dictionaries, the 3D walls under
 * CHouse3D.all3DWallParent, and the static Stencil and RenderQueen counters that each cut
 * consumes.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Model downloads on the way into 3D (downloadAssetEnd and its creators) and the wall hole
/// of a built-in wardrobe (example plan: wardrobe F4 on wall W6, cabinet F3 on wall W3).</summary>
public class ModelsTests
{
    /// <summary>
    /// Shortcut to the static DownloadAndCreateAssect instance, read only after the session has
    /// created it.
    /// </summary>
    static DownloadAndCreateAssect Downloads { get { return DownloadAndCreateAssect.downloadAndCreateAssect; } }

    /// <summary>
    /// Single throws unless exactly one non-null 3D wall carries the guid as its name, so a missing
    /// or duplicated wall fails the test at once.
    /// </summary>
    static GameObject Wall3D(string guid) { return CHouse3D.all3DWallParent.Single(w => w != null && w.name == guid); }

    /// <summary>
    /// Reads the material through the object's Renderer; an object without a Renderer makes
    /// GetComponent return null and this call throw.
    /// </summary>
    static Material Mat(GameObject obj) { return obj.GetComponent<Renderer>().material; }

    /// <summary>
    /// Parses the example plan, lets the caller edit its HouseLayoutSolution object in place and
    /// serialises the whole plan back, so only the edited fields differ from Session.ExamplePlan.
    /// </summary>
    static string PlanWith(System.Action<JObject> change)
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        change((JObject)plan["HouseLayoutSolution"]);
        return plan.ToString();
    }

    /// <summary>
    /// The product's 3D object holds the downloaded model as its first child, and the tests look
    /// for Furniture, Furniture_XNT and GetMeshPar under that child.
    /// </summary>
    static Transform Model(string guid) { return ShareMethods.GetProduct3DGObj(guid).transform.GetChild(0); }

    [Fact]
    public void Going3DDownloadsEveryModelAndPlacesItWhereThePlanPutsIt()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // Entering 3D queues one download per opening and product, each marked by a loading box,
        // before any frame has run.
        session.Run("Go3DScript Go3DSetDefault false");

        string[] all = { "H1", "N1", "D1", "F1", "F2", "F3", "F4" };
        // Keys come in plan order: the hole H1, the window N1, the door D1, then the products F1
        // to F4.
        Assert.Equal(all, Downloads._3DLoadingBoxDic.Keys.ToArray());
        // waitingLoadDic keys add the _3D suffix to each guid, and each value is the product ID to
        // fetch.
        Assert.Equal(all.Select(g => g + "_3D"), Downloads.waitingLoadDic.Keys);
        Assert.Equal("2004", Downloads.waitingLoadDic["F4_3D"]);
        // Before its model arrives, F4's loading box already stands where the plan places it and
        // has the wardrobe's size of 1.2 by 2.2 by 0.6.
        BoxCollider box = Downloads._3DLoadingBoxDic["F4"].GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(-3.46f, 0, -1.66f), box.transform.position);
        Assert.Equal(new Vector3(1.2f, 2.2f, 0.6f), box.size);

        // Three frames are enough for every download here to finish and its creator to run.
        session.Run("frame 3");

        // Both dictionaries empty out, and every LoadingBox is destroyed once its model is placed.
        Assert.Empty(Downloads._3DLoadingBoxDic);
        Assert.Empty(Downloads.waitingLoadDic);
        Assert.DoesNotContain(EngineHost.SceneObjects(), g => g.name == "LoadingBox");
        Assert.Equal(new Vector3(-2.25f, 0, 0), ShareMethods.GetProduct3DGObj("F1").transform.position);
        Assert.Equal(new Vector3(-3.46f, 0, -1.66f), ShareMethods.GetProduct3DGObj("F4").transform.position);
        // The window and the hole stand in their walls' bodies (W3: x 3.76 to 4, W1: y -2.5 to -2.26).
        Assert.Equal(new Vector3(3.88f, 0.9f, 0), ShareMethods.GetProduct3DGObj("N1").transform.position);
        // Worked number: H1's z of -2.38 is the middle of W1's body, (-2.5 + -2.26) / 2, just as
        // N1's x of 3.88 is the middle of W3's.
        Assert.Equal(new Vector3(-2.25f, 0, -2.38f), Wall3D("W1").transform.Find("H1").position);
        // The door D1 and the wardrobe F4 become children of their 3D walls, W7 and W6.
        Assert.Same(Wall3D("W7").transform, ShareMethods.GetProduct3DGObj("D1").transform.parent);
        Assert.Same(Wall3D("W6").transform, ShareMethods.GetProduct3DGObj("F4").transform.parent);
        // The model keeps the plan's size on its Furniture collider and is renamed to its product
        // ID, 2004.
        Assert.Equal(new Vector3(1.2f, 2.2f, 0.6f), Model("F4").Find("Furniture").GetComponent<BoxCollider>().size);
        Assert.Equal("2004", Model("F4").name);
        // The bounds are compared by distance within 1e-4 rather than by equality, so float
        // rounding in the renderer's bounds does not fail the check.
        Assert.True(Vector3.Distance(new Vector3(2.2f, 0.8f, 0.9f), Model("F2").Find("Furniture_XNT").GetComponent<Renderer>().bounds.size) < 1e-4f);
    }

    [Fact]
    public void AProductMissingFromTheCatalogueFailsItsDownloadWithAToast()
    {
        var session = new Session();
        // Gives the second product, F2, a product ID that the catalogue lacks.
        session.Player.SendPlan(PlanWith(p => p["RoomProductDtoList"][1]["productID"] = "9999"));
        session.Run("Go3DScript Go3DSetDefault false");
        Assert.Equal("9999", Downloads.waitingLoadDic["F2_3D"]);

        // The returned text is everything the session printed during these frames, including
        // native calls.
        string told = session.Run("frame 3");

        // The failed download posts one toast and leaves both dictionaries, so F2 gets no 3D
        // object while F1 still loads.
        Assert.Contains("native: fnNewAlertCommonToast3DToIOS(\"产品下载失败\", 0)", told);
        Assert.Empty(Downloads.waitingLoadDic);
        Assert.Empty(Downloads._3DLoadingBoxDic);
        Assert.Null(ShareMethods.GetProduct3DGObj("F2"));
        Assert.NotNull(ShareMethods.GetProduct3DGObj("F1"));
    }

    [Fact]
    public void AWardrobeCutsItsHoleInTheWallTrimsAndWaistLinesOnce()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // Entering 3D builds the wall's skirting and crown lines; its waist line is made here.
        foreach (string name in new[] { "Y1", "Y1T" })
            new GameObject(name, typeof(MeshRenderer)).transform.SetParent(GlobalObject.yaoXianParent.transform);
        // Registers Y1 on W6's YaoXianList, with Y1T as its texture object, so both belong to the
        // wall whose hole is cut.
        ShareMethods.GetWallDataByGUID("W6").YaoXianList.Add(new YaoXianDto { GUID = "Y1", WallTex = new YaoXianDto.WallTexDto { GUID = "Y1T" } });
        session.Run("Go3DScript Go3DSetDefault false");
        session.Run("frame 3");

        GameObject wallA = Wall3D("W6").transform.Find("WallMesh_A").gameObject;
        int stencil = Mat(wallA).GetInt("_Stencil"), queue = Mat(wallA).renderQueue;
        // A stencil above 1 means W6 was given its own reference when the wardrobe's hole was cut.
        Assert.True(stencil > 1);
        GameObject wallB = Wall3D("W6").transform.Find("WallMesh_B").gameObject;
        // Both wall faces, the lines W6_a_tijiaoxian and W6_a_dingxian, and Y1 and Y1T must all
        // carry the same stencil and queue pair, while W3 keeps a different stencil.
        foreach (GameObject obj in new[] { "W6_a_tijiaoxian", "W6_a_dingxian", "Y1", "Y1T" }.Select(GameObject.Find).Append(wallB))
            Assert.Equal((stencil, queue), (Mat(obj).GetInt("_Stencil"), Mat(obj).renderQueue));
        Assert.NotEqual(stencil, Mat(Wall3D("W3").transform.Find("WallMesh_A").gameObject).GetInt("_Stencil"));

        // The mask: a fan from the centre over the wardrobe's front outline, 1.2 wide and 2.2 high.
        Transform model = Model("F4");
        GameObject mask = model.Find("GetMeshPar/MaskMesh").gameObject;
        // The mask uses Custom/Glass with the wall's stencil and a queue one step lower, so it
        // renders before the wall.
        Assert.Equal(("Custom/Glass", stencil, queue - 1), (Mat(mask).shader.name, Mat(mask).GetInt("_Stencil"), Mat(mask).renderQueue));
        // Carries each vertex from the mask's space into the model's space, so the checks below do
        // not depend on where the wardrobe stands.
        Vector3[] fan = mask.GetComponent<MeshFilter>().mesh.vertices.Select(v => model.InverseTransformPoint(mask.transform.TransformPoint(v))).ToArray();
        // The fan has 361 vertices: its centre and 360 outline points.
        Assert.Equal(361, fan.Length);
        // The centre sits at half the height, 2.2 / 2 = 1.1.
        Assert.Equal(1.1f, fan[0].y, 3);
        // Every outline point must lie on a side (|x| = 0.6, half of the 1.2 width), on the floor
        // (y = 0) or on the top (y = 2.2), within 0.01.
        Assert.All(fan.Skip(1), v => Assert.True(Mathf.Abs(Mathf.Abs(v.x) - 0.6f) < 0.01f || Mathf.Abs(v.y) < 0.01f || Mathf.Abs(v.y - 2.2f) < 0.01f));
        // The first triangle is listed in both windings, so the fan is built double-sided.
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 1 }, mask.GetComponent<MeshFilter>().mesh.triangles.Take(6));
        // The fan closes from its last point back to its first, leaving no wedge open.
        Assert.Equal(new[] { 0, 360, 1, 0, 1, 360 }, mask.GetComponent<MeshFilter>().mesh.triangles.TakeLast(6));

        // A second pass over the same wardrobe finds GetMeshPar and leaves it as it is.
        int next = DownloadAndCreateAssect.Stencil;
        // MakeWallHoleMeshCreateGObj is a private instance coroutine, reached by reflection and
        // started with the product object, its Furniture_XNT child and false.
        MethodInfo make = typeof(DownloadAndCreateAssect).GetMethod("MakeWallHoleMeshCreateGObj", BindingFlags.NonPublic | BindingFlags.Instance);
        Downloads.StartCoroutine((IEnumerator)make.Invoke(Downloads, new object[] { ShareMethods.GetProduct3DGObj("F4"), model.Find("Furniture_XNT").gameObject, false }));
        // Two frames give the coroutine time to run.
        session.Run("frame 2");
        // Still exactly one GetMeshPar and an unchanged Stencil counter: the repeat pass creates
        // nothing and takes no new stencil.
        Assert.Single(model.Cast<Transform>(), t => t.name == "GetMeshPar");
        Assert.Equal(next, DownloadAndCreateAssect.Stencil);
    }

    [Fact]
    public void AWardrobesBodyKeepsItsOwnMaterialWhenItsHoleIsCut()
    {
        Session.In3D();

        // Only the flat copy of the body in the hole takes the mask's shader and stencil.
        Material body = Mat(Model("F4").Find("Furniture").gameObject), copy = Mat(Model("F4").Find("GetMeshPar/OrginMeshObj").gameObject);
        // The copy OrginMeshObj carries the stencil just below the counter, which is the last one
        // handed out. The body keeps its own shader, has no _Stencil property and renders one
        // queue step after the copy.
        Assert.Equal(("Custom/Glass", DownloadAndCreateAssect.Stencil - 1), (copy.shader.name, copy.GetInt("_Stencil")));
        Assert.NotEqual("Custom/Glass", body.shader?.name);
        Assert.False(body.HasProperty("_Stencil"));
        Assert.Equal(copy.renderQueue + 1, body.renderQueue);
    }

    [Fact]
    public void ATapWhereNoProductShowsMissesTheWardrobesFlatCopyInItsHole()
    {
        var session = Session.In3D();

        // Whatever lies under screen point (500, 1000), the tap must leave nothing selected, both
        // in DrawWallSizeInfo and in CHouse3D.
        session.Run("tap 500 1000");

        Assert.Null(DrawWallSizeInfo.current.currentObj);
        Assert.Null(CHouse3D.cHouse3D.currentChooseProduct);
    }

    [Fact]
    public void RefreshWallHoleObjGivesAWallWithoutItsHoleANewStencilAndTheMaskWithIt()
    {
        var session = Session.In3D(Session.ExamplePlan);
        GameObject wallA = Wall3D("W6").transform.Find("WallMesh_A").gameObject;
        // Setting the stencil back to 1 makes W6 look like a wall without a hole.
        Mat(wallA).SetInt("_Stencil", 1);
        // The counters' current values are the ones the refresh must hand out.
        int next = DownloadAndCreateAssect.Stencil, nextQueue = DownloadAndCreateAssect.RenderQueen;

        // The refresh gives the wall the counters' values and raises Stencil by one. It gives the
        // mask the same stencil with the queue one step lower, and moves the wardrobe body onto
        // the wall's queue.
        Downloads.RefreshWallHoleObj(ShareMethods.GetWallDataByGUID("W6"), "F4");

        Assert.Equal((next, nextQueue), (Mat(wallA).GetInt("_Stencil"), Mat(wallA).renderQueue));
        Assert.Equal(next + 1, DownloadAndCreateAssect.Stencil);
        GameObject mask = Model("F4").Find("GetMeshPar/MaskMesh").gameObject;
        Assert.Equal((next, nextQueue - 1), (Mat(mask).GetInt("_Stencil"), Mat(mask).renderQueue));
        Assert.Equal(nextQueue, Mat(Model("F4").Find("Furniture").gameObject).renderQueue);
    }

    [Fact]
    public void AWardrobeWhoseTraceCirclePassesTheWorldOriginStillTracesItsWholeOutline()
    {
        // The house moved 2.5 m along plan y, so wall W4 runs along x through the origin; the
        // cabinet F3 stands on it 2.17 m from the origin, as far as its rays start from its centre.
        Session.In3D(PlanWith(p =>
        {
            // Every plan point moves by -250 in y. Product coordinates are "x_y" strings, so their
            // y part is parsed, shifted and joined back.
            foreach (JToken point in p["PointList"])
                point["y"] = (double)point["y"] - 250;
            foreach (JToken pro in p["RoomProductDtoList"])
                pro["coordinate"] = pro["coordinate"].ToString().Split('_')[0] + "_" + (double.Parse(pro["coordinate"].ToString().Split('_')[1]) - 250);
            // F3, the third product, is moved onto W4 at (217, -35) and turned 180 degrees.
            JToken f3 = p["RoomProductDtoList"][2];
            f3["wallGUID"] = "W4";
            f3["coordinate"] = "217_-35";
            f3["angle"] = 180;
        }));

        // F3's model is reached through W4's 3D object, so it must have been parented to its new
        // wall, and its fan must still have all 361 vertices.
        Transform model = Wall3D("W4").transform.Find("F3").GetChild(0);
        Assert.Equal(361, model.Find("GetMeshPar/MaskMesh").GetComponent<MeshFilter>().mesh.vertices.Length);
    }

    [Fact]
    public void AWallpaperShowsOnItsRoomsFaceOnlyAndTheWardrobesWallKeepsItsHole()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        ((JArray)plan["Products"]).Add(JObject.FromObject(new { ID = "4001", CategoryID = 3010, proSort = "defaultQiangZhiID", SmallImageURL = "" }));
        var session = Session.In3D(plan.ToString());
        // The paper is a RoomProductDto of room R1 on wall W6 with zero size, and DownloadAsset is
        // called directly with its product ID and guid.
        var paper = new RoomProductDto { gUID = "WP1", productID = "4001", RoomDtoGuid = "R1", wallGUID = "W6", realSize = "0_0_0", coordinate = "0_0" };

        session.Call(() => Downloads.DownloadAsset("4001", paper, "WP1"));
        session.Run("frame");

        Material mask = Mat(Model("F4").Find("GetMeshPar/MaskMesh").gameObject);
        // Applying the paper must leave W6 with its hole stencil rather than 1, and both faces
        // must keep the mask's stencil with a queue one above the mask's.
        Assert.NotEqual(1, mask.GetInt("_Stencil"));
        foreach (string face in new[] { "WallMesh_A", "WallMesh_B" })
        {
            Material wall = Mat(Wall3D("W6").transform.Find(face).gameObject);
            Assert.Equal((mask.GetInt("_Stencil"), mask.renderQueue + 1), (wall.GetInt("_Stencil"), wall.renderQueue));
        }
        // W6's face A takes a texture named after the product ID.
        Assert.Equal("4001", Mat(Wall3D("W6").transform.Find("WallMesh_A").gameObject).mainTexture.name);

        // On the shared wall W7, R1's face is its line's (WallMesh_B); R2's face keeps its own.
        paper = new RoomProductDto { gUID = "WP2", productID = "4001", RoomDtoGuid = "R1", wallGUID = "W7", realSize = "0_0_0", coordinate = "0_0" };
        session.Call(() => Downloads.DownloadAsset("4001", paper, "WP2"));
        session.Run("frame");
        Assert.Equal("4001", Mat(Wall3D("W7").transform.Find("WallMesh_B").gameObject).mainTexture.name);
        // R2's face has no main texture, so the paper did not reach it.
        Assert.Null(Mat(Wall3D("W7").transform.Find("WallMesh_A").gameObject).mainTexture);
    }

    [Fact]
    public void AResizedOrTurnedWardrobeCutsItsHoleAnewWhereItStands()
    {
        var session = Session.In3D();
        // Selects F4 by its path under W6, then resizes it to 1800 by 600 by 2400, which appears
        // as 1.8 wide and 2.4 high in 3D.
        session.Run("CHouse3D currentChooseProduct W6/F4");
        session.Run("CHouse3D Modification3DHouseParams {\"methodType\":\"sure_GuiZaoNi\",\"paramsAry\":{\"length\":1800,\"width\":600,\"height\":2400,\"margin\":0}}");
        session.Run("frame 3");

        // The wardrobe stands at (-3.46, 0, -1.66) along W6 (z): now 1.8 wide and 2.4 high, its fan
        // traced anew in world space, not the old one stretched by the wardrobe's scale.
        Transform mask = Model("F4").Find("GetMeshPar/MaskMesh");
        Vector3[] fan = mask.GetComponent<MeshFilter>().mesh.vertices;
        // Every vertex maps onto itself through TransformPoint, so the mask's transform is an
        // identity and its vertices are world coordinates.
        Assert.All(fan, v => Assert.True(Vector3.Distance(v, mask.TransformPoint(v)) < 0.001f));
        // The centre is at half the new height, 2.4 / 2 = 1.2.
        Assert.Equal(1.2f, fan[0].y, 3);
        // The wardrobe runs along z around -1.66, so its sides lie at z -1.66 ± 0.9, half of the
        // 1.8 width.
        Assert.All(fan.Skip(1), v => Assert.True(Mathf.Abs(Mathf.Abs(v.z + 1.66f) - 0.9f) < 0.01f || Mathf.Abs(v.y) < 0.01f || Mathf.Abs(v.y - 2.4f) < 0.01f));

        // Angle 0 turns the wardrobe to run along x, and three more frames let the hole be cut
        // again.
        session.Run("CHouse3D Modification3DHouseParams {\"methodType\":\"rotation_GuiZaoNi\",\"paramsAry\":{\"angle\":0}}");
        session.Run("frame 3");
        fan = Model("F4").Find("GetMeshPar/MaskMesh").GetComponent<MeshFilter>().mesh.vertices;
        // Turned along x: the outline now runs from x -4.36 to -2.56.
        Assert.Equal((-4.36f, -2.56f), ((float)System.Math.Round(fan.Min(v => v.x), 2), (float)System.Math.Round(fan.Max(v => v.x), 2)));
    }
}
