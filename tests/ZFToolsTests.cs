/*
 * Calls ZFTools directly after a Session has been built. It checks stored settings, tip flags,
 * membership state, input checks, Chinese number spelling, plan helpers, the external IP lookup,
 * file and texture helpers, and UI helpers. Stored values go through PlayerPrefs, so they survive
 * building a new Player on the same data path. Tests that need the plan send the example plan
 * first. The network tests swap WebRequest.DefaultWebProxy and restore it in finally, so other
 * tests keep the default.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>ZFTools, the toolbox the program calls, on the Player's engine.</summary>
public class ZFToolsTests
{
    // Stored settings and tip flags

    [Fact]
    public void SettingsAreKeptAcrossARestartOfThePlayer()
    {
        var session = new Session();
        // Every setter is called before the restart. The guide flag is set to 1 and then 0, so the
        // last write must be the one kept.
        ZFTools.setCADEmailAddress("cad@home.cn");
        ZFTools.SetLoginGUID("g-1");
        ZFTools.SetCusotmerID(42);
        ZFTools.SetCurSelectClientDataJsonStr(new ClientsResponseData { ID = 3, CustomerID = 42, Name = "Li" });
        ZFTools.SetDeviceID();
        ZFTools.SetMobileVerison("2.1");
        ZFTools.SetMobileInterVersion(21);
        ZFTools.SetLocateInfo("杭州");
        ZFTools.setMobileGuidStringStatus(1);
        ZFTools.setMobileGuidStringStatus(0);
        string device = ZFTools.GetDeviceID();

        // A new Player on the same data path acts as a restart; its output goes to a throwaway
        // StringWriter.
        new Player(session.DataPath, new StringWriter());

        Assert.Equal("cad@home.cn", ZFTools.getCADEmailAddress());
        Assert.Equal("g-1", ZFTools.GetLoginGUID());
        Assert.Equal(42, ZFTools.GetCustomerID());
        Assert.Equal("Li", ZFTools.GetCurSelectClientDataJsonStr().Name);
        // The device ID starts with the system's unique identifier and stays the same across the
        // restart.
        Assert.StartsWith(SystemInfo.deviceUniqueIdentifier, device);
        Assert.Equal(device, ZFTools.GetDeviceID());
        Assert.Equal("2.1", ZFTools.Verison);
        Assert.Equal(21, ZFTools.InterVersion);
        Assert.Equal("杭州", ZFTools.GetLocateInfo);
        Assert.Equal(0, ZFTools.getMobileGuidStringStatus());
    }

    [Fact]
    public void TipFlagIsCreatedShownAndThenOnlySwitchedOff()
    {
        new Session();
        // On a fresh session the flag reads 0, and the first set with 0 makes it read 1.
        Assert.Equal(0, ZFTools.getShowWallSelectAlertStringStatus());
        ZFTools.setShowWallSelectAlertStringStatus(0);
        Assert.Equal(1, ZFTools.getShowWallSelectAlertStringStatus());
        // Once the flag reads 1, the value 2 is ignored. Then 0 switches it off, and 1 cannot
        // bring it back.
        ZFTools.setShowWallSelectAlertStringStatus(2);
        Assert.Equal(1, ZFTools.getShowWallSelectAlertStringStatus());
        ZFTools.setShowWallSelectAlertStringStatus(0);
        Assert.Equal(0, ZFTools.getShowWallSelectAlertStringStatus());
        ZFTools.setShowWallSelectAlertStringStatus(1);
        Assert.Equal(0, ZFTools.getShowWallSelectAlertStringStatus());
    }

    [Fact]
    public void ThreeStateTipFlagIsCreatedOnlyByOneThenTakesUpToThree()
    {
        new Session();
        // On a fresh flag 2 is ignored; only 1 starts it.
        ZFTools.setMobileAnchorFirstSetStatus(2);
        Assert.Equal(0, ZFTools.getMobileAnchorFirstSetStatus());
        ZFTools.setMobileAnchorFirstSetStatus(1);
        Assert.Equal(1, ZFTools.getMobileAnchorFirstSetStatus());
        // After the flag is started, 3 is stored. Once it reads 3, both 1 and 4 leave it there,
        // while 0 still clears it.
        ZFTools.setMobileAnchorFirstSetStatus(3);
        Assert.Equal(3, ZFTools.getMobileAnchorFirstSetStatus());
        ZFTools.setMobileAnchorFirstSetStatus(1);
        ZFTools.setMobileAnchorFirstSetStatus(4);
        Assert.Equal(3, ZFTools.getMobileAnchorFirstSetStatus());
        ZFTools.setMobileAnchorFirstSetStatus(0);
        Assert.Equal(0, ZFTools.getMobileAnchorFirstSetStatus());
    }

    [Fact]
    public void CachedClientOfAnotherCustomerIsDiscarded()
    {
        new Session();
        ZFTools.SetCusotmerID(42);
        // A client with CustomerID 0 is kept and returned for the current customer.
        ZFTools.SetCurSelectClientDataJsonStr(new ClientsResponseData { ID = 3, CustomerID = 0, Name = "shared" });
        Assert.Equal("shared", ZFTools.GetCurSelectClientDataJsonStr().Name);
        // A client of another customer is dropped when saved: the getter gives null and the stored
        // string is emptied.
        ZFTools.SetCurSelectClientDataJsonStr(new ClientsResponseData { ID = 4, CustomerID = 7, Name = "other" });
        Assert.Null(ZFTools.GetCurSelectClientDataJsonStr());
        Assert.Equal("", PlayerPrefs.GetString("CurSelectClientDataJsonStr"));
        ZFTools.SetCurSelectClientDataJsonStr(new ClientsResponseData { CustomerID = 42 });
        // Deleting clears the stored client, even one belonging to the current customer.
        ZFTools.DeleteCurSelectClientData();
        Assert.Null(ZFTools.GetCurSelectClientDataJsonStr());
    }

    [Fact]
    public void LoginUserDataNamesTheCustomerTheNativeAppReported()
    {
        var session = new Session();
        session.Run("CSencesController SetCustomerInfo {\"CustomerID\":7,\"CompanyID\":9,\"CompanyName\":\"Z\"}");
        // The stored user data takes ID and CompanyID from the customer info the native app sent,
        // so the ID of 1 passed in becomes 7.
        ZFTools.SetLoginD3UserDataJsonStr("{\"ID\":1}");
        JObject data = JObject.Parse(ZFTools.GetLoginD3UserDataJsonStr());
        Assert.Equal(7, (int)data["ID"]);
        Assert.Equal(9, (int)data["CompanyID"]);
    }

    // Membership state

    [Fact]
    public void MembershipStaysUnpaidUntilATestSetsIt()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // With the plan loaded, membership checks are on but the user is not a VIP.
        Assert.True(ZFTools.IsMemberShipOn);
        Assert.False(ZFTools.IsVip);
        // The state is reset in finally, so a failed assertion cannot leave VIP on for later
        // tests.
        try
        {
            // A date with false makes IsVip true and sets that expiry date; the empty date with
            // true turns VIP off again.
            ZFTools.SetYZAppMemberShipState("2030-01-31", false);
            Assert.True(ZFTools.IsVip);
            Assert.Equal("2030-01-31", ZFTools.GetLicenseExpireDate());
        }
        finally
        {
            ZFTools.SetYZAppMemberShipState("", true);
        }
        Assert.False(ZFTools.IsVip);
    }

    // Input checks

    [Fact]
    public void PhoneAndEmailAreChecked()
    {
        Assert.True(ZFTools.ValidateionPhone("13812345678"));
        // An 11-digit number starting with 1 passes; a leading 0 fails, and so does a 10-digit
        // number.
        Assert.False(ZFTools.ValidateionPhone("03812345678"));
        Assert.False(ZFTools.ValidateionPhone("1381234567"));
        // Dots and hyphens in both parts pass. No dot after the at sign fails, and so does a
        // space.
        Assert.True(ZFTools.IsCorrectEmialAddress("li.ming@home-design.com.cn"));
        Assert.False(ZFTools.IsCorrectEmialAddress("li@home"));
        Assert.False(ZFTools.IsCorrectEmialAddress("li ming@home.cn"));
    }

    [Fact]
    public void JudgeInputClearsAnOutOfRangeField()
    {
        new Session();
        InputField field = new GameObject("Width", typeof(RectTransform), typeof(InputField)).GetComponent<InputField>();
        field.text = "5";
        // The long overload with bounds 1 and 10: 5 is kept, while 50 (out of range) and "x" (not
        // a number) are both cleared.
        Assert.True(ZFTools.JudgeInput(field, 1L, 10L));
        Assert.Equal("5", field.text);
        field.text = "50";
        Assert.False(ZFTools.JudgeInput(field, 1L, 10L));
        Assert.Equal("", field.text);
        field.text = "x";
        Assert.False(ZFTools.JudgeInput(field, 1L, 10L));
        Assert.Equal("", field.text);

        // The double overloads keep text that is no number, and the lower bound is inclusive.
        field.text = "x";
        Assert.False(ZFTools.JudgeInput(field, 1.0, 10.0));
        Assert.Equal("x", field.text);
        field.text = "0.5";
        // The one-bound overload clears 0.5, which is under 1, and accepts 1 itself.
        Assert.False(ZFTools.JudgeInput(field, 1.0));
        Assert.Equal("", field.text);
        field.text = "1";
        Assert.True(ZFTools.JudgeInput(field, 1.0));

        // Empty text and 1.5 are accepted and 12 is refused.
        Assert.True(ZFTools.ChangeInputTxt(""));
        Assert.True(ZFTools.ChangeInputTxt("1.5"));
        Assert.False(ZFTools.ChangeInputTxt("12"));
    }

    [Theory]
    [InlineData("105", "一百零五")]
    [InlineData("10", "一十")]
    [InlineData("12", "一十二")]
    [InlineData("0", "零")]
    [InlineData("1005", "一千零五")]
    [InlineData("100200", "一十万零二百")]
    [InlineData("100000000", "一亿")]
    [InlineData("300005000", "三亿零五千")]
    public void NumbersAreSpelledInChineseNumerals(string number, string chinese)
    {
        // The spelling comes back through the out parameter.
        ZFTools.GetChineseByNumber(number, out string value);
        Assert.Equal(chinese, value);
    }

    // Plan helpers

    [Fact]
    public void RoomHeightOfTheSelectedRoomAndTheFallback()
    {
        var session = new Session();
        // A house height of 3 reads as 3000, both for the selected room and for R2 by GUID.
        session.Player.SendPlan(Session.ExamplePlan.Replace("\"houseHeight\": 2.8", "\"houseHeight\": 3"));
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R1"));
        Assert.Equal(3000, ZFTools.RoomHeight());
        Assert.Equal(3000, ZFTools.RoomHeight("R2"));

        // With height 0, the form without a GUID falls back to 2800, while the form with a GUID
        // returns 0.
        session.Player.SendPlan(Session.ExamplePlan.Replace("\"houseHeight\": 2.8", "\"houseHeight\": 0"));
        Assert.Equal(2800, ZFTools.RoomHeight());
        Assert.Equal(0, ZFTools.RoomHeight("R1"));
    }

    [Fact]
    public void FurnitureSizeOfARotatedProductIsItsSizeAlongThePlanAxes()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        GameObject bed = ShareMethods.GetProductGObj("F1");
        // The bed F1 is turned 90 degrees, and the sizes come out measured along the plan's x and
        // y axes, 180 by 200.
        Assert.Equal(90, bed.transform.localEulerAngles.z, 1);
        ZFTools.ReCaculateFurnitureSize(bed, out float width, out float height);
        Assert.Equal(180, width, 1);
        Assert.Equal(200, height, 1);
        // Passing null gives zero.
        ZFTools.ReCaculateFurnitureSize(null, out width, out height);
        Assert.Equal(0, width);
    }

    [Fact]
    public void NumberPadWritesTheWallSizeAndTheGivenLabel()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // The number pad starts at 35 for the wall, and the key 0 makes 350 on the wall size
        // label. Sure then sends 350 to the native app.
        ZFTools._UserSetWallSize("35", true);
        session.Run("InputNumberPanel InputKey 0");
        Assert.Equal("350", WallSizeController.Instance.myLabel.text);
        Assert.Contains("native: fnSetWallSize(\"350\")", session.Run("InputNumberPanel Sure"));

        UILabel label = new GameObject("Ruler", typeof(UILabel)).GetComponent<UILabel>();
        FurnitureMarginLine.Instance.MargineLineLabel.text = "before";
        // With a label given, the keys write to that label, the margin line's own label is
        // untouched, and the pad is not in wall mode.
        ZFTools._UserSetMargineLineDistance("12", label);
        session.Run("InputNumberPanel InputKey 5");
        Assert.Equal("125", label.text);
        Assert.Equal("before", FurnitureMarginLine.Instance.MargineLineLabel.text);
        Assert.False(InputNumberPanel.Instance.IsChangeWall);
    }

    [Fact]
    public void SolutionMainPhotoAndPlanCoordinates()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // No texture is marked main, so the result is empty. Once one is marked, its GUID, "b", is
        // returned.
        Assert.Equal("", ZFTools.SolutionMainPhoto());
        ShareMethods.currentProgramData.solutionTextures.Add(new HouseLayoutSolutionDto.SolutionTexture { gUID = "a" });
        ShareMethods.currentProgramData.solutionTextures.Add(new HouseLayoutSolutionDto.SolutionTexture { gUID = "b", isMainPhoto = true });
        Assert.Equal("b", ZFTools.SolutionMainPhoto());
        // The text is x and y joined by an underscore, and empty text gives the zero vector.
        Assert.Equal(new Vector2(1.5f, -2f), ZFTools.ConventStringToVector2("1.5_-2"));
        Assert.Equal(Vector2.zero, ZFTools.ConventStringToVector2(""));
    }

    // Network

    [Fact]
    public void ExternalIpIsReadThroughTheStandIn()
    {
        new Session();
        IWebProxy before = WebRequest.DefaultWebProxy;
        using (var lookup = new IpLookup())
        {
            try
            {
                // Through this proxy both IP lookups reach IpLookup, which answers with the
                // loopback address.
                WebRequest.DefaultWebProxy = new WebProxy(lookup.ProxyUrl);
                Assert.Equal("127.0.0.1", ZFTools.GetExtenalIpAddress());
                Assert.Equal("127.0.0.1", ZFTools.GetExtenalIpAddress_0());
            }
            finally { WebRequest.DefaultWebProxy = before; }
        }
    }

    [Fact]
    public void ExternalIpWithoutTheStandInGivesTheFailureText()
    {
        new Session();
        IWebProxy before = WebRequest.DefaultWebProxy;
        string closed;
        // The lookup is disposed before it is used, so its URL has nothing listening behind it.
        using (var lookup = new IpLookup()) closed = lookup.ProxyUrl;
        try
        {
            WebRequest.DefaultWebProxy = new WebProxy(closed);
            // On failure GetExtenalIpAddress returns null, while the _0 form returns a fixed text
            // instead.
            Assert.Null(ZFTools.GetExtenalIpAddress());
            Assert.Equal("未获取到外网ip", ZFTools.GetExtenalIpAddress_0());
        }
        finally { WebRequest.DefaultWebProxy = before; }
    }

    // Files and textures

    [Fact]
    public void LogoIsSavedReadBackAsATextureAndCleaned()
    {
        var session = new Session();
        var png = new Texture2D(3, 2);
        png.SetPixel(2, 1, Color.red);
        // PathWay saves the bytes as Logos/<id>/<id>.png under GeneralPath, which lies inside the
        // data path.
        ZFTools.PathWay(12, png.EncodeToPNG());
        ZFTools.PathWay(13, png.EncodeToPNG());
        string path = ZFTools.GeneralPath + "/Logos/12/12.png";
        Assert.StartsWith(session.DataPath, path);
        Assert.True(ZFTools.isExit(path));

        Texture2D logo = ZFTools.ReadTexture(path);
        Assert.Equal(3, logo.width);
        Assert.Equal(2, logo.height);
        Assert.Equal(Color.red, logo.GetPixel(2, 1));
        // The sprite covers the whole 3x2 texture, and ScaleTexture returns a texture of the new
        // size.
        Assert.Equal(new Rect(0, 0, 3, 2), ZFTools.DisplaySprite(path).rect);
        Assert.Equal(6, ZFTools.ScaleTexture(logo, 6, 4).width);

        // CheckLogo keeps only the IDs listed, so logo 13's folder is removed.
        ZFTools.CheckLogo(new List<string> { "12" });
        Assert.True(ZFTools.isExit(path));
        Assert.False(Directory.Exists(ZFTools.GeneralPath + "/Logos/13"));
        // A missing file gives null from both ReadTexture and DisplaySprite.
        Assert.Null(ZFTools.ReadTexture(ZFTools.GeneralPath + "/Logos/13/13.png"));
        Assert.Null(ZFTools.DisplaySprite(ZFTools.GeneralPath + "/Logos/13/13.png"));
    }

    [Fact]
    public void FilesAreLoadedAndDeleted()
    {
        var session = new Session();
        string txt = ZFTools.GetTemporaryTxtPath();
        Directory.CreateDirectory(Path.GetDirectoryName(txt));
        File.WriteAllText(txt, "left menu");
        byte[] loaded = null;
        session.Player.SendPlan(Session.ExamplePlan);
        // LoadWWW is a coroutine, so it runs on a scene component, and the test runs frames until
        // its callback fires.
        Session.Get<CSencesController>("CSencesController").StartCoroutine(ZFTools.LoadWWW("file://" + txt, w => loaded = w.bytes));
        session.FramesUntil(() => loaded != null);
        Assert.Equal("left menu", System.Text.Encoding.UTF8.GetString(loaded));
        // deleteTemporyTxt removes the file at the same temporary path.
        ZFTools.deleteTemporyTxt();
        Assert.False(ZFTools.isExit(txt));

        Assert.Equal("bed", ZFTools.LoadSprite("bed").name);
        // In this session there is no Windows save path, so the result is null.
        Assert.Null(ZFTools.GetWindowsSaveFilePath());
    }

    // UI helpers

    [Fact]
    public void GetAddressFromJsonFillsThreeDropdowns()
    {
        new Session();
        Dropdown province = new GameObject("Province", typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        Dropdown city = new GameObject("City", typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        Dropdown district = new GameObject("District", typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        // The city list starts with a stale option; afterwards only the first province's single
        // city is left.
        city.AddOptions(new List<string> { "old" });
        ZFTools.GetAddressFromJson(province, city, district);
        // Four provinces, with the first shown, and its districts fill the third dropdown.
        Assert.Equal(4, province.options.Count);
        Assert.Equal("北京", province.captionText.text);
        Assert.Equal("北京", Assert.Single(city.options).text);
        Assert.Equal("东城区", district.captionText.text);
        Assert.Contains(district.options, o => o.text == "朝阳区");
    }

    [Fact]
    public void PreferredSizeOfAText()
    {
        new Session();
        var go = new GameObject("Tip", typeof(RectTransform), typeof(Text), typeof(ContentSizeFitter));
        Text text = go.GetComponent<Text>();
        text.text = "ab户型\nc";
        text.fontSize = 20;
        go.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        go.GetComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.MinSize;
        // With horizontal fit on PreferredSize and vertical on MinSize, the result is (60, 0), and
        // the width is also written to sizeDelta.
        Assert.Equal(new Vector2(60, 0), ZFTools.GetPreferredSize(go));
        Assert.Equal(60, ((RectTransform)go.transform).sizeDelta.x);
    }

    [Fact]
    public void CurrentClickUINameIsTheUIUnderTheFinger()
    {
        var session = new Session();
        // The UI under the pointer is read while it is pressed, then the pointer is released so it
        // is not left down.
        session.Run("press 300 780");
        Assert.Equal("Panel", ZFTools.CurrentClickUIName().name);
        session.Run("release 300 780");
    }

    [Fact]
    public void RaycastFindsTheUIUnderThePointAndItsParents()
    {
        new Session();
        var button = new GameObject("TestButton", typeof(RectTransform), typeof(Image), typeof(Button));
        button.transform.SetParent(GameObject.Find("MobileCanvas").transform, false);
        ((RectTransform)button.transform).sizeDelta = new Vector2(80, 40);
        var corners = new Vector3[4];
        ((RectTransform)button.transform).GetWorldCorners(corners);
        // The pointer goes to the button's centre, halfway between world corners 0 and 2.
        var data = new PointerEventData(EventSystem.current) { position = (corners[0] + corners[2]) / 2 };
        List<RaycastResult> hits = ZFTools.GetRaycastHitCout(data);
        // The first hit is the topmost one, the new button.
        Assert.Same(button, hits[0].gameObject);
        // FindInParents searches the object itself and then its parents, and returns null for
        // null.
        Assert.Same(GameObject.Find("MobileCanvas").GetComponent<Canvas>(), ZFTools.FindInParents<Canvas>(hits[0].gameObject));
        Assert.Same(button.GetComponent<Button>(), ZFTools.FindInParents<Button>(button));
        Assert.Null(ZFTools.FindInParents<Canvas>(null));
    }
}
