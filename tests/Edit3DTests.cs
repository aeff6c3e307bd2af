using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>3D edits: doors and windows, the selected object, custom images, double-tap info, skirting and crown lines.</summary>
public class Edit3DTests
{
    static string Json(string methodType, string paramsAry = "{}")
    {
        return "{\"methodType\":\"" + methodType + "\",\"paramsAry\":" + paramsAry + "}";
    }

    static Transform Strip(string name)
    {
        return (GlobalObject.tijiaoxianParent.transform.Find(name) ?? GlobalObject.dingxianParent.transform.Find(name));
    }

    [Fact]
    public void DoorsWindowsAndHolesAreEditedIn3DByTheirName()
    {
        var session = Session.In3D();
        string told = session.Run("CHouse3D Modification3DHouseWinDoor " + Json("mirror_3DDoorAndWindow", "{\"MirrorValue\":\"1\"}") + " D1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("sure_3DDoorAndWindow", "{\"length\":1500,\"width\":240,\"height\":1500,\"margin\":1200}") + " N1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("delete_3DWallHole") + " H1");
        session.Run("CHouse3D Modification3DHouseWinDoor " + Json("ChangeLightValue", "{\"LightValue\":0.6}") + " D1");

        Assert.Contains("native: fnUndoOrRedoDisplayStatus(\"{\"canUndo\":true,\"canRedo\":false}\")", told);
        Assert.Equal("1", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
        Assert.Equal(-1f, ShareMethods.GetProduct3DGObj("D1").transform.localScale.x);
        Assert.Equal(120f, ShareMethods.GetWindowDataByGUID("N1").marginFloor);
        Assert.Equal(1.2f, ShareMethods.GetProduct3DGObj("N1").transform.position.y, 3);
        Assert.NotEqual(0, ShareMethods.GetHoleDataByGUID("H1").DeleteStatus);
        Assert.Null(ShareMethods.GetProduct3DGObj("H1"));
        Assert.Equal(0.6f, RenderSettings.ambientIntensity, 3);
    }

    [Fact]
    public void TheSelected3DProductIsRotatedMirroredMovedLitCopiedAndDeleted()
    {
        var session = Session.In3D();
        session.Run("CHouse3D currentChooseProduct CHouse3D/F2");
        session.Run("CHouse3D Modification3DHouseParams " + Json("rotation_3DProduct", "{\"angle\":90}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("mirror_3DProduct", "{\"MirrorValue\":\"1\"}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("finetuning_3DProduct", "{\"changeType\":\"right\"}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("change_RangeLight_JY", "{\"rangeValue\":3.5}"));
        session.Run("CHouse3D Modification3DHouseParams " + Json("change_IintensityLight_DJ", "{\"intensityValue\":0.7}"));
        RoomProductDto sofa = ShareMethods.GetProductDataByGUID("F2");
        string before = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        session.Run("CHouse3D Modification3DHouseParams " + Json("no_such_method", "{\"angle\":10}"));
        Assert.Equal(before, JsonConvert.SerializeObject(ShareMethods.currentProgramData));

        Transform sofa3D = ShareMethods.GetProduct3DGObj("F2").transform;
        Assert.Equal(90d, sofa.angle);
        Assert.Equal(270f, sofa3D.eulerAngles.y, 3);
        Assert.Equal("1", sofa.FlipStatus);
        Assert.Equal(-1f, sofa3D.localScale.x);
        Assert.Equal("176_-150", sofa.coordinate);
        Assert.Equal(1.76f, sofa3D.position.x, 3);
        Assert.Equal(3.5, sofa.lightRange);
        Assert.Equal(0.7, sofa.lightness, 3);

        session.Run("CHouse3D Modification3DHouseParams " + Json("copy_3DProduct"));
        RoomProductDto copy = ShareMethods.currentProgramData.RoomProductDtoList.Last();
        Assert.NotEqual("F2", copy.gUID);
        Assert.Contains(copy.gUID, ShareMethods.GetRoomDtoDataByGUID("R2").RoomProductDtoGUIDList);
        Assert.NotNull(ShareMethods.GetProduct3DGObj(copy.gUID));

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
        Assert.Equal(new Vector3(0.8f, 0.6f, 1f), image.transform.localScale);
        session.Run("CHouse3D currentChooseProduct CHouse3D/I1");
        string told = session.Run("CHouse3D ModificationCustomImageTransitionData " + Json("", "{\"width\":1000,\"height\":500,\"isJuZhong\":1}"));

        HouseUsedCustomImage data = ShareMethods.GetUserCustomImageDataByGUID("I1");
        Assert.Contains("\"canUndo\":true", told);
        Assert.Equal(1000d, data.Width);
        Assert.Equal(CustomImageType.JuZhong, data.ShowType);
        Assert.Equal(new Vector3(1f, 0.5f, 1f), image.transform.localScale);

        session.Run("CHouse3D DeleteCustomImageTransitionData");
        session.Run("frame");
        Assert.Equal(1, data.State);
        Assert.Null(GameObject.Find("CHouse3D/I1"));
    }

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
        string[][] items = { new[] { "L1", "3001", "defaultTongDeng", "50_0" }, new[] { "L2", "3002", "defaultXiDingDengID", "175_0" }, new[] { "C1", "3003", "defaultDiaoDing", "300_0" } };
        foreach (string[] item in items)
        {
            products.Add(JObject.FromObject(new { gUID = item[0], productID = item[1], RoomDtoGuid = "R2", categoryID = 22300, realSize = "400_400_100",
                coordinate = item[3], angle = 0, marginFloor = 150, lightRange = 2.5, lightness = 0.8, DeleteStatus = 0 }));
            catalogue.Add(JObject.FromObject(new { ID = item[1], CategoryID = 22300, proSort = item[2], SmallImageURL = "" }));
        }
        var session = Session.In3D(plan.ToString());

        string spot = DoubleTap(session, ShareMethods.GetProduct3DGObj("L1"));
        string ceilingLight = DoubleTap(session, ShareMethods.GetProduct3DGObj("L2"));
        string furred = DoubleTap(session, ShareMethods.GetProduct3DGObj("C1"));
        string image = DoubleTap(session, GameObject.Find("CHouse3D/I1"));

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
        Assert.Contains("\"isPingPu\":1,\"isZhengPu\":0,\"isJuZhong\":0,\"Customindex\":0", image);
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
        Assert.False(sofa.ShowMatSameAs);

        cabinet.productID = sofa.productID;
        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
        Assert.True(sofa.ShowMatSameAs);

        cabinet.DeleteStatus = 1;
        CHouse3D.cHouse3D.ShowMatSameAs(sofa, null, null, null);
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
        Assert.Equal(0.8f, Strip("W7_b_tijiaoxian").localScale.y, 3);
        Assert.Equal(0.4f, Strip("W7_b_tijiaoxian").position.y, 3);
        Assert.Equal(2.5f, Strip("W7_b_dingxian").position.y, 3);

        session.Run("CHouse3D curTiJiaoXianAndDingXian tijiaoxianParent/W7_b_tijiaoxian");
        string told = session.Run("CHouse3D ChangeTiJiaoXianAndDingXianHeight 120 true");

        Assert.Contains("\"canUndo\":true", told);
        Assert.Equal(120, ShareMethods.GetRoomDtoDataByGUID("R2").tiJiaoXianHeight);
        Assert.Equal(80, ShareMethods.GetRoomDtoDataByGUID("R1").tiJiaoXianHeight);
        foreach (string name in new[] { "W7_b_tijiaoxian", "W2_a_tijiaoxian", "W3_a_tijiaoxian", "W4_a_tijiaoxian" })
        {
            Assert.Equal(1.2f, Strip(name).localScale.y, 3);
            Assert.Equal(0.6f, Strip(name).position.y, 3);
        }
        Assert.Equal(120, ShareMethods.GetWallDataByGUID("W7").WallMeshBTiJiaoXianHeight);
        Assert.Equal(120, ShareMethods.GetWallDataByGUID("W2").WallMeshATiJiaoXianHeight);
        Assert.Equal(80, ShareMethods.GetWallDataByGUID("W7").WallMeshATiJiaoXianHeight);
        Assert.Equal(0.8f, Strip("W7_a_tijiaoxian").localScale.y, 3);
        Assert.Null(CHouse3D.cHouse3D.curTiJiaoXianAndDingXian);

        session.Run("CHouse3D curTiJiaoXianAndDingXian dingxianParent/W3_a_dingxian");
        session.Run("CHouse3D DeleteTiJiaoXianAndDingXian true");
        session.Run("frame");
        foreach (string name in new[] { "W7_b_dingxian", "W2_a_dingxian", "W3_a_dingxian", "W4_a_dingxian" })
            Assert.Null(Strip(name));
        Assert.Equal("", ShareMethods.GetWallDataByGUID("W7").WallMeshBDingXianID);
        Assert.NotNull(Strip("W7_a_dingxian"));
        Assert.NotNull(Strip("W2_a_tijiaoxian"));

        // Going to 3D again builds the changed heights and no deleted line.
        session.Run("CHouse3D Back2D false");
        session.Run("Go3DScript Go3DSetDefault false");
        Assert.Null(Strip("W4_a_dingxian"));
        Assert.Equal(1.2f, Strip("W4_a_tijiaoxian").localScale.y, 3);
    }

    [Fact]
    public void AColumnsLinesChangeAndGoOnTheColumnOnly()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JToken cabinet = plan["HouseLayoutSolution"]["RoomProductDtoList"][2];
        cabinet["zhuZiTiJiaoXianID"] = "4001";
        cabinet["zhuZiTiJiaoXianHeight"] = 100;
        cabinet["zhuZiDingXianID"] = "4002";
        cabinet["zhuZiDingXianHeight"] = 50;
        var session = Session.In3D(plan.ToString(), "R2");
        Assert.Equal(1f, Strip("F3_a_tijiaoxian").GetComponentInChildren<MeshFilter>().mesh.bounds.size.y, 3);

        session.Run("CHouse3D curTiJiaoXianAndDingXian tijiaoxianParent/F3_a_tijiaoxian");
        session.Run("CHouse3D ChangeTiJiaoXianAndDingXianHeight 150 true");
        RoomProductDto column = ShareMethods.GetProductDataByGUID("F3");
        Assert.Equal(150, column.zhuZiTiJiaoXianHeight);
        Assert.Equal(1.5f, Strip("F3_a_tijiaoxian").GetComponentInChildren<MeshFilter>().mesh.bounds.size.y, 3);
        Assert.Equal(80, ShareMethods.GetRoomDtoDataByGUID("R2").tiJiaoXianHeight);

        session.Run("CHouse3D curTiJiaoXianAndDingXian dingxianParent/F3_a_dingxian");
        session.Run("CHouse3D DeleteTiJiaoXianAndDingXian false");
        session.Run("frame");
        Assert.Null(column.zhuZiDingXianID);
        Assert.Equal(0, column.zhuZiDingXianHeight);
        Assert.Null(Strip("F3_a_dingxian"));
        Assert.NotNull(Strip("F3_a_tijiaoxian"));
        Assert.NotNull(Strip("W3_a_dingxian"));
    }
}
