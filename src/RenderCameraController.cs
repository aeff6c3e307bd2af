/*
 * Adds, restores, deletes and refreshes saved camera viewpoints, each kept either in a room or,
 * when the room is null, in the whole-home model list. Adding runs as a coroutine: it creates the
 * record, disables the roam camera, captures the screen once the frame has rendered, scales the
 * capture to 240 pixels wide, writes it as a PNG and stores the file path on the record. Loading
 * copies the stored field of view, near clip plane and orbit values onto the 3D camera. Later
 * thumbnail updates arrive as JSON and replace the stored image path by GUID.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class RenderCameraController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the most recently awakened instance and stays null until then.
    /// </summary>
    public static RenderCameraController renderCameraController;

    void Awake()
    {
        renderCameraController = this;
    }

    #region 视角管理

    /// <summary>
    /// 当前位置新增视角
    /// </summary>
    public void addRenderCamera(RoomDto room, bool isPano)
    {
        StartCoroutine(curAddRenderCamera(room, isPano));
    }

    IEnumerator curAddRenderCamera(RoomDto room, bool isPano)
    {
        // The type is sent to the iPad callback: 0 for a room view, 2 for the home model, and 1
        // whenever isPano is true, even if the room is null.
        int type = 0;
        RenderCameraDto _dto = null;
        if (room == null)
        {
            type = 2;
            _dto = ShareMethods.currentProgramData.addHomeModelRenderCameraDto();
        }
        else
        {
            _dto = room.addRenderCameraDto(isPano);
        }
        if (isPano)
        {
            type = 1;
        }
        // Resumes on the next frame, after the new record has been created.
        yield return 0;

        // When no record is created, nothing is captured and the roam camera is never disabled.
        if (_dto == null)
            yield break;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera start  ");
        string guid = System.Guid.NewGuid().ToString();
        // The roam camera stays disabled for the whole capture and file wait, and is turned back
        // on only near the end.
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D cutImage = new Texture2D((int)(rect.width), (int)(rect.height), TextureFormat.RGB24, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 1  ");
        // ReadPixels copies the current render target, so the coroutine waits until the frame is
        // fully rendered before reading the whole screen.
        yield return new WaitForEndOfFrame();
        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CutImage 2  ");

        yield return cutImage;
        // Keeps the aspect ratio; for example, a 1920x1080 screen gives a 240x135 thumbnail.
        Texture2D smallImage = ShareMethods.shareMethods.ScaleTexture(cutImage, 240, (int)(rect.height * 240f / rect.width));
        cutImage.name = guid;
        string path = ShareMethods.ReturnChoosePath(guid + ".png", ShareMethods.currentProgramData.id.ToString());
        string url = path.Replace("/Furnitures/", "/FangAnBrowse/");
        byte[] bts = smallImage.EncodeToPNG();
        ShareMethods.CreateAssetsFile(url.Replace("file://", string.Empty), bts, bts.Length);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera 3  ");
        // Polls every 0.1 s for about 5 seconds, roughly 50 checks, for the file to appear; the
        // path is assigned afterward either way.
        float overTime = 5;
        while (!File.Exists(url.Replace("file://", string.Empty)) && overTime > 0)
        {
            yield return new WaitForSeconds(0.1f);
            overTime -= 0.1f;
        }
        bts = null;
        Destroy(cutImage);
        cutImage = null;
        _dto.listImage = url;
        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("addRenderCamera end");

        // On iPad, the native side is told which viewpoint list changed.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            CSencesController.Instance.fnGetRenderCameraListToU3D(type + "");
        }
    }

    public void loadRenderCamera(RoomDto room, string guid, bool isPano)
    {
        // Unlike adding, loading applies the viewpoint at once, with no coroutine.
        RenderCameraDto _dto = null;
        if (room == null)
        {
            _dto = ShareMethods.currentProgramData.loadHomeModelRenderCamera(guid);
        }
        else
        {
            _dto = room.loadRenderCamera(guid, isPano);
        }
        if (_dto != null)
        {
                // Each component is checked separately, so a camera without TBOrbit still gets its
                // lens settings.
                if (CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>() != null)
                {
                    CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView = _dto.fieldOfView;
                    CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().nearClipPlane = _dto.clippingPlanes;
                }

                if (CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>() != null)
                {
                    // The target position is written as a local position, relative to the target's
                    // parent.
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().target.localPosition = new Vector3(_dto.targetLocalPositionX,
                       _dto.targetLocalPositionY,
                       _dto.targetLocalPositionZ);
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = _dto.idealDistance;
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = _dto.idealYaw;
                    CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = _dto.idealPitch;
                }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角读取失败,请重新尝试", 0);
        }
    }

    /// <summary>
    /// 删除视角
    /// </summary>
    public void deleteRenderCamera(RoomDto room, string guid, bool isPano)
    {
        // A null room means the whole-home model list.
        if (room == null)
        {
            ShareMethods.currentProgramData.deleteHomeModelRenderCamera(guid);
        }
        else
        {
            room.deleteRenderCamera(guid, isPano);
        }
    }
    /// <summary>
    /// 视角缩略图通过高清截图异步后修改
    /// </summary>
    public void updateRenderCameraMainImage(string jsonStr)
    {
        // Type 0 searches room views and type 1 panorama views, both in the room from
        // currentClickRoomGUID rather than a room given in the JSON; type 2 searches the home
        // list. The first GUID match is updated, and no match or an unknown type changes nothing.
        UpdateRenderCameraMainImageDto _dto = Newtonsoft.Json.JsonConvert.DeserializeObject<UpdateRenderCameraMainImageDto>(jsonStr);
        if (_dto.type == "0")//室内
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            foreach (RenderCameraDto item in room.cameraList)
            {
                if (item != null && item.GUID == _dto.GUID)
                {
                    item.listImage = _dto.url;
                    break;
                }
            }
        }
        else if (_dto.type == "1")
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            foreach (RenderCameraDto item in room.panoCameraList)
            {
                if (item != null && item.GUID == _dto.GUID)
                {
                    item.listImage = _dto.url;
                    break;
                }
            }
        }
        else if (_dto.type == "2")
        {
            foreach (RenderCameraDto item in ShareMethods.currentProgramData.homeModeCameraList)
            {
                if (item != null && item.GUID == _dto.GUID)
                {
                    item.listImage = _dto.url;
                    break;
                }
            }
        }
    }
    #endregion
}
