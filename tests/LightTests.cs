using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Light layout, the default light schemes and the auto sun on the
/// living room R2 of the example plan (x -50..400, y -250..250 cm; window N1 at (400, 0), 1.5 m
/// wide and high, 0.9 m above the floor; sofa F2 at (175, -150); wall cabinet F3 at (353.5, 150)).</summary>
public class LightTests
{
    /// <summary>The plan in 3D with a room selected, as a tap on its floor selects it
    /// (DrawLineTo2D hands the room to TapSelectRoom).</summary>
    static Session In3DWithRoom(string plan, string roomGUID)
    {
        var session = new Session();
        session.Player.SendPlan(plan);
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID(roomGUID));
        session.Run("Go3DScript Go3DSetDefault false");
        return session;
    }

    static Vector2 At(string coordinate)
    {
        string[] c = coordinate.Split('_');
        return new Vector2(float.Parse(c[0]), float.Parse(c[1]));
    }

    static int LightObjects(Session session)
    {
        return session.Run("dump lightsParent").Split('\n').Count(l => l.Contains("tag=MyLightTag"));
    }

    [Fact]
    public void LightLayoutBuildsTheRoomsLightsFacingIntoTheRoomQuitRestoresThemAndResetRebuildsThem()
    {
        var session = In3DWithRoom(Session.ExamplePlan, "R2");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        Assert.DoesNotContain("error:", session.Run("CHouse3D OpenOrCloseCloudLight true"));

        List<string> built = room.addLightList.Select(l => l.productGUID).ToList();
        Assert.NotEmpty(built);
        Assert.Equal(built.Count, LightObjects(session));
        // The window light in the scene: at the window, 0.9 m + 1.5 m / 2 above the floor.
        Transform window = GlobalObject.lightsParent.transform.Find("N1");
        Assert.Equal(1.65f, window.transform.position.y, 3);
        Assert.Equal(4f, window.transform.position.x, 0);
        // It faces into the room (-x), as RenderLight turns it when W3's WallMesh_A is R2's face.
        Assert.Equal(-1f, window.TransformDirection(Vector3.up).x, 3);
        Assert.True(GlobalObject.taiYang.activeSelf);

        // The user drops the lights, then quits: the lights as they were at opening come back and
        // the layout objects go.
        room.addLightList.Clear();
        session.Run("CHouse3D quitAddLight");
        Assert.Equal(built, room.addLightList.Select(l => l.productGUID).ToList());
        Assert.Equal(0, LightObjects(session));
        Assert.False(GlobalObject.taiYang.activeSelf);
        Assert.False(CHouse3D.cHouse3D.isSetCloudLight);

        // Reset in light layout builds the defaults anew: new ceiling lights, the same window light.
        session.Run("CHouse3D OpenOrCloseCloudLight true");
        session.Run("CHouse3D resetAddLight");
        List<string> rebuilt = room.addLightList.Select(l => l.productGUID).ToList();
        Assert.Equal(built.Count, rebuilt.Count);
        Assert.Contains("N1", rebuilt);
        Assert.Equal(new[] { "N1" }, rebuilt.Intersect(built));
        Assert.Equal(rebuilt.Count, LightObjects(session));
    }

    [Fact]
    public void WindowLightsFaceIntoTheirRoomOnWallsAlongXAlongYAndSlanted()
    {
        // P3 moved to (400, -300): W2 slanted; windows N2 on it and N3 on W4 (along x), N1 on W3.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        JToken house = plan["HouseLayoutSolution"];
        house["PointList"][2]["y"] = -300;
        foreach (string wall in new[] { "W2", "W4" })
        {
            JObject window = (JObject)house["WallList"][2]["WallWindowList"][0].DeepClone();
            window["gUID"] = wall == "W2" ? "N2" : "N3";
            window["wallGUID"] = wall;
            ((JArray)house["WallList"].First(w => (string)w["gUID"] == wall)["WallWindowList"]).Add(window);
        }
        var session = In3DWithRoom(plan.ToString(), "R2");
        session.Run("CHouse3D OpenOrCloseCloudLight true");

        foreach (string window in new[] { "N1", "N2", "N3" })
        {
            Transform light = GlobalObject.lightsParent.transform.Find(window);
            Vector3 toRoom = new Vector3(1.75f, light.position.y, 0) - light.position;
            Assert.True(Vector3.Dot(light.TransformDirection(Vector3.up), toRoom.normalized) > 0.95f, window);
        }
    }

    [Fact]
    public void EachSchemeLightsTheWindowTheCeilingAndTheProductsItsCategoriesName()
    {
        var session = In3DWithRoom(Session.ExamplePlan, "R2");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        // The native app names the wall cabinet's category (1045) a feature wall.
        session.Run("CSencesController SetCategoryLists {\"ZaoXingQiang\":[\"1045\"]}");
        session.Run("CHouse3D OpenOrCloseCloudLight true");

        // package, company, window lights, sun preset (null: no sun), a product the lights are over
        var schemes = new (RenderLightPackage, string, int, string, string)[]
        {
            (RenderLightPackage.Plywood, "Acme", 1, "RenderVR_43_PlywoodOrPaint.rps", "353.5_150"),
            (RenderLightPackage.Paint, "Acme", 1, "RenderVR_43_PlywoodOrPaint.rps", "353.5_150"),
            (RenderLightPackage.Balance, "Acme", 1, "RenderVR_43_PlywoodOrPaint.rps", null),
            (RenderLightPackage.DefOffice, "Acme", 0, null, "175_-150"),
            // SolriTia's packages are only the SolriTia company's; for others the Plywood default.
            (RenderLightPackage.SolriTia2, "Acme", 1, "RenderVR_43_PlywoodOrPaint.rps", "353.5_150"),
            (RenderLightPackage.SolriTia, "SolriTia", 2, "", null),
            (RenderLightPackage.SolriTia2, "SolriTia", 1, "SolriTia2.rps", null),
        };
        foreach (var (package, company, windowLights, sunPreset, product) in schemes)
        {
            session.Run("CSencesController SetCustomerInfo {\"CustomerID\":1,\"CompanyID\":2,\"CompanyName\":\"" + company + "\"}");
            CHouse3D.cHouse3D.curSelectRenderLightPackage = package;
            Assert.DoesNotContain("error:", session.Run("CHouse3D resetAddLight"));
            string scheme = package + " " + company;

            List<LightDto> lights = room.addLightList;
            List<LightDto> atWindow = lights.Where(l => l.productGUID == "N1").ToList();
            Assert.True(windowLights == atWindow.Count, scheme);
            Assert.All(atWindow, l => Assert.True(Vector2.Distance(At(l.coordinate), new Vector2(400, 0)) <= 50, scheme));
            // Ceiling lights: inside the walls, under the 2.8 m ceiling.
            List<LightDto> ceiling = lights.Where(l => l.marginFloor > 2000).ToList();
            Assert.True(ceiling.Count > 0, scheme);
            Assert.All(ceiling, l =>
            {
                Vector2 p = At(l.coordinate);
                Assert.True(p.x > -50 && p.x < 400 && p.y > -250 && p.y < 250 && l.marginFloor < 2800, scheme + " " + l.coordinate);
            });
            if (product != null)
            {
                Assert.True(lights.Any(l => Vector2.Distance(At(l.coordinate), At(product)) < 100 && l.marginFloor < 2800), scheme);
            }
            Assert.Equal(sunPreset, room.sunDto == null ? null : room.sunDto.rpsFileName ?? "");
            // The sun stands on the window's side of the room (+x), above the room.
            if (sunPreset != null)
            {
                Assert.True(At(room.sunDto.coordinate).x > 400, scheme);
                Assert.True(GlobalObject.taiYang.activeSelf && GlobalObject.taiYang.transform.position.x > 4, scheme);
            }
            Assert.Equal(lights.Count, LightObjects(session));
        }

        // The Empty package builds nothing.
        CHouse3D.cHouse3D.curSelectRenderLightPackage = RenderLightPackage.Empty;
        session.Run("CHouse3D resetAddLight");
        Assert.Empty(room.addLightList);
        Assert.Equal(0, LightObjects(session));
    }

    [Fact]
    public void InHomeModeTheEmptyPackageBuildsNoLightsAlsoForARoomWithoutALightList()
    {
        JObject plan = JObject.Parse(Session.ExamplePlan);
        plan["HouseLayoutSolution"]["RoomList"][0]["addLightList"] = null;
        var session = new Session();
        session.Player.SendPlan(plan.ToString());
        session.Run("DrawRoomScript UnselectedRoom");
        session.Run("DrawRoomScript AppCurrentMode HomeMode");
        session.Run("Go3DScript Go3DSetDefault false");
        CHouse3D.cHouse3D.curSelectRenderLightPackage = RenderLightPackage.Empty;

        Assert.DoesNotContain("error:", session.Run("CHouse3D OpenOrCloseCloudLight true"));
        Assert.Empty(ShareMethods.currentProgramData.addLightList);
        session.Run("DrawRoomScript AppCurrentMode AreaMode");
    }

    [Fact]
    public void AutoSunPutsTheSunOnTheMainWindowsSide()
    {
        // The example plan moved 100 cm along +y: R2's centre is (175, 100), its window (400, 100).
        JObject plan = JObject.Parse(Session.ExamplePlan);
        foreach (JToken point in plan["HouseLayoutSolution"]["PointList"])
        {
            point["y"] = (double)point["y"] + 100;
        }
        var session = In3DWithRoom(plan.ToString(), "R2");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        session.Run("CHouse3D OpenOrCloseCloudLight true");
        Vector2 built = At(room.sunDto.coordinate);

        // The user drags the sun elsewhere, then the auto-sun button puts it back.
        room.sunDto.coordinate = "-500_-500";
        RenderLight.UIAutoSetSun_PlywoodOrPaint(room);
        Vector2 sun = At(room.sunDto.coordinate);
        Assert.Equal(built, sun);
        // Straight out from the window, the default 15 m from the centre.
        Assert.Equal(100f, sun.y, 1);
        Assert.Equal(175f + 1500f, sun.x, 1);
        Assert.Equal(new Vector3(16.75f, 10f, 1f), GlobalObject.taiYang.transform.position);

        // SolriTia's two schemes put their sun out from the window too.
        session.Run("CSencesController SetCustomerInfo {\"CustomerID\":1,\"CompanyID\":2,\"CompanyName\":\"SolriTia\"}");
        foreach (RenderLightPackage package in new[] { RenderLightPackage.SolriTia, RenderLightPackage.SolriTia2 })
        {
            CHouse3D.cHouse3D.curSelectRenderLightPackage = package;
            session.Run("CHouse3D resetAddLight");
            Assert.Equal(100f, At(room.sunDto.coordinate).y, 1);
            Assert.True(At(room.sunDto.coordinate).x > 400, package.ToString());
        }
    }

    [Fact]
    public void TheAutoSunMessageSetsTheChosenRoomsSunAndInHomeModeTheHomes()
    {
        var session = In3DWithRoom(Session.ExamplePlan, "R2");
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        session.Run("CHouse3D OpenOrCloseCloudLight true");
        room.sunDto.coordinate = "-500_-500";
        session.Run("CSencesController UIAutoSetSun_PlywoodOrPaint");
        // R2's centre (175, 0), its window N1 on +x: the sun 15 m out on that side.
        Assert.Equal(new Vector2(1675, 0), At(room.sunDto.coordinate));
        Assert.Equal(new Vector3(16.75f, 10f, 0f), GlobalObject.taiYang.transform.position);

        session.Run("DrawRoomScript AppCurrentMode HomeMode");
        session.Run("CSencesController UIAutoSetSun_PlywoodOrPaint");
        // The whole home's centre (0, 0).
        Assert.Equal(new Vector2(1500, 0), At(ShareMethods.currentProgramData.sunDto.coordinate));
        Assert.Equal(new Vector3(15f, 10f, 0f), GlobalObject.taiYang.transform.position);
        Assert.Equal(new Vector2(1675, 0), At(room.sunDto.coordinate));
        session.Run("DrawRoomScript AppCurrentMode AreaMode");
    }
}
