/*
 * Saves, restores, re-images and deletes camera viewpoints through RenderCameraController and the
 * CSencesController messages, in 3D with room R2 chosen. Viewpoints live in three lists: the
 * room's cameraList, the room's panoCameraList and the plan's homeModeCameraList. Each add tells
 * the native app which list changed, with type 0, 1 or 2. Saving a viewpoint takes frames before
 * its thumbnail path is set, so the tests run frames before checking.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ViewpointTests
{
    /// <summary>The example plan in 3D with room R2 (the living room) chosen, as a tap on its floor chooses it.</summary>
    static Session In3DWithRoomChosen()
    {
        var session = new Session();
        session.Player.SendPlan(Session.ExamplePlan);
        // Choosing the room sets currentClickRoomGUID, which the first test reads back.
        DrawRoomScript.drawRoomScript.TapSelectRoom(ShareMethods.GetRoomDtoDataByGUID("R2"));
        session.Run("Go3DScript Go3DSetDefault false");
        return session;
    }

    /// <summary>
    /// Runs count single frames and joins their output, so a native call made in any of those
    /// frames can be searched for.
    /// </summary>
    static string Frames(Session session, int count)
    {
        string output = "";
        for (int i = 0; i < count; i++) output += session.Run("frame");
        return output;
    }

    /// <summary>
    /// The orbit script on the 3D camera holds the yaw, pitch, distance and target that a viewpoint
    /// saves and restores.
    /// </summary>
    static TBOrbit Orbit { get { return CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>(); } }

    [Fact]
    public void ViewpointIsSavedWithThumbnailRestoredRethumbedAndDeleted()
    {
        var session = In3DWithRoomChosen();
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        Assert.Equal("R2", room.gUID);
        Camera camera = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>();
        camera.fieldOfView = 50;
        Orbit.target.localPosition = new Vector3(1, 0, 2);
        // A drag on the right of the screen turns the orbit, so the yaw is non-zero before the
        // save.
        session.Run("drag 1700 100 1800 150");
        float yaw = Orbit.idealYaw, pitch = Orbit.idealPitch;
        Assert.NotEqual(0, yaw);

        RenderCameraController.renderCameraController.addRenderCamera(room, false);
        // Waits until the single viewpoint exists and its thumbnail path has been filled in.
        session.FramesUntil(() => room.cameraList.Count == 1 && room.cameraList[0].listImage != null);
        RenderCameraDto saved = room.cameraList[0];
        // The clipping plane 0.3 and distance 10 are not set by the test; they are saved from the
        // camera and orbit as they stand.
        Assert.Equal((50f, 0.3f, 10f, yaw, pitch), (saved.fieldOfView, saved.clippingPlanes, saved.idealDistance, saved.idealYaw, saved.idealPitch));
        Assert.Equal((1f, 0f, 2f), (saved.targetLocalPositionX, saved.targetLocalPositionY, saved.targetLocalPositionZ));
        // The thumbnail is kept under the data path in FangAnBrowse/1 and is stored as a file URL.
        Assert.Equal("file://" + session.DataPath + "/FangAnBrowse/1/" + Path.GetFileName(saved.listImage), saved.listImage);
        var thumbnail = new Texture2D(1, 1);
        // LoadImage succeeds only on real image bytes and replaces the 1x1 size with the file's
        // 240 by 135.
        Assert.True(thumbnail.LoadImage(File.ReadAllBytes(saved.listImage.Substring("file://".Length))));
        Assert.Equal((240, 135), (thumbnail.width, thumbnail.height));
        // The roam camera's Camera component is enabled once the save has finished.
        Assert.True(GlobalObject.cameraRoam.GetComponent<Camera>().enabled);

        // Every saved value is changed first, so the load has to restore each one.
        camera.fieldOfView = 70;
        Orbit.target.localPosition = Vector3.zero;
        session.Run("drag 1700 100 1600 50");
        RenderCameraController.renderCameraController.loadRenderCamera(room, saved.GUID, false);
        // One frame has to run before the restored values show on the camera and orbit.
        session.Run("frame");
        Assert.Equal((50f, yaw, pitch, new Vector3(1, 0, 2)), (camera.fieldOfView, Orbit.idealYaw, Orbit.idealPitch, Orbit.target.localPosition));

        // Type 0 with this GUID replaces the room viewpoint's listImage with the given url.
        session.Run("RenderCameraController updateRenderCameraMainImage {\"type\":\"0\",\"GUID\":\"" + saved.GUID + "\",\"url\":\"http://render/1.jpg\"}");
        Assert.Equal("http://render/1.jpg", saved.listImage);

        RenderCameraController.renderCameraController.deleteRenderCamera(room, saved.GUID, false);
        Assert.Empty(room.cameraList);
    }

    [Fact]
    public void UnknownViewpointGivesTheToast()
    {
        var session = In3DWithRoomChosen();
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        room.addRenderCameraDto(false);
        // The field of view is read beforehand to show that a failed load leaves the camera
        // untouched.
        float fov = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView;
        // A room viewpoint is not found among the panoramas.
        string toast = session.Call(() => RenderCameraController.renderCameraController.loadRenderCamera(room, room.cameraList[0].GUID, true));
        Assert.Equal("native: fnNewAlertCommonToast3DToIOS(\"视角读取失败,请重新尝试\", 0)", toast.Trim());
        // A null room with an unknown GUID also fails, with the toast.
        toast = session.Call(() => RenderCameraController.renderCameraController.loadRenderCamera(null, "nope", false));
        Assert.Contains("fnNewAlertCommonToast3DToIOS", toast);
        Assert.Equal(fov, CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void PanoramaAndWholeHomeViewpointsKeepTheirOwnListsAndTellTheirType()
    {
        var session = In3DWithRoomChosen();
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        // With isPano true the viewpoint goes to panoCameraList, and the native app is told type
        // 1.
        RenderCameraController.renderCameraController.addRenderCamera(room, true);
        string output = Frames(session, 20);
        Assert.Contains("native: fnGetRenderCameraListToU3D(\"1\")", output);
        Assert.Single(room.panoCameraList);
        Assert.Empty(room.cameraList);

        // A null room adds the viewpoint to the plan's home list, and the native app is told type
        // 2.
        RenderCameraController.renderCameraController.addRenderCamera(null, false);
        output = Frames(session, 20);
        Assert.Contains("native: fnGetRenderCameraListToU3D(\"2\")", output);
        RenderCameraDto home = Assert.Single(ShareMethods.currentProgramData.homeModeCameraList);

        session.Run("RenderCameraController updateRenderCameraMainImage {\"type\":\"2\",\"GUID\":\"" + home.GUID + "\",\"url\":\"u2\"}");
        // Type 1 with the home GUID changes neither viewpoint, so the type decides which list is
        // searched.
        session.Run("RenderCameraController updateRenderCameraMainImage {\"type\":\"1\",\"GUID\":\"" + home.GUID + "\",\"url\":\"u1\"}");
        Assert.Equal("u2", home.listImage);
        Assert.NotEqual("u1", room.panoCameraList[0].listImage);

        RenderCameraController.renderCameraController.deleteRenderCamera(null, home.GUID, false);
        Assert.Empty(ShareMethods.currentProgramData.homeModeCameraList);
        string pano = room.panoCameraList[0].GUID;
        // Deleting with isPano false searches only cameraList, so the panorama stays until it is
        // deleted with isPano true.
        RenderCameraController.renderCameraController.deleteRenderCamera(room, pano, false);
        Assert.Single(room.panoCameraList);
        RenderCameraController.renderCameraController.deleteRenderCamera(room, pano, true);
        Assert.Empty(room.panoCameraList);
    }

    [Fact]
    public void TheViewpointMessagesAddLoadAndDeleteTheChosenRoomsViewpointsAndInHomeModeTheHomes()
    {
        var session = In3DWithRoomChosen();
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID("R2");
        // The message form adds to the chosen room's cameraList, once before the drag and once
        // after.
        session.Run("CSencesController addRenderCamera false");
        string told = Frames(session, 20);
        float yaw = Orbit.idealYaw;
        session.Run("drag 1700 100 1800 150");
        session.Run("CSencesController addRenderCamera false");
        told += Frames(session, 20);
        // Counts occurrences by splitting on the call text: the number of pieces minus one.
        Assert.Equal(2, told.Split("native: fnGetRenderCameraListToU3D(\"0\")").Length - 1);
        Assert.Equal(2, room.cameraList.Count);

        // Zoom and turn are changed so the load must put back the first viewpoint's yaw and a
        // distance of 10.
        session.Run("pinch 100");
        session.Run("drag 1700 100 1600 50");
        session.Run("CSencesController loadRenderCamera {\"GUID\":\"" + room.cameraList[0].GUID + "\",\"isPano\":false}");
        Assert.Equal((yaw, 10f), (Orbit.idealYaw, Orbit.idealDistance));
        string second = room.cameraList[1].GUID;
        session.Run("CSencesController deleteRenderCamera {\"GUID\":\"" + second + "\",\"isPano\":false}");
        Assert.Single(room.cameraList);
        // Loading the deleted viewpoint by its GUID now gives the toast.
        Assert.Contains("fnNewAlertCommonToast3DToIOS", session.Run("CSencesController loadRenderCamera {\"GUID\":\"" + second + "\",\"isPano\":false}"));

        // In home mode the same add message goes to the home list and leaves the room's list
        // alone. Deleting without isPano then finds the viewpoint there.
        session.Run("DrawRoomScript AppCurrentMode HomeMode");
        session.Run("CSencesController addRenderCamera false");
        Assert.Contains("native: fnGetRenderCameraListToU3D(\"2\")", Frames(session, 20));
        RenderCameraDto home = Assert.Single(ShareMethods.currentProgramData.homeModeCameraList);
        Assert.Single(room.cameraList);
        session.Run("CSencesController deleteRenderCamera {\"GUID\":\"" + home.GUID + "\"}");
        Assert.Empty(ShareMethods.currentProgramData.homeModeCameraList);
        session.Run("DrawRoomScript AppCurrentMode AreaMode");
    }
}
