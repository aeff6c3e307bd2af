/*
 * Loads the example plan or a variant of it into a Session, then runs the CAD export command or
 * the favourite calls. It reads back what was sent by parsing the server lines the session prints,
 * and the native calls it logs. The export checks cover the wall face lines, dimension chains,
 * openings, products and rooms inside SolutionJsonContent, plus the success or failure reported to
 * the native app. Each export waits for frames until fnCADExportCommitComplete is printed, because
 * the request finishes over several frames.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>CAD export and favourites through MobileController and the server stand-in.</summary>
public class ServerTests
{
    /// <summary>
    /// Export command with both map options, dwg format and an email. The failure tests edit this
    /// string, for example by emptying the email.
    /// </summary>
    const string Export = "CreateCADdata Create {\"WallAllethicMap\":true,\"FurnitureDimensionMap\":true,\"Format\":\"dwg\",\"Email\":\"a@b.c\"}";

    /// <summary>
    /// Fresh Session with the example plan sent through its Player, which is where every export and
    /// favourite test starts.
    /// </summary>
    static Session LoadedPlan()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        return session;
    }

    /// <summary>The body of the first request to path that the server printed.</summary>
    static JObject Request(Session session, string path)
    {
        // Takes the first printed line that begins with "server: ", the path and a space. First
        // throws when no such request was printed, which fails the test.
        string line = session.Printed.Split('\n').First(l => l.StartsWith("server: " + path + " "));
        // Whatever follows that prefix on the line is the request body, as JSON.
        return JObject.Parse(line.Substring(("server: " + path + " ").Length));
    }

    /// <summary>
    /// True when any line has exactly these start and end points. Direction counts, so a reversed
    /// line does not match.
    /// </summary>
    static bool Has(JToken lines, float x1, float y1, float x2, float y2)
    {
        return lines.Any(l => (float)l["StartPointX"] == x1 && (float)l["StartPointY"] == y1 && (float)l["EndPointX"] == x2 && (float)l["EndPointY"] == y2);
    }

    [Fact]
    public void TheCadExportSendsTheWallsFaceLinesAndNoneInsideAJoint()
    {
        // The same checks run on the example plan and on the T-junction plan from PlanTests.
        foreach (string plan in new[] { Session.ExamplePlan, PlanTests.TJunctionPlan() })
        {
            var session = new Session();
            session.Player.SendPlan(plan);
            session.Run(Export);
            session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));
            JToken lines = JObject.Parse((string)Request(session, "api/ExportCAD")["SolutionJsonContent"])["WallLineList"];
            // The example's 20 face lines, none across W7's ends at the T-junctions nor of zero
            // length; the T plan's 9, with X2's end (at Q2) not slanted into the joint.
            Assert.Equal(plan == Session.ExamplePlan ? 20 : 9, lines.Count());
            // No line may be slanted: each one keeps either its x or its y fixed from end to end.
            Assert.DoesNotContain(lines, l => (float)l["StartPointX"] != (float)l["EndPointX"] && (float)l["StartPointY"] != (float)l["EndPointY"]);
            Assert.DoesNotContain(lines, l => Math.Abs((float)l["StartPointY"]) == 226 && Math.Abs((float)l["EndPointY"]) == 226 && (float)l["StartPointX"] + (float)l["EndPointX"] == -76);
        }
    }

    [Fact]
    public void ExportSendsThePlansCadDataAndTellsTheNativeAppItSucceeded()
    {
        Session session = LoadedPlan();
        // The customer info from the native app supplies the CustomerID that the export request
        // carries, here 7.
        session.Run("CSencesController SetCustomerInfo {\"CustomerID\":7,\"CompanyID\":3,\"CompanyName\":\"x\"}");
        session.Run(Export);
        session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));

        // Success reaches the native app as a JSON string with status true and a null
        // ErrorMessage.
        Assert.Contains("native: fnCADExportCommitComplete(\"{\"status\":true,\"ErrorMessage\":null}\")", session.Printed);
        JObject request = Request(session, "api/ExportCAD");
        Assert.Equal(7, (int)request["CustomerID"]);
        Assert.Equal("S1", (string)request["SolutionGUID"]);
        Assert.Equal("a@b.c", (string)request["EmailAddress"]);
        Assert.Equal("dwg", (string)request["Format"]);
        // The CAD data is itself a JSON string inside the request, so it is parsed a second time.
        JObject cad = JObject.Parse((string)request["SolutionJsonContent"]);

        // Outer face of W1 (its line, y -250) cut at the hole (x -265 to -185); W7's faces cut at
        // the door; the shared wall W7 gives the in-room dimension lines.
        Assert.True(Has(cad["WallLineList"], -265, -250, -400, -250));
        Assert.True(Has(cad["WallLineList"], -50, -250, -185, -250));
        Assert.True(Has(cad["CommentsLineInRoomList"], -26, -226, -26, -45));
        Assert.False(cad["CommentsLineInRoomList"].Any(l => (float)l["StartPointY"] == -250 || (float)l["StartPointX"] == 400));
        // Outer dimension chains: the overall width and depth, and the window's edges on the right.
        Assert.True(Has(cad["CommentsLineList"]["down"], 400, -410, -400, -410));
        Assert.True(Has(cad["CommentsLineList"]["left"], -560, 250, -560, -250));
        Assert.True(Has(cad["CommentsLineList"]["right"], 520, 75, 520, -75));

        // Keyed by Type, so the plan may hold only one opening of each type; ToDictionary throws
        // on a duplicate.
        var openings = cad["DoorWinHoleList"].ToDictionary(o => (int)o["Type"]);
        // The door's catalogue category 7310 makes it a double door.
        JToken door = openings[(int)CAD_DoorWinHoleType.ShuangKaiMen];
        Assert.Equal(new[] { -50f, 0f, 900f }, new[] { (float)door["PointX"], (float)door["PointY"], (float)door["Length"] });
        // The door sits in W7, the wall the rooms share, so it is not on an outer wall.
        Assert.False((bool)door["isOutWall"]);
        Assert.Equal(400f, (float)openings[(int)CAD_DoorWinHoleType.win]["PointX"]);
        Assert.Equal(900f, (float)openings[(int)CAD_DoorWinHoleType.win]["FloorHeight"]);
        Assert.Equal(400f, (float)openings[(int)CAD_DoorWinHoleType.win]["CeilHeight"]);
        Assert.Equal(-225f, (float)openings[(int)CAD_DoorWinHoleType.hole]["PointX"]);
        // The hole cuts W1's outer face, so it counts as on an outer wall.
        Assert.True((bool)openings[(int)CAD_DoorWinHoleType.hole]["isOutWall"]);

        JToken sofa = cad["ProductsList"].Single(p => (string)p["ProductID"] == "2002");
        // Values are rounded before comparing, so float noise in the sofa's rotated line ends
        // cannot fail the check.
        Assert.Equal(new[] { 175f, -150f, 285f, -195f, 65f, -195f }, new[] { "PointX", "PointY", "Line1BeginX", "Line1BeginY", "Line1EndX", "Line1EndY" }.Select(k => Mathf.Round((float)sofa[k])));
        // All four of the plan's products are listed.
        Assert.Equal(4, cad["ProductsList"].Count());

        // Each room reads as name, area and circumference. Because the whole sequence is compared,
        // the rooms must also come in this order.
        Assert.Equal(new[] { "卧室 17.5 1700", "客厅 22.5 1900" }, cad["RoominfoList"].Select(r => r["Name"] + " " + (double)r["Area"] + " " + r["Circumference"]));
    }

    [Fact]
    public void APlanWithNoOuterWallAndADoorWithoutFlipCodeIsExported()
    {
        // The rooms list no walls, so every wall counts as inner; the door has no flip code.
        JObject plan = JObject.Parse(Session.ExamplePlan);
        foreach (JToken room in plan["HouseLayoutSolution"]["RoomList"])
            room["WallGUIDList"] = new JArray();
        ((JObject)plan["HouseLayoutSolution"]["WallList"][6]["WallDoorList"][0]).Remove("FlipStatus");
        var session = new Session();
        session.Player.SendPlan(plan.ToString());
        session.Run(Export);
        session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));

        Assert.Contains("native: fnCADExportCommitComplete(\"{\"status\":true,\"ErrorMessage\":null}\")", session.Printed);
        JObject cad = JObject.Parse((string)Request(session, "api/ExportCAD")["SolutionJsonContent"]);
        Assert.Equal(20, cad["WallLineList"].Count());
        // With no outer wall, the outer "down" dimension chain stays empty.
        Assert.Empty(cad["CommentsLineList"]["down"]);
        JToken door = cad["DoorWinHoleList"].Single(o => (int)o["Type"] == (int)CAD_DoorWinHoleType.ShuangKaiMen);
        // A door without a flip code exports with no mirroring on X or Z.
        Assert.Equal((0d, 0d), ((double)door["MirrorX"], (double)door["MirrorZ"]));
        // After loading, door D1's missing code reads as "00".
        Assert.Equal("00", ShareMethods.GetDoorDataByGUID("D1").FlipStatus);
    }

    [Fact]
    public void AWallStandingAloneWithADoorIsExportedWithItsEndEdgesWhole()
    {
        JObject plan = JObject.Parse(PlanTests.TJunctionPlan());
        JToken wall = plan["HouseLayoutSolution"]["WallList"][0];
        // The T plan's first wall is given the example plan's door and then becomes the plan's
        // only wall.
        wall["WallDoorList"] = new JArray(JObject.Parse(Session.ExamplePlan)["HouseLayoutSolution"]["WallList"][6]["WallDoorList"][0]);
        plan["HouseLayoutSolution"]["WallList"] = new JArray(wall);
        var session = new Session();
        session.Player.SendPlan(plan.ToString());
        session.Run(Export);
        session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));

        Assert.Contains("native: fnCADExportCommitComplete(\"{\"status\":true,\"ErrorMessage\":null}\")", session.Printed);
        JToken lines = JObject.Parse((string)Request(session, "api/ExportCAD")["SolutionJsonContent"])["WallLineList"];
        // Its two faces cut at the door (x 205 to 295), its ends (x 0 and 300) whole.
        Assert.Equal(6, lines.Count());
        Assert.True(Has(lines, 0, 0, 0, -24) && Has(lines, 300, -24, 300, 0) && Has(lines, 0, 0, 205, 0) && Has(lines, 295, -24, 300, -24));
    }

    [Fact]
    public void ExportWithoutEmailReachesTheNativeAppAsFailureWithTheServersMessage()
    {
        Session session = LoadedPlan();
        // With the email emptied, the server refuses the request, and its message is passed on to
        // the native app.
        session.Run(Export.Replace("a@b.c", ""));
        session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));

        Assert.Contains("native: fnCADExportCommitComplete(\"{\"status\":false,\"ErrorMessage\":\"EmailAddress is empty\"}\")", session.Printed);
    }

    [Fact]
    public void ExportWithTheServerUnreachableReachesTheNativeAppAsFailure()
    {
        Session session = LoadedPlan();
        // Binding to port 0 takes a free loopback port. Stopping the listener leaves nothing
        // listening there, so the export's connection is refused.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        PlayerPrefs.SetString("ServerAddress", "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
        probe.Stop();
        session.Run(Export);
        session.FramesUntil(() => session.Printed.Contains("native: fnCADExportCommitComplete"));

        // Only the start of the message is matched; anything after "Connection refused" may vary.
        Assert.Contains("native: fnCADExportCommitComplete(\"{\"status\":false,\"ErrorMessage\":\"Connection refused", session.Printed);
    }

    [Fact]
    public void AFavouriteIsAddedAndRemovedOnTheServerForTheCustomer()
    {
        Session session = LoadedPlan();
        // The customer ID stored here is the one AddFavorite sends, as a string.
        PlayerPrefs.SetInt("MobileCustomerID", 7);
        var results = new System.Collections.Generic.List<bool>();
        Action<bool> callback = ok => results.Add(ok);
        // Each call waits for frames until its callback has added one more result, so the four
        // requests run one after another.
        Action<bool> favourite = add =>
        {
            int count = results.Count;
            ZFTools.SetFavrioutState(2002, add, callback);
            session.FramesUntil(() => results.Count > count);
        };

        // Adding twice and then removing twice: each repeat fails, and the callback reports it as
        // false.
        favourite(true);
        favourite(true);
        favourite(false);
        favourite(false);

        Assert.Equal(new[] { true, false, true, false }, results);
        Assert.Equal("7", (string)Request(session, "api/AddFavorite")["CustomerID"]);
        Assert.Equal(2002, (int)Request(session, "api/DelFavorite")["ID"]);
        string[] toasts = session.Printed.Split('\n').Where(l => l.StartsWith("native: fnNewAlertCommonToast3DToIOS")).ToArray();
        // Each toast's text is its first double-quoted part. The four are, in order: success on
        // add, the server's message for the repeat add, success on remove, and a general error for
        // the repeat remove.
        Assert.Equal(new[] { "收藏成功", "already a favourite", "取消收藏成功", "出现错误" }, toasts.Select(t => t.Split('"')[1]));
        // The loading indicator is switched off at least once, with "0".
        Assert.Contains("native: fnSetLoading(\"0\")", session.Printed);
    }
}
