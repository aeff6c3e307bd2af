/*
 * Drives a Session through its command strings and checks several scene pieces: the loading
 * spinner's frame, platform defaults applied at start, the address picker chosen by name and by
 * dragging, the camera turning in 3D, and texture downloads with their cache. Each test builds its
 * own Session first, because the globals it reads (PlatformDefaultValue, GlobalObject, the
 * download singleton) are set when a Session starts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScenePartsTests
{
    [Fact]
    public void LoadingSpinnerShowsTheFrameOfItsTime()
    {
        var session = new Session();
        session.Run("frame 6");
        // 7 frames of 0.02 s (the first, then 6): 0.14 s at 20 frames a second shows frame 2.
        Assert.Equal("loading_2", Session.Get<Image>("LoadingImage").sprite.name);
    }

    [Fact]
    public void PlatformDefaultsAreSetAtStart()
    {
        // Other values are written first, so the assertions pass only if starting the Session
        // overwrites them.
        PlatformDefaultValue.wallLabelHeight = 14;
        PlatformDefaultValue.minScaleSize = 0.15f;
        new Session();
        Assert.Equal(40, PlatformDefaultValue.wallLabelHeight);
        Assert.Equal(0.3f, PlatformDefaultValue.minScaleSize);
        Assert.Equal(20, PlatformDefaultValue.wallLabelwidth);
    }

    [Fact]
    public void AddressPickerSelectsByNameAndByDragging()
    {
        var session = new Session();
        // The picker must be loaded as a panel and then initialised before LocalPos reports a
        // choice. Right after Init it reads the first province and its first city.
        session.Run("PanelManger LoadPanel AddressPicker");
        session.Run("AddressPicker Init");
        Assert.Contains("\"北京-北京\"", session.Run("AddressPicker LocalPos"));

        // Full names with their suffixes select the entry, while LocalPos reports the short forms.
        session.Run("AddressPicker SetSelectPos 广东省-深圳市");
        Assert.Contains("\"广东-深圳\"", session.Run("AddressPicker LocalPos"));

        // One item up on the province list (at 660, 100): the next province, its cities refilled.
        session.Run("drag 660 100 660 130");
        Assert.Contains("\"浙江-杭州\"", session.Run("AddressPicker LocalPos"));
        // After the drag the city list is rebuilt for the new province, which has two cities.
        Assert.Equal(2, Session.Get<ProvicialSelector>("City").ChildCount);
    }

    [Fact]
    public void ADragOverTheClosedAddressPickerIn3DTurnsTheCamera()
    {
        var session = Session.In3D();
        Vector3 before = GlobalObject.camera3D.transform.position;
        // With the picker closed, the drag goes to the 3D camera and raises no error.
        Assert.DoesNotContain("error", session.Run("drag 1200 100 700 100"));
        Assert.NotEqual(before, GlobalObject.camera3D.transform.position);
    }

    [Fact]
    public void AddressPickerKeepsItsChoiceOnUnknownOrShortInput()
    {
        var session = new Session();
        session.Run("PanelManger LoadPanel AddressPicker");
        session.Run("AddressPicker Init");
        session.Run("AddressPicker SetSelectPos 广东省-深圳市");
        // A name without a city part leaves the earlier choice as it was.
        session.Run("AddressPicker SetSelectPos 广东省");
        Assert.Contains("\"广东-深圳\"", session.Run("AddressPicker LocalPos"));
        // An unknown province-city pair keeps the province, but the city becomes 广州.
        session.Run("AddressPicker SetSelectPos 江苏省-南京市");
        Assert.Contains("\"广东-广州\"", session.Run("AddressPicker LocalPos"));
        // A drag past the end of the list stops at the last province.
        session.Run("drag 660 100 660 400");
        Assert.Contains("\"四川-成都\"", session.Run("AddressPicker LocalPos"));
    }

    [Fact]
    public void TextureDownloadIsCachedAndReportsErrors()
    {
        var session = new Session();
        // A 3x2 image with one red pixel at (2,1) is saved as PNG and fetched by file URL. The
        // callback string is width x height followed by that pixel's red byte, so a good load
        // reads "3x2 255".
        var png = new Texture2D(3, 2);
        png.SetPixel(2, 1, Color.red);
        string file = Path.Combine(session.DataPath, "t.png");
        File.WriteAllBytes(file, png.EncodeToPNG());
        string url = "file://" + file;
        var results = new List<string>();
        UnityDownloadTexture.downloadTextureByURLCallback done = (u, isError, tex, obj) =>
            results.Add(isError ? "error" : tex.width + "x" + tex.height + " " + ((Color32)tex.GetPixel(2, 1)).r);

        UnityDownloadTexture.unityDownloadTexture.DownloadTextureByURL(url, null, done);
        session.FramesUntil(() => results.Count == 1);
        Assert.Equal("3x2 255", results[0]);

        // The file is deleted and no frames run before the check, yet the second result is already
        // there, so it is served from a cache for that URL.
        File.Delete(file);
        UnityDownloadTexture.unityDownloadTexture.DownloadTextureByURL(url, null, done);
        Assert.Equal("3x2 255", results[1]);

        // A missing file still calls back once, with isError set.
        UnityDownloadTexture.unityDownloadTexture.DownloadTextureByURL(url + ".missing", null, done);
        session.FramesUntil(() => results.Count == 3);
        Assert.Equal("error", results[2]);
    }
}
