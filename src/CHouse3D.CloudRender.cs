/*
 * Switches the 3D house view between a cloud-render view and the normal view, and builds,
 * snapshots and restores the lighting setup used while rendering. SetCurCloudRenderStatus and
 * OpenOrCloseCloudLight change the camera, the walls and the ceilings in all3DCeilingParent.
 * SetLightGObj fills light and sun data from the selected light package, either for one room in
 * area mode or for every room in home mode, and can then create the scene objects.
 * OpenOrCloseCloudLight(true) saves JSON copies of the lights in originalRoomLightData, and
 * quitAddLight later reads them back. resetAddLight clears the flags that stop SetLightGObj from
 * applying the defaults again, so the next build starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// 如果房间是参数话的获取面积
    /// </summary>
    /// <param name="meshObj"></param>
    /// <returns></returns>
    private double ReturnMeshArea(GameObject meshObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea start  ", false);
        // The room comes from the clicked-room GUID, not from meshObj, so the height used is that
        // room's height whichever mesh is passed in.
        RoomDto currRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        //获取网格属性  
        Mesh meshCurrent = meshObj.GetComponent<MeshFilter>().mesh;
        //获取包围盒的最小点坐标  
        Vector3 tMin = new Vector3(meshCurrent.bounds.min.x, 0f, meshCurrent.bounds.min.z);
        //获取包围盒的最大点坐标  
        Vector3 tMax = new Vector3(meshCurrent.bounds.max.x, 0f, meshCurrent.bounds.max.z);

        // 计算对角线长度
        float diagonalLength = Vector3.Distance(tMin, tMax);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea end  ", false);
        // Multiplies the horizontal diagonal by the room height. For example, bounds from (0,0) to
        // (3,4) in x/z give a diagonal of 5, and a room height of 2.8 gives 14.
        return (double)(diagonalLength * ShareMethods.returnRoomHeight(currRoomDto));
    }

    /// <summary>
    /// 获取产品相关信息
    /// </summary>
    /// <returns></returns>
    private ProductDtos GetProductsData(List<ProductDtos> products, string productID, bool isWallPiant)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData start  ", false);
        // There is no break in the loop, so when several entries match, the last match wins. If
        // nothing matches, or the list is empty, the result is null.
        ProductDtos proData = null;
        foreach (var data in products)
        {
            // For wall paint the key is wallpaintRGB, compared as a string. For other products it
            // is productID turned into a string.
            if (!isWallPiant)
            {
                if ((data.productID).ToString() == productID)
                {
                    proData = data;
                }
            }
            else
            {
                if ((data.wallpaintRGB) == productID)
                {
                    proData = data;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData end  ", false);
        return proData;
    }

    /// <summary>
    /// 判断产品库中 查询出当前产品是否存在
    /// </summary>
    /// <param name="products"></param>
    /// <param name="productID"></param>
    /// <param name="priceID"></param>
    /// <param name="isWallPiant"></param>
    /// <returns></returns>
    private bool ProductsListContainsIsHave(List<ProductDtos> products, string productID, string priceID, bool isWallPiant)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ProductsListContainsIsHave start", false);
        // The result starts as true and only turns false at the first match. So true means the
        // product was not found (an empty list also gives true), and false means it is already in
        // the list.
        bool isContains = true;
        foreach (var data in products)
        {
            if (!isWallPiant)
            {
                // A priceID longer than one character adds the price to the key, so productPriceID
                // and productID must both match. A null, empty or one-character priceID matches on
                // productID alone.
                if (priceID != null && priceID.Length > 1)
                {
                    if (data != null && (data.productPriceID).ToString() == priceID)
                    {
                        if ((data.productID).ToString() == productID)
                        {
                            isContains = false;
                            break;
                        }
                    }
                }
                else
                {
                    if (data != null)
                    {
                        if ((data.productID).ToString() == productID)
                        {
                            isContains = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Wall paint entries match on wallpaintRGB only, and priceID is ignored.
                if (data != null)
                {
                    if ((data.wallpaintRGB) == productID)
                    {
                        isContains = false;
                        break;
                    }
                }
            }
        }
        return isContains;
    }

    /// <summary>
    /// 判断当前选中的房间里面是否有窗户
    /// </summary>
    /// <returns></returns>
    private bool checkCurRoomhasWin()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin start", false);
        bool hasWindow = false;
        RoomDto roomDto = null;
        // Picks the first room that fits. Null rooms are skipped, and so are deleted rooms, unless
        // currentClickRoomGUID contains their GUID as a substring.
        foreach (RoomDto roomData in ShareMethods.currentProgramData.RoomList)
        {
            if (roomData == null) continue;
            if (roomData.DeleteStatus == 1 && !ShareMethods.currentClickRoomGUID.Contains(roomData.gUID))
            {
                continue;
            }
            // When a room is clicked, only rooms whose GUID occurs in currentClickRoomGUID pass.
            // When the clicked GUID is empty, this check is skipped and the first non-null,
            // non-deleted room is used.
            if (ShareMethods.currentClickRoomGUID != string.Empty && !ShareMethods.currentClickRoomGUID.Contains(roomData.gUID))
            {
                continue;
            }
            roomDto = roomData;
            break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin 1", false);
        // With no room found, or empty wall lists, the method returns false without scanning any
        // windows.
        if (roomDto != null && roomDto.WallGUIDList != null && roomDto.WallGUIDList.Count > 0 && ShareMethods.currentProgramData.WallList != null && ShareMethods.currentProgramData.WallList.Count > 0)
        {
            foreach (RoomWallDto wallData in ShareMethods.currentProgramData.WallList)
            {
                if (wallData == null || wallData.DeleteStatus == 1 || wallData.WallWindowList == null) continue;
                // Only walls listed in the room count. A single non-deleted window is enough. The
                // inner break leaves only the window loop, but hasWindow stays true.
                if (!roomDto.WallGUIDList.Contains(wallData.gUID)) continue;
                foreach (RoomWallWindowDto wallWindowData in wallData.WallWindowList)
                {
                    if (wallWindowData == null || wallWindowData.DeleteStatus == 1) continue;
                    hasWindow = true;
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin end", false);
        return hasWindow;
    }

    /// <summary>
    /// 设置全景图vr和3d云彩渲染开关
    /// </summary>
    /// <param name="state"></param>
    public void SetCurCloudRenderStatus(string state)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus start", false);
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        TBOrbit _3DTBOrbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        // Only "1" (enter the render view) and "0" (leave it) change anything; any other string
        // just writes the start and end log entries.
        if (state == "1")
        {
            // Cabinets are closed on entry, and openCabinet at the end of the "0" branch reopens
            // them.
            CheckCabinetCollider.closeCabinet(false);
            DrawWallSizeInfo.current.OnTapChooseEnd();
            // The camera-safe overlay is shown only when it exists and carries a RectTransform;
            // the "0" branch hides it under the same test.
            if (GlobalObject.CameraSafe != null && GlobalObject.CameraSafe.transform.GetComponent<RectTransform>() != null)
            {
                GlobalObject.CameraSafe.SetActive(true);
            }

            // Narrows the field of view for the render view; leaving it restores 60.
            _3DCamera.GetComponent<Camera>().fieldOfView = 45.011253f;

            // Walls and ceilings change only in area mode. Home mode keeps its current wall and
            // ceiling state.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.AreaMode)
            {
                CSencesController.Instance.IsLock3D = true;
                cloudRenderStatus = true;
                isShowHideWallSwitch = false;
                RefulshWall(false);
                foreach (var ceiling in all3DCeilingParent)
                {
                    if (ceiling != null && ceiling.activeSelf)
                    {
                        // Ceilings get the cutout unlit shader and a BoxCollider. The null check
                        // keeps repeated calls from stacking colliders. closeSetLight puts the
                        // same state back.
                        ceiling.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                        if (ceiling.GetComponent<BoxCollider>() == null)
                        {
                            ceiling.AddComponent<BoxCollider>();
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 1", false);
        }
        else if (state == "0")
        {
            if (GlobalObject.CameraSafe != null && GlobalObject.CameraSafe.transform.GetComponent<RectTransform>() != null)
            {
                GlobalObject.CameraSafe.SetActive(false);
            }
            _3DCamera.GetComponent<Camera>().fieldOfView = 60f;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 3", false);
            cloudRenderStatus = false;

            // Entering does not set the near clip plane, and leaving always resets it to 0.3.
            _3DCamera.GetComponent<Camera>().nearClipPlane = 0.3f;

            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.AreaMode)
            {
                isShowHideWallSwitch = true;
                CSencesController.Instance.IsLock3D = false;
                RefulshWall(false);
                // Lifts the orbit target back to a height of 1.4 and keeps its x and z.
                _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x, 1.4f, _3DTarget.transform.localPosition.z);
                foreach (var ceiling in all3DCeilingParent)
                {
                    if (ceiling != null && ceiling.activeSelf)
                    {
                        ceiling.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                        if (ceiling.GetComponent<BoxCollider>() != null)
                        {
                            // DestroyImmediate removes the collider at once, so a GetComponent
                            // check later in the same frame no longer finds it. This differs from
                            // the deferred Destroy in OpenOrCloseCloudLight.
                            DestroyImmediate(ceiling.GetComponent<BoxCollider>());
                        }
                    }
                }
            }
            CheckCabinetCollider.openCabinet();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus end", false);
    }

    public void resetAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight start", false);
        ///清空选中高亮
        clearTapOneSelectLight();
        ///隐藏灯光箭头
        GlobalObject.threeDJianTou.SetActive(false);

        // May be null. In home mode only the program-wide data is reset; in area mode a null room
        // skips the reset.
        RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        CloseLightRemoveGObj();

        // Setting isSetHomeModelDefLight to false makes the next SetLightGObj call in home mode
        // rebuild the defaults for the whole home from scratch.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            ShareMethods.currentProgramData.sunDto = null;
            ShareMethods.currentProgramData.addLightList = new List<LightDto>();
            ShareMethods.currentProgramData.isSetHomeModelDefLight = false;
        }
        else
        {
            if (currentRoomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
            {
                // Clearing isOpenedSetLight lets SetLightGObj apply the light package to this room
                // again.
                currentRoomDto.isOpenedSetLight = false;
                currentRoomDto.sunDto = null;
                currentRoomDto.addLightList = new List<LightDto>();

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight 1", false);

                // Drops the room's product GUIDs from the list of products that already have
                // default lights, so their lights can be added again.
                foreach (var block in currentRoomDto.RoomProductDtoGUIDList)
                {
                    if (ShareMethods.currentProgramData.addedDefLightProGUID.Contains(block))
                    {
                        ShareMethods.currentProgramData.addedDefLightProGUID.Remove(block);
                    }
                }
                // Goes backwards so that removing an entry does not shift the unvisited ones. Only
                // the list entry is lowercased before the substring test against the room GUID.
                for (int i = ShareMethods.currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--)
                {
                    string guid = ShareMethods.currentProgramData.addedDefLightProGUID[i];
                    if (guid.ToLower().Contains(currentRoomDto.gUID))
                    {
                        ShareMethods.currentProgramData.addedDefLightProGUID.Remove(guid);
                    }
                }
            }
        }

        // If the lighting panel is open, it is rebuilt and a new snapshot is taken. Otherwise
        // SetLightGObj only rebuilds the data and creates no scene objects.
        if (isSetCloudLight)
        {
            OpenOrCloseCloudLight(true);
        }
        else
        {
            SetLightGObj(currentRoomDto, false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight end", false);
    }

    public void quitAddLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight start", false);
        ///清空选中高亮
        clearTapOneSelectLight();
        ///隐藏灯光箭头
        GlobalObject.threeDJianTou.SetActive(false);

        // A null roomGUID means the last snapshot came from home mode, so the program-wide lights
        // and sun are restored.
        if (originalRoomLightData.roomGUID == null)
        {
            try
            {
                // Any exception is swallowed. If the light list parses but the sun does not, the
                // lights are already replaced while the old sun stays.
                ShareMethods.currentProgramData.addLightList = JsonMapper.ToObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                ShareMethods.currentProgramData.sunDto = JsonMapper.ToObject<SunDto>(originalRoomLightData.originalRoomSunJson);
            }
            catch (Exception)
            {
            }
        }
        else
        {
            try
            {
                // Restores the snapshot into the non-deleted room whose GUID matches. If none
                // matches, nothing changes.
                foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
                {
                    if (roomDto == null || roomDto.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (roomDto.gUID == originalRoomLightData.roomGUID)
                    {
                        roomDto.addLightList = JsonMapper.ToObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                        roomDto.sunDto = JsonMapper.ToObject<SunDto>(originalRoomLightData.originalRoomSunJson);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        // After the data is restored, closeSetLight tears down the light objects and the lighting
        // view.
        closeSetLight();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight end", false);
    }
    /// <summary>
    /// 云彩渲染里有布光功能
    /// </summary>
    /// <returns></returns>
    public void OpenOrCloseCloudLight(bool isOpen)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight start", false);
        ///清空选中高亮
        clearTapOneSelectLight();
        if (GlobalObject.threeDJianTou != null)
        {
            GlobalObject.threeDJianTou.SetActive(false);
        }
        if (isOpen)
        {
            // In panorama camera mode the panorama camera is hidden while lighting is edited, and
            // closeSetLight shows it again. The wall and ceiling changes below happen only outside
            // that mode.
            if (isSetQuanJingCamera && GlobalObject.quanJingXiangJi != null)
            {
                GlobalObject.quanJingXiangJi.SetActive(false);
            }
            if (!isSetQuanJingCamera)
            {
                // Shows walls and makes ceilings solid with Diffuse and no collider. This is the
                // reverse of the cutout state set by closeSetLight and
                // SetCurCloudRenderStatus("1").
                isShowHideWallSwitch = true;
                RefulshWall(false);
                foreach (var ceiling in all3DCeilingParent)
                {
                    if (ceiling != null && ceiling.activeSelf)
                    {
                        if (ceiling.GetComponent<Renderer>() != null && ceiling.GetComponent<Renderer>().material != null)
                        {
                            ceiling.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                        }

                        if (ceiling.GetComponent<BoxCollider>() != null)
                        {
                            // Destroy is deferred to the end of the frame, so the collider can
                            // still be found by GetComponent until then.
                            Destroy(ceiling.GetComponent<BoxCollider>());
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen true", false);
            // Set before SetLightGObj runs. resetAddLight reads this flag to decide whether to
            // rebuild through this method.
            isSetCloudLight = true;
            RoomDto currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

            if (GlobalObject.lightRange != null)
            {
                GlobalObject.lightRange.SetActive(true);
            }
            if (GlobalObject.lightsParent != null)
            {
                GlobalObject.lightsParent.SetActive(true);
            }

            if (currentRoomDto != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight cRoom!=null", false);
                // Builds the defaults (if not yet applied) and creates the objects before the
                // snapshot below. The saved state therefore already includes the defaults, and
                // quitAddLight returns to them.
                SetLightGObj(currentRoomDto, true);

                ///保存当前灯光信息 房间
                try
                {
                    // Serialization errors are swallowed, and the previous JSON then stays in
                    // place. The roomGUID below is still updated.
                    originalRoomLightData.originalRoomLightJson = JsonMapper.ToJson(currentRoomDto.addLightList);
                    originalRoomLightData.originalRoomSunJson = JsonMapper.ToJson(currentRoomDto.sunDto);
                }
                catch (Exception)
                {

                }
                // The room GUID marks the snapshot as room-level for quitAddLight.
                originalRoomLightData.roomGUID = currentRoomDto.gUID;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight originalRoomLightData end", false);
            }
            else
            {
                // With no clicked room in area mode, no lights are built and originalRoomLightData
                // keeps its earlier contents.
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    SetLightGObj(null, true);
                    ///保存当前灯光信息 户型
                    try
                    {
                        originalRoomLightData.originalRoomLightJson = JsonMapper.ToJson(ShareMethods.currentProgramData.addLightList);
                        originalRoomLightData.originalRoomSunJson = JsonMapper.ToJson(ShareMethods.currentProgramData.sunDto);
                    }
                    catch (Exception)
                    {

                    }
                    // A null GUID marks the snapshot as home-level.
                    originalRoomLightData.roomGUID = null;
                }
            }
            // SolriTia companies hide ceiling objects while lighting is open, and show them again
            // when it is closed.
            if (ShareMethods.shareMethods.curCompanyIsSolriTia())
            {
                showCeilingObject(false, false);
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end", false);
        }
        else
        {
            // Closing does not restore the snapshot; only quitAddLight does that before it calls
            // closeSetLight.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen false", false);
            closeSetLight();
            if (ShareMethods.shareMethods.curCompanyIsSolriTia())
            {
                showCeilingObject(true, true);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end", false);
    }

    private void closeSetLight()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight start", false);
        // Outside panorama camera mode and home mode, this puts back the render view's hidden-wall
        // and cutout-ceiling state that opening the panel removed.
        if (!isSetQuanJingCamera && DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
        {
            isShowHideWallSwitch = false;
            RefulshWall(false);
            foreach (var ceiling in all3DCeilingParent)
            {
                if (ceiling != null && ceiling.activeSelf)
                {
                    ceiling.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                    if (ceiling.GetComponent<BoxCollider>() == null)
                    {
                        ceiling.AddComponent<BoxCollider>();
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight 1", false);

        // Hides the sun and the light-range marker. OpenOrCloseCloudLight(true) only shows the
        // marker again, not the sun.
        GlobalObject.taiYang.SetActive(false);

        GlobalObject.lightRange.SetActive(false);

        // Ceiling objects are shown again for every company, not only for those that hid them when
        // opening.
        showCeilingObject(true, true);
        isSetCloudLight = false;

        // Light objects are removed after the flag is cleared, so the lighting state and the scene
        // agree.
        CloseLightRemoveGObj();

        if (isSetQuanJingCamera)
        {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight end", false);
    }

    public void SetLightGObj(RoomDto roomDto, bool isCreateGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 11", false);

        // Home mode uses the program-wide light list with a null room, and area mode uses the
        // given room. Any other mix, such as a null room in area mode, does nothing but log.
        if (roomDto == null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.addLightList == null)
                ShareMethods.currentProgramData.addLightList = new List<LightDto>();
            // Defaults for the whole home are built only once, until resetAddLight clears
            // isSetHomeModelDefLight. Later calls reuse the stored list and only create objects.
            if (!ShareMethods.currentProgramData.isSetHomeModelDefLight)
            {
                ShareMethods.currentProgramData.addLightList.Clear();
                ShareMethods.currentProgramData.isSetHomeModelDefLight = true;
                ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 222", false);

                bool isFirstGenSunDto = true; //赋值首次节点

                // Each non-deleted room adds its package lights to the single program-wide list.
                foreach (var copyRoomDtoData in ShareMethods.currentProgramData.RoomList)
                {
                    if (copyRoomDtoData == null || copyRoomDtoData.DeleteStatus == 1)
                    {
                        continue;
                    }

                    // The JSON round trip makes a deep copy, so the package functions change the
                    // copy and not the live room data.
                    RoomDto copyRoomDto = JsonConvert.DeserializeObject<RoomDto>(JsonConvert.SerializeObject(copyRoomDtoData));

                    // Every package goes through the same RenderLight call here, without the
                    // company checks used in area mode. Unknown packages use the Plywood defaults.
                    switch (curSelectRenderLightPackage)
                    {
                        case RenderLightPackage.DefOffice:
                            RenderLight.setDefaultByOffice(copyRoomDto);
                            break;
                        case RenderLightPackage.Paint:
                            RenderLight.setDefaultByPlywoodOrPaint(copyRoomDto, RenderLightPackage.Paint);
                            break;
                        case RenderLightPackage.Plywood:
                            RenderLight.setDefaultByPlywoodOrPaint(copyRoomDto, RenderLightPackage.Plywood);
                            break;
                        case RenderLightPackage.Normal:
                            RenderLight.setDefaultByPlywoodOrPaint(copyRoomDto, RenderLightPackage.Normal);
                            break;
                        case RenderLightPackage.SolriTia:
                            RenderLight.setSolritia1ByHome(copyRoomDto);
                            break;
                        case RenderLightPackage.SolriTia2:
                            RenderLight.setSolritia2ByHome(copyRoomDto);
                            break;
                        case RenderLightPackage.Balance:
                            RenderLight.setDefaultByPlywoodOrPaint(copyRoomDto, RenderLightPackage.Balance);
                            break;

                        case RenderLightPackage.Empty:
                            break;
                        default:
                            RenderLight.setDefaultByPlywoodOrPaint(copyRoomDto, RenderLightPackage.Plywood);
                            break;
                    }
                    // Only the first non-deleted room can supply the sun. The flag is cleared even
                    // when that room has no sun, so later rooms never set it.
                    if (isFirstGenSunDto)
                    {
                        isFirstGenSunDto = false;
                        if (copyRoomDto.sunDto != null)
                        {
                            ShareMethods.currentProgramData.sunDto = copyRoomDto.sunDto.Clone();
                        }
                    }
                    if (copyRoomDto.addLightList != null)
                    {
                        foreach (var block in copyRoomDto.addLightList)
                        {
                            if (block != null)
                            {
                                // Each light is cloned into the program-wide list. Clearing the
                                // copy's list after the loop therefore leaves the collected
                                // lights in place.
                                ShareMethods.currentProgramData.addLightList.Add(block.Clone());
                            }
                        }
                        // Clears the copy's list, which is then dropped. The clones added above
                        // stay in the program list.
                        copyRoomDto.addLightList.Clear();
                    }
                    copyRoomDto = null;
                }

                ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 333", false);
                float roomSize = 0;
                // In home mode roomDto is always null here, so the center and size come from
                // whatever GetRoomCenter returns for a null room.
                var center1 = ShareMethods.GetRoomCenter(roomDto, out roomSize);
                // The marker goes to the center divided by exceptNum, with the center's y used as
                // z, and sits just below the floor at y = -0.01.
                if (GlobalObject.lightRange != null && GlobalObject.lightRange.transform != null)
                {
                    GlobalObject.lightRange.transform.localPosition = new Vector3(center1.x / ShareMethods.exceptNum, -0.01f, center1.y / ShareMethods.exceptNum);
                }
                // Worked example: if roomSize is 2000, then 2000 / 100 / 15 = 1.33, which truncates
                // to 1; adding 1 and multiplying by 15 gives sunDistance = 30. The result is always a
                // multiple of 15 and is at least 15 for non-negative sizes.
                float sunDistance = ((int)(roomSize / ShareMethods.exceptNum / 15f) + 1) * 15;
                if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.sunDto != null)
                {
                    // The sun's x is moved from the room center by sunDistance scaled by exceptNum,
                    // and y is kept. The result is stored as the text "x_y".
                    ShareMethods.currentProgramData.sunDto.coordinate = (center1.x + sunDistance * ShareMethods.exceptNum) + "_" + center1.y;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 444", false);
            // Creating objects also runs on calls that skip the default build, so the stored
            // lights are recreated each time.
            if (isCreateGObj)
            {
                foreach (var lightData in ShareMethods.currentProgramData.addLightList)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, lightData);
                }
                // roomDto is null in this branch, so SetRoomSunGObj is called with null.
                SetRoomSunGObj(roomDto);
            }
        }
        else if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.AreaMode)
        {
            // Area mode: the room's own addLightList is used and is created if missing.
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 555", false);
            if (roomDto.addLightList == null)
                roomDto.addLightList = new List<LightDto>();

            if (ShareMethods.currentProgramData.addedDefLightProGUID == null)
            {
                ShareMethods.currentProgramData.addedDefLightProGUID = new List<string>();
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 666", false);
            List<Vector2> cornerPos = new List<Vector2>();
            // Point GUIDs that resolve to no point are skipped.
            foreach (var pointGUID in roomDto.PointGUIDList)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGUID);
                if (point == null)
                {
                    continue;
                }
                cornerPos.Add(new Vector2((float)point.x / exceptNum, (float)point.y / exceptNum));
            }

            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 777", false);
            // For the clicked room, the package is applied only once, until resetAddLight clears
            // isOpenedSetLight. A room that is not the clicked one gets the package on every call.
            if (roomDto != ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID) || !roomDto.isOpenedSetLight)
            {
                roomDto.isOpenedSetLight = true;

                // For the office company range there is no SolriTia case, so the SolriTia packages
                // fall through to the Plywood default. The Empty package adds nothing.
                if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    switch (curSelectRenderLightPackage)
                    {
                        case RenderLightPackage.DefOffice:
                            RenderLight.setDefaultByOffice(roomDto);
                            break;
                        case RenderLightPackage.Paint:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Paint);
                            break;
                        case RenderLightPackage.Plywood:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                            break;
                        case RenderLightPackage.Normal:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Normal);
                            break;
                        case RenderLightPackage.Balance:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Balance);
                            break;

                        case RenderLightPackage.Empty:
                            break;
                        default:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                            break;
                    }
                }
                else
                {
                    // For SolriTia companies, any package other than SolriTia2 or Empty falls back
                    // to SolriTia1.
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia())
                    {
                        switch (curSelectRenderLightPackage)
                        {
                            case RenderLightPackage.SolriTia:
                                RenderLight.setSolritia1ByHome(roomDto);
                                break;
                            case RenderLightPackage.SolriTia2:
                                RenderLight.setSolritia2ByHome(roomDto);
                                break;
                            case RenderLightPackage.Empty:
                                break;
                            default:
                                RenderLight.setSolritia1ByHome(roomDto);
                                break;
                        }
                    }
                    else
                    {
                        switch (curSelectRenderLightPackage)
                        {
                            case RenderLightPackage.DefOffice:
                                RenderLight.setDefaultByOffice(roomDto);
                                break;
                            case RenderLightPackage.Paint:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Paint);
                                break;
                            case RenderLightPackage.Plywood:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                                break;
                            case RenderLightPackage.Normal:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Normal);
                                break;
                            case RenderLightPackage.Balance:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Balance);
                                break;

                            case RenderLightPackage.Empty:
                                break;
                            default:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                                break;
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 888", false);
            // Objects are built from whatever the room's addLightList holds after the package
            // step, including lights already there from earlier calls.
            if (isCreateGObj)
            {
                foreach (var lightData in roomDto.addLightList)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, lightData);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 7", false);
                SetRoomSunGObj(roomDto);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj end", false);
        }
        // Logged on every path, including the one where neither branch ran.
        ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 999", false);
    }
}
