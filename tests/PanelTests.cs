/*
 * Checks PanelManger in a fresh Session: loading a panel stretches it over MobileCanvas,
 * CombineInfo sends its four arguments to the native app as JSON, and IsClickOnUGUI reports
 * whether a press lands on a UI panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    static Vector3[] Corners(string name)
    {
        // GetWorldCorners fills all four corners, so comparing the arrays compares both position
        // and size.
        var corners = new Vector3[4];
        ((RectTransform)GameObject.Find(name).transform).GetWorldCorners(corners);
        return corners;
    }

    [Fact]
    public void LoadPanelStretchesThePanelOverTheCanvasWithoutAScalerYet()
    {
        var session = new Session();
        // Removing the CanvasScaler first shows that LoadPanel adds one itself, set to
        // ScaleWithScreenSize.
        Object.DestroyImmediate(Session.Get<CanvasScaler>("MobileCanvas"));

        GameObject panel = PanelManger.LoadPanel("Panel");

        Assert.True(panel.activeSelf);
        Assert.Equal(Corners("MobileCanvas"), Corners("Panel"));
        Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, Session.Get<CanvasScaler>("MobileCanvas").uiScaleMode);
    }

    [Fact]
    public void CombineInfoSendsTheLayoutRequestToTheNativeApp()
    {
        var session = new Session();
        string sent = session.Call(() => PanelManger.CombineInfo(2, "http://scan/1.json", 3, "S9"));
        // The JSON keys follow the argument order, and the whole object is sent as one quoted
        // argument.
        Assert.Equal("native: uiSelectDesignHouseLayoutInfo(\"{\"ProvideVersion\":2,\"ScanningJsonUrl\":\"http://scan/1.json\",\"mobileSelectDrawType\":3,\"ScanningID\":\"S9\"}\")", sent.Trim());
    }

    [Fact]
    public void ATouchOnThePanelIsOnTheUIAndOneBesideItIsNot()
    {
        var session = new Session();
        Assert.False(PanelManger.IsClickOnUGUI);
        // The panel covers x 100..500, y 630..930.
        session.Run("press 300 800");
        Assert.True(PanelManger.IsClickOnUGUI);
        session.Run("release 300 800");
        session.Run("press 1700 100");
        Assert.False(PanelManger.IsClickOnUGUI);
        session.Run("release 1700 100");

        // Once loaded, the stretched panel covers the whole canvas, so the same press at (1700,
        // 100) now counts as UI.
        PanelManger.LoadPanel("Panel");
        session.Run("press 1700 100");
        Assert.True(PanelManger.IsClickOnUGUI);
    }
}
