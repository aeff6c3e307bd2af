using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Newtonsoft.Json;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 返回2D操作
    /// </summary>
    /// <param name="isClearCurClickRoom">是否清除选中的房间</param>
    public void Back2D(bool isClearCurClickRoom, bool clear3DUndoRedo = true)
    {
        #region
        // The steps below undo the 3D editing state before the 2D scripts are reopened. The
        // cabinet is closed and the current tap selection ends first, so no 3D selection carries
        // over into 2D.
        CheckCabinetCollider.closeCabinet(true);

        if (DrawWallSizeInfo.current != null)
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }

        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
        }

        // The 3D product counters reset so the next entry into 3D starts its load count from zero.
        ShareMethods.my3DProductAmount = 0;
        ShareMethods.my3DProductTheCurrentLoad = 0;
        // Undo and redo are reported as unavailable to the UI, because the 3D history is cleared
        // further down.
        UndoRedoDisplayStatusData undoRedoDisplayStatusData = new UndoRedoDisplayStatusData();
        undoRedoDisplayStatusData.canUndo = false;
        undoRedoDisplayStatusData.canRedo = false;
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonMapper.ToJson(undoRedoDisplayStatusData));
        if (DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentXNT != null)
        {
            DrawWallSizeInfo.current.setCurrentXNTNull();
        }
        if (AccurateDrawCreateGObj.current != null)
        {
            AccurateDrawCreateGObj.current.clearCurMarkData();
            AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        }

        // Keeping the room: the 2D view is told to render the room with the current GUID. An empty
        // GUID is passed straight to the lookup, and its result goes unchecked.
        if (isClearCurClickRoom)
        {
            if (DrawRoomScript.drawRoomScript != null)
            {
                DrawRoomScript.drawRoomScript.UnselectedRoom();
                DrawRoomScript.drawRoomScript.currentChooseFloor = null;
            }
            ShareMethods.currentClickRoomGUID = string.Empty;
        }
        else
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (ShareMethods.shareMethods != null)
            {
                ShareMethods.shareMethods.setRender2DRoom(room);
            }
        }
        if (DrawLineTo2D.current != null)
        {
            DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        }
        // The 3D scripts close before the 2D scripts open, and is3D is set false only after that.
        ShareMethods.close3DScript();
        CHouse2D_API.open2DScript();

        if (GlobalObject.camera2D != null)
        {
            // The 2D camera is drawn to the screen again instead of a render texture.
            GlobalObject.camera2D.targetTexture = null;
            if (GlobalObject.camera2D.GetComponent<Camera>() != null)
            {
                GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
            }
        }

        if (GlobalObject.cameraRoam != null)
        {
            GlobalObject.cameraRoam.SetActive(false);
        }
        ShareMethods.is3D = false;
        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }
        if (DrawRoomScript.drawRoomScript != null)
        {
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
            DrawRoomScript.drawRoomScript.beginLoad = false;
        }
        CancelDragEnabled_True();
        // Callers pass false to keep the 3D undo history, for example when they come back to 3D.
        // The 2D undo history below is always cleared.
        if (CHous3D_UndoAndRedo.Instance != null && clear3DUndoRedo)
        {
            CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        }
        if (ShareMethods.shareMethods != null)
        {
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        }
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject != null && GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>() != null)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }
        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        }
        // 2D gestures live on houseAnchor and 3D gestures on the "CHouse3D" object. The 2D ones
        // are enabled and the 3D ones disabled, so only one view responds to input.
        if (GlobalObject.houseAnchor != null)
        {
            DragRecognizer[] dragRec = GlobalObject.houseAnchor.GetComponents<DragRecognizer>();
            for (int i = 0; i < dragRec.Length; i++)
            {
                if (dragRec[i] != null)
                {
                    dragRec[i].enabled = true;
                }
            }
            TapRecognizer[] tapRec = GlobalObject.houseAnchor.GetComponents<TapRecognizer>();
            for (int i = 0; i < tapRec.Length; i++)
            {
                if (tapRec[i] != null)
                {
                    tapRec[i].enabled = true;
                }
            }
            LongPressRecognizer[] longPressRec = GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>();
            for (int i = 0; i < longPressRec.Length; i++)
            {
                if (longPressRec[i] != null)
                {
                    longPressRec[i].enabled = true;
                }
            }
            if (GlobalObject.houseAnchor.GetComponent<PinchRecognizer>() != null)
            {
                GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
            }
        }
        GameObject CHouse3DObj = GameObject.Find("CHouse3D");
        if (CHouse3DObj != null)
        {
            TapRecognizer[] tapRec = CHouse3DObj.GetComponents<TapRecognizer>();
            for (int i = 0; i < tapRec.Length; i++)
            {
                if (tapRec[i] != null)
                {
                    tapRec[i].enabled = false;
                }
            }
            DragRecognizer[] dragRec = CHouse3DObj.GetComponents<DragRecognizer>();
            for (int i = 0; i < dragRec.Length; i++)
            {
                if (dragRec[i] != null)
                {
                    dragRec[i].enabled = false;
                }
            }
            LongPressRecognizer[] longPressRec = CHouse3DObj.GetComponents<LongPressRecognizer>();
            for (int i = 0; i < longPressRec.Length; i++)
            {
                if (longPressRec[i] != null)
                {
                    longPressRec[i].enabled = false;
                }
            }

            PinchRecognizer[] pinchRec = CHouse3DObj.GetComponents<PinchRecognizer>();

            for (int i = 0; i < pinchRec.Length; i++)
            {
                if (pinchRec[i] != null)
                {
                    pinchRec[i].enabled = false;
                }
            }
        }
        // Usage counts of 3D products are zeroed so they are counted again on the next entry into
        // 3D.
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods._3DUsedPro != null)
        {
            Dictionary<ulong, UsedProDto>.ValueCollection _3DUsedProValue = ShareMethods.shareMethods._3DUsedPro.Values;
            foreach (UsedProDto curPro in _3DUsedProValue)
            {
                if (curPro != null)
                {
                    curPro.usedNum = 0;
                }
            }
        }
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject != null)
        {
            GlobalObject.camera3D.gameObject.SetActive(false);
        }
        ShareMethods.CheckZuHeBtnShowOrHidden();
        // Unlike the checks above, shareMethods is not null-checked here.
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

        #endregion
    }

    /// <summary>
    /// 修改3D门窗
    /// </summary>
    /// <param name="jsonvalue">String JSON</param>        
    public void Modification3DHouseWinDoor(string jsonvalue, string name, bool isUndoRedo = false)
    {
        // Without the element name no door, window or hole can be resolved, so nothing is recorded
        // or changed.
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        #region
        ShareMethods.shareMethods.AddLogStrMessage("Modification3DHouseWinDoor  start + json =" + jsonvalue);
        ChangeType ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);

        // All three lookups run on the same name. Whichever matches is stored in the undo record
        // together with the raw JSON.
        RoomWallDoorDto rwd = ShareMethods.searchDoorFromData(name);
        RoomWallWindowDto rww = ShareMethods.searchWindowFromData(name);
        RoomWallHoleDto rwh = ShareMethods.searchHoleFromData(name);

        // Undo or redo replays pass true, so the replay is not pushed onto the history again.
        if (!isUndoRedo)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDoorWinHole, null, rwd, rww, rwh, jsonvalue);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor json=" + jsonvalue);
        switch (ct.methodType)
        {
            //复制
            case "copy_3DDoorAndWindow":
                // Copy is accepted but does nothing here.
                break;

            //镜像
            case "mirror_3DDoorAndWindow":
                cChangeDoorWin.mirror_DoorAndWindow(ct.paramsAry.MirrorValue, name, false);
                break;

            //删除
            case "delete_3DDoorAndWindow":
                                cChangeDoorWin.delete_DoorAndWindow(name, true);
                break;

            //确认（包括坐标、长、宽、高、距地距、立面位置等）
            case "sure_3DDoorAndWindow":

                                cChangeDoorWin.sure_doorAndWindow(ct.paramsAry, name);
                break;

            //窗洞
                                case "sure_3DWallHole":
                cChangeDoorWin.sure_doorAndWindow(ct.paramsAry, name);
                break;
            case "delete_3DWallHole":

                                cChangeDoorWin.delete_DoorAndWindow(name, true);
                break;

            //改变灯光强度
            case "ChangeLightValue":
                // The light intensity command arrives through the door and window entry point and
                // changes the environment light.
                ChangeNvironmentLight((float)ct.paramsAry.LightValue);
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor  end ");

        #endregion
    }

    /// <summary>
    /// 修改产品
    /// </summary>
    /// <param name="jsonvalue">json</param>
    public void Modification3DHouseParams(string jsonvalue)
    {
        #region
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  start + json =" + jsonvalue);
        ChangeType ct = new ChangeType();
        ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        switch (ct.methodType)
        {
            //产品复位旋转
            case "rotation_3DProduct":
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, ct.paramsAry.angle);
                break;

            //产品微调
            case "finetuning_3DProduct":
                ChangeProduct.Instance.FurnitureFineTuning(ct.paramsAry.changeType, currentChooseProduct);
                break;

            //删除产品 吊棚
            case "delete_3DWallShi":
            case "delete_3DZaoxingding":
            case "delete_3DProduct":
            case "delete_3DZaoxingQiang":
            case "delete_3DLight_DJ":
            case "delete_3DLight_JY":

                // A shared delete command: the tag of the selected object chooses the handler.
                // Untagged or other objects, and a null selection, fall through to
                // DeleteFurniture.
                if (currentChooseProduct != null && currentChooseProduct.CompareTag("boDaXianFenQu"))
                {
                    ChangeProduct.Instance.modifyDeleteBoDaXian(ct.paramsAry, currentChooseProduct, false);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("yaoxianfenqu"))
                {
                    ChangeProduct.Instance.ModifyDeleteYaoXian(ct.paramsAry, currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Wall"))
                {
                    ChangeProduct.Instance.DeleteWallPaperTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Floor"))
                {
                    ChangeProduct.Instance.DeleteFloorTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("SGXFloor"))
                {
                    ChangeProduct.Instance.DeleteSGXFenQuTexture(currentChooseProduct);
                }
                else
                {
                    ChangeProduct.Instance.DeleteFurniture(currentChooseProduct);
                }
                break;

            //复制产品到其他墙或地面
            case "copy_3DProduct":
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct));
                break;

            //镜像
            case "mirror_3DProduct":
                ChangeProduct.Instance.FurnitureMirrorImage(ct.paramsAry.MirrorValue, currentChooseProduct);
                break;

            //修改吊顶的长、宽度、高度,Full表示全屋吊顶
            case "sure_3DZaoxingding":
            case "Full_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(ct.paramsAry, currentChooseProduct, true, false);
                break;

            //修改吊顶的角度
            case "Angle_3DZaoxingding":
                ChangeProduct.Instance.ModificationFurredCeilingAngle(ct.paramsAry, currentChooseProduct);
                break;
            //造型吊顶的微调
            case "finetuning_3DZaoXingDing":
                ChangeProduct.Instance.ThreeDZaoXingDingFineTuning(ct.paramsAry.changeType, currentChooseProduct);
                break;

            //镜像 墙饰 造型墙 吊顶
            case "mirror_3DWallShi":
            case "mirror_3DZaoxingding":
            case "mirror_3DZaoxingQiang":
                ChangeProduct.Instance.FurnitureMirrorImage(ct.paramsAry.MirrorValue, currentChooseProduct);
                break;

            //素材的微调
            case "finetuning_3DWallShi":
                // In the sculpture ceiling edit view the command applies to the material being
                // edited, not to the selected product.
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.moveGuiZaoNiSuCai(ct);
                }
                else
                {
                    ChangeProduct.Instance.FurnitureFineTuning(ct.paramsAry.changeType, currentChooseProduct);
                }
                break;

            //修改光源的范围
            case "change_RangeLight_JY":
                ChangeProduct.Instance.ChangeShadowLightRange((float)ct.paramsAry.rangeValue, currentChooseProduct);
                break;

            //修改光源的亮度
            case "change_IintensityLight_JY":
                ChangeProduct.Instance.ChangeShadowLightBright((float)ct.paramsAry.intensityValue, currentChooseProduct);
                break;

            //修改灯的范围
            case "change_RangeLight_DJ":
                ChangeProduct.Instance.ChangeCeilingLightRange((float)ct.paramsAry.rangeValue, currentChooseProduct);
                break;

            //修改灯的亮度
            case "change_IintensityLight_DJ":
                ChangeProduct.Instance.ChangeCeilingLightBright((float)ct.paramsAry.intensityValue, currentChooseProduct);
                break;

            //修改灯光高度
            case "sure_ChangeLightScale":
                ChangeProduct.Instance.ChangeCeilingLightScale(ct.paramsAry, currentChooseProduct);
                break;

            //微调灯光位置或角度
            case "finetuning_Light":
                ChangeProduct.Instance.ChangCeilingLightFineTuning(ct.paramsAry.changeType, currentChooseProduct);
                break;

            //灯光类型冷，暖，自然
            case "LengLight_DJ":
            case "NuanLight_DJ":
            case "ZiranLight_DJ":
                ChangeProduct.Instance.ChangeCeilingLightType(ct.methodType, currentChooseProduct);
                break;

            //射灯类型冷，暖，自然
            case "LengLight_JY":
            case "NuanLight_JY":
            case "ZiranLight_JY":
                ChangeProduct.Instance.ChangeShadowLightType(ct.methodType, currentChooseProduct);
                break;

            //素材墙的长、宽度....或素材吊顶高度、造型墙，造型吊顶、墙饰Y坐标
            case "sure_3DZaoxingqiang":
                ChangeProduct.Instance.ModificationSculptureWidthAndLength(ct.paramsAry, currentChooseProduct);
                break;

            //素材缩放值
            case "sure_3DProductSucai":
                ChangeProduct.Instance.ModificationSucaiScale(ct.paramsAry, currentChooseProduct, false);
                break;

            //组合高宽等
            case "sure_3DGroup":
                ChangeProduct.Instance.Modification3DGroup(ct.paramsAry, currentChooseProduct);
                break;

            //修改腰线
            case "modifyYaoXian":
                ChangeProduct.Instance.ModifyYaoXian(ct.paramsAry, currentChooseProduct);
                break;

            //删除拉伸线
            case "deleteBoDaXian":
                ChangeProduct.Instance.modifyDeleteBoDaXian(ct.paramsAry, currentChooseProduct, false);
                break;

            //删除腰线
            case "deleteYaoXian":
                ChangeProduct.Instance.ModifyDeleteYaoXian(ct.paramsAry, currentChooseProduct);
                break;
            //柜造凹凸体缩放
            case "sure_GuiZaoNi":
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiSuCaiSize(ct);
                }
                else
                {
                    ChangeProduct.Instance.ModificationGuiZaoNiScale(ct.paramsAry, currentChooseProduct);
                }
                break;
            //柜造素材更换模型
            case "ChangeModel_3DProduct":
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiPrice(ct);
                }
                else if (ct.paramsAry.ChildProductID > 0)
                {
                    if (!string.IsNullOrEmpty(ct.paramsAry.roomProductGUID))
                        currentChooseProduct = ShareMethods.GetProduct3DGObj(ct.paramsAry.roomProductGUID);
                    ChangeProduct.Instance.replaceProduct(ct.paramsAry.ChildProductID, currentChooseProduct, ct.paramsAry.PriceID);
                }
                else
                {
                    StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(ct.paramsAry.ModelID.ToString(), ct.paramsAry.MakeupID.ToString(), ct.paramsAry.PriceID, currentChooseProduct));
                }
                break;
            //柜造旋转
            case "rotation_GuiZaoNi":
                ChangeProduct.Instance.RotateGuiZaoNi(ct.paramsAry.angle);
                break;
            //奇才延伸
            case "full_3DZaoXingQiang":
            // Both spellings of the command are accepted.
            case "full_3DZaoxingQiang":
                ChangeProduct.Instance.chongMan3DZaoXingQiang(currentChooseProduct);
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  end ");

        #endregion
    }

    /// <summary>
    /// 修改自定义贴图的过渡属性
    /// </summary>
    /// <param name="jsonvalue">json</param>
    public void ModificationCustomImageTransitionData(string jsonvalue)
    {
        #region
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  start ");
        ChangeType ct = new ChangeType();
        ct = LitJson.JsonMapper.ToObject<ChangeType>(jsonvalue);
        ModificationCustomImageData(ct.paramsAry, currentChooseProduct, true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  end ");

        #endregion
    }

    private void Update()
    {
        // This runs every frame while cloud render status is on, so the raycasts below repeat
        // every frame.
        if (cloudRenderStatus)
            reloadCloudRenderCameraStatus();
    }

    /// <summary>
    /// 3D中方向键微调产品
    /// </summary>
    /// <returns></returns>
    private void CheckMoveFurniture()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            FineTurning("up");
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            FineTurning("down");
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            FineTurning("left");
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            FineTurning("right");
        }
    }

    private void FineTurning(string dir)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.changeType = dir;
        // Arrow or WASD keys send the same JSON command as the UI fine-tuning path. This happens
        // only when the tap selection matches currentChooseProduct and its name prefix before '_'
        // resolves to product data.
        if (currentChooseProduct
                    != null && DrawWallSizeInfo.current.currentObj != null
                    && currentChooseProduct == DrawWallSizeInfo.current.currentObj)
        {
            string[] productInfos = currentChooseProduct.name.Split('_');
            RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(productInfos[0]);
            if (curRoomProductDto != null)
            {
                ct.methodType = "finetuning_3DProduct";
                CUserInterface.userInterface.fnModifyProduce3D(JsonMapper.ToJson(ct));
            }
        }
        else if (DrawWallSizeInfo.current.currentObj != null
                 && DrawWallSizeInfo.current.currentObj.tag.Contains("CeilingPartitionFloor"))
        {
            DrawCeilingPartition.current.currentChooseCeilingObj = DrawWallSizeInfo.current.currentObj;
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition(dir);
        }
    }

    /// <summary>
    /// 根据摄像机可视角度，
    /// 刷新 摄像机渲染器 的状态
    /// 3D中，0/不能，1/可以
    /// </summary>
    private void reloadCloudRenderCameraStatus()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  start ");
        // With cloud lighting set, the button is always enabled and no position checks run.
        if (isSetCloudLight)
        {
            CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
        }
        else
        {
            RoomDto cur = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            bool isCannotFindFloor = false;
            // A camera above the room's height is outside the room, so the floor check is skipped
            // and the camera is treated as not standing over the selected room's floor.
            if (_3DCamera.transform.localPosition.y > ShareMethods.returnRoomHeight(cur))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  1 ");
                isCannotFindFloor = true;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  2 ");
                // Only runs when the camera is no higher than the room. Any hit counts, so a cast
                // of 10000 units down reaches the floor from any camera height the room allows.
                RaycastHit[] results = Physics.RaycastAll(_3DCamera.transform.localPosition, Vector3.down, 10000);
                if (results.Length > 0)
                {
                    bool isFindFloor = false;
                    foreach (var result in results)
                    {
                        // A hit counts only if it is a floor mesh of the currently selected room:
                        // the name must hold both "_3DFloor" and that room's GUID. A floor of any
                        // other room leaves the flag unset.
                        if (result.transform.name.Contains("_3DFloor") && result.transform.name.Contains(ShareMethods.currentClickRoomGUID))
                        {
                            isFindFloor = true;
                            break;
                        }
                    }
                    if (!isFindFloor)
                    {
                        isCannotFindFloor = true;
                    }
                }
                else
                {
                    isCannotFindFloor = true;
                }
            }
            // The camera is not over this room's floor, so the cloud render button depends on how
            // close the nearest wall, ceiling or wall-mounted furniture is along the view
            // direction.
            if (isCannotFindFloor)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  3 ");
                // The forward vector is scaled by 50, but RaycastAll without a distance casts to
                // infinity, so the 50 only sets the length of the debug line.
                Vector3 forward = _3DCamera.transform.TransformDirection(Vector3.forward) * 50;
                Debug.DrawRay(_3DCamera.transform.localPosition, forward, Color.green);
                RaycastHit[] results = Physics.RaycastAll(_3DCamera.transform.localPosition, forward);
                // When the forward ray hits nothing at all, the button status is left as it was.
                if (results.Length > 0)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  4 ");
                    Camera curCameraObj = _3DCamera.GetComponent<Camera>();
                    // curMinDis stays 0 when no hit is a wall, ceiling or wall-mounted furniture.
                    // Then it is never greater than the near clip plane, so that case enables the
                    // button.
                    float curMinDis = 0;
                    bool isInitMinDis = true;
                    foreach (var result in results)
                    {
                        if (result.transform.CompareTag("Wall") || result.transform.CompareTag("Celling"))
                        {
                            if (isInitMinDis)
                            {
                                isInitMinDis = false;
                                curMinDis = Vector3.Distance(result.point, _3DCamera.transform.position);
                            }
                            else
                            {
                                if (Vector3.Distance(result.point, _3DCamera.transform.position) < curMinDis)
                                {
                                    curMinDis = Vector3.Distance(result.point, _3DCamera.transform.position);
                                }
                            }
                        }
                        else if (result.transform.CompareTag("Furniture") && result.transform.parent != null && result.transform.parent.parent != null && result.transform.parent.parent.parent != null && result.transform.parent.parent.parent.CompareTag("WallParent"))
                        {
                            if (isInitMinDis)
                            {
                                isInitMinDis = false;
                                curMinDis = Vector3.Distance(result.point, _3DCamera.transform.position);
                            }
                            else
                            {
                                if (Vector3.Distance(result.point, _3DCamera.transform.position) < curMinDis)
                                {
                                    curMinDis = Vector3.Distance(result.point, _3DCamera.transform.position);
                                }
                            }
                        }
                    }
                    // If the nearest blocker is farther than the near clip plane, the camera sits
                    // outside the room looking at it, so rendering is disabled. If the blocker is
                    // inside the clip distance, it would be clipped away, so rendering is allowed.
                    // With a near plane of 0.3, a wall 2 units away disables the button and one
                    // 0.1 away enables it.
                    if (curMinDis > curCameraObj.nearClipPlane)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  5 ");
                        CSencesController.Instance.fnSetCloudRenderBtnStatus(false);
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  6 ");
                        CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  7 ");
                CSencesController.Instance.fnSetCloudRenderBtnStatus(true);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  end ");
    }

    /// <summary>
    /// 开始拖动，记录一下手指最开始的位置
    /// </summary>
    private void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  start ");
        {
            mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  end ");
    }

    /// <summary>
    /// 拖动移动，根据手指位置与上个位置的偏移量，修改摄像机的位置
    /// </summary>
    private void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // A drag over the open 3D drag arrow belongs to the arrow, so the camera stays still.
        if (ShareMethods.shareMethods.my3DDragArrow !=
               null && ShareMethods.shareMethods.my3DDragArrow.isOpen
                    && ShareMethods.shareMethods.my3DDragArrow.isOverArrow)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ");
        // Screen x and y map to world x and z, divided by exceptNum. The camera moves opposite to
        // the finger, so content follows the drag. For example, with exceptNum 100 a 50 px move to
        // the right shifts the camera 0.5 to the left.
        Vector3 screenPos = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        // 计算行走偏移量
        _3DCamera.transform.localPosition -= screenPos - mouseLastPoint;
        mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ");
    }

    /// <summary>
    /// 监控捏合手势，判断当前的捏合操作是否捏大还是缩小
    /// 
    /// 对于捏大与缩小都有限定区域
    /// 1.模糊阶段（捏开），放大此时摄像机离模式最远的距离，缩小是3
    /// 2.模糊阶段（捏闭），模糊时若离模式的距离小于3，提示误差过大，不可继续缩小。
    /// 3.清晰阶段（捏开），3D的情况下，只要隐藏检测点都是阶段1的情景
    /// 4.清晰阶段（捏闭），HouseMapCenterPos.width+HouseMapCenterPos.width*0.5结果中的三个距离
    /// 对比取最合适的，最小的。
    /// </summary>
    /// <param name="gesture"></param>
    private void OnPinch(PinchGesture gesture)
    {
        // A pinch is ignored over UI, in 3D wall mark editing, and during fast loading.
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ");
        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            return;
        }
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  1 ");
            curScaleSize = _3DCamera.GetComponent<Camera>().orthographicSize;
            isPinch = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  2 ");
            MyOnPinchMove(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  3 ");
            isPinch = false;
            CSencesController.Instance.fnfinishScaleRoom();
            if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
            {
                if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.None)
                {
                    MobileMiniPanel.Instance.ShowMenu();
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ");
    }

    private void MyOnPinchMove(PinchGesture gesture)
    {
        // The value is read from and written to the TBOrbit ideal distance. A
        // delta below 0 (pinching in) increases it up to the max, and a pinch out decreases it
        // down to the min.
        curScaleSize = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  start ");
        if (gesture.Delta < 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  1 ");
            if (curScaleSize + scaleChangeNum >= camera3DmaxScaleSize)
            {
                curScaleSize = camera3DmaxScaleSize;
            }
            else
            {
                curScaleSize += scaleChangeNum;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  2 ");
            if (curScaleSize - scaleChangeNum <= camera3DminScaleSize)
            {
                curScaleSize = camera3DminScaleSize;
            }
            else
            {
                curScaleSize -= scaleChangeNum;
            }
        }
        // The size written is never below 1, whatever the minimum is.
        _3DCamera.GetComponent<TBOrbit>().IdealDistance = curScaleSize > 1 ? curScaleSize : 1;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  end ");
    }

    #region 场景对象、3D墙、吊顶、灯光与手势 (scene state, 3D walls, ceilings, lights, gestures)

    /// <summary>
    /// The scene's CHouse3D, set in Awake.
    /// </summary>
    public static CHouse3D cHouse3D;

    /// <summary>
    /// The 3D walls: one object per wall, named by the wall's GUID and tagged "WallParent", holding
    /// its two faces WallMesh_A and WallMesh_B. Create3DWall fills it.
    /// </summary>
    public static List<GameObject> all3DWallParent = new List<GameObject>();

    /// <summary>
    /// The 3D ceilings (tag "Celling"), whose shader and collider change with the view.
    /// </summary>
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();

    /// <summary>
    /// The 3D camera (Camera and TBOrbit) and the point it orbits, taken from the scene in Start.
    /// </summary>
    public GameObject _3DCamera;
    public GameObject _3DTarget;

    /// <summary>
    /// The selected 3D object, the one the 3D edit commands act on.
    /// </summary>
    public GameObject currentChooseProduct;

    /// <summary>
    /// The selected skirting or crown strip, named "GUID_a|b_tijiaoxian|dingxian".
    /// </summary>
    public GameObject curTiJiaoXianAndDingXian;

    /// <summary>
    /// The light selected by a tap in light-layout mode; its child 0 carries the BoxCollider.
    /// </summary>
    public GameObject curTapOneSelectLight;

    /// <summary>
    /// The door, window and hole editor.
    /// </summary>
    public CChangeDoorWin cChangeDoorWin = new CChangeDoorWin();

    /// <summary>
    /// The cloud-render (or panorama) view is on.
    /// </summary>
    public bool cloudRenderStatus;

    /// <summary>
    /// Light-layout mode (布光) is on.
    /// </summary>
    public bool isSetCloudLight;

    /// <summary>
    /// The panorama camera is set.
    /// </summary>
    public bool isSetQuanJingCamera;

    /// <summary>
    /// With the switch on, RefulshWall hides the walls that stand between the 3D camera and the
    /// house.
    /// </summary>
    public bool isShowHideWallSwitch = true;

    /// <summary>
    /// The light package SetLightGObj applies; Plywood is also the fallback of its switches.
    /// </summary>
    public RenderLightPackage curSelectRenderLightPackage = RenderLightPackage.Plywood;

    /// <summary>
    /// The lights and sun as they were when light-layout mode opened, restored by quitAddLight.
    /// </summary>
    public OriginalRoomLightData originalRoomLightData = new OriginalRoomLightData();

    /// <summary>
    /// A JSON snapshot of the lights and sun of one room (roomGUID) or of the whole home (null).
    /// </summary>
    public class OriginalRoomLightData
    {
        public string roomGUID;
        public string originalRoomLightJson;
        public string originalRoomSunJson;
    }

    // Pinch zoom: the orbit distance changes by scaleChangeNum per update within the limits.
    bool isPinch;
    float curScaleSize;
    float scaleChangeNum = 0.5f;
    float camera3DminScaleSize = 1f;
    float camera3DmaxScaleSize = 30f;

    // The last finger position of a camera drag, in 3D units.
    Vector3 mouseLastPoint;

    /// <summary>
    /// Plan units per 3D unit, as ShareMethods.exceptNum.
    /// </summary>
    static float exceptNum { get { return ShareMethods.exceptNum; } }

    void Awake()
    {
        cHouse3D = this;
    }

    /// <summary>
    /// Takes the 3D camera and its orbit target, puts the 3D gesture recognizers on this object
    /// (off until the view goes to 3D: Go3DScript.Go3DSetDefault turns them on, Back2D off) and
    /// hands finger drags to the camera pan.
    /// </summary>
    void Start()
    {
        _3DCamera = GlobalObject.camera3D.gameObject;
        _3DTarget = _3DCamera.GetComponent<TBOrbit>().target.gameObject;

        gameObject.AddComponent<TapRecognizer>().enabled = false;
        gameObject.AddComponent<DragRecognizer>().enabled = false;
        gameObject.AddComponent<LongPressRecognizer>().enabled = false;
        gameObject.AddComponent<PinchRecognizer>().enabled = false;
        TapRecognizer doubleTap = gameObject.AddComponent<TapRecognizer>();
        doubleTap.RequiredTaps = 2;
        doubleTap.EventMessageName = "OnDoubleTap";
        doubleTap.enabled = false;

        FingerGestures.OnFingerDragBegin += MyDragBegin;
        FingerGestures.OnFingerDragMove += MyDragMove;
    }

    /// <summary>
    /// A 3D tap. A tap on the UI (a distance button) is the UI's only, as a pinch over it is. In
    /// group mode the tapped product joins or leaves the multi-selection, as in 2D. In
    /// light-layout mode it selects the tapped light; otherwise it selects what it hits
    /// (DrawWallSizeInfo; a floor border through OnTapChooseBoDaXian), which becomes the object of
    /// the 3D edit commands, and a tapped skirting or crown strip becomes the selected strip. A
    /// tapped wall face, floor or waist line becomes the object of the commands without a product
    /// selection.
    /// </summary>
    void OnTap(TapGesture gesture)
    {
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            DrawLineTo2D.current.onTapAddProductToGroup3D(gesture.Position);
            ShareMethods.CheckZuHeBtnShowOrHidden();
            return;
        }
        GameObject hitGObj;
        Vector3 hitPoint;
        OnTap3DSelectGameObject.Get3DHitGameObject(gesture.Position, out hitGObj, out hitPoint);
        if (isSetCloudLight)
        {
            clearTapOneSelectLight();
            if (hitGObj != null && hitGObj.CompareTag("MyLightTag") && hitGObj.transform.parent != null)
            {
                curTapOneSelectLight = hitGObj.transform.parent.gameObject;
                DrawWallSizeInfo.current.OnTapChooseLight();
            }
            return;
        }
        if (hitGObj != null && (hitGObj.CompareTag("Wall") || hitGObj.CompareTag("Floor") || hitGObj.CompareTag("SGXFloor") || hitGObj.CompareTag("yaoxianfenqu")))
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
            currentChooseProduct = hitGObj;
            curTiJiaoXianAndDingXian = null;
            return;
        }
        // A tap on empty space ends the selection; a floor border (an edge or its area) is
        // selected as one; otherwise it is passed as finger 1: a second tap on the selected item
        // deselects it.
        if (hitGObj == null)
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
        else if (hitGObj.CompareTag("boDaXian") || hitGObj.CompareTag("boDaXianFenQu"))
        {
            DrawWallSizeInfo.current.OnTapChooseBoDaXian(1, hitGObj);
        }
        else
        {
            DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hitGObj);
        }
        currentChooseProduct = DrawWallSizeInfo.current.currentObj;
        curTiJiaoXianAndDingXian = null;
        if (hitGObj != null && hitGObj.transform.parent != null
            && (hitGObj.transform.parent.gameObject == GlobalObject.tijiaoxianParent || hitGObj.transform.parent.gameObject == GlobalObject.dingxianParent))
        {
            curTiJiaoXianAndDingXian = hitGObj;
        }
    }

    /// <summary>
    /// A 3D double tap sends the native app the settings of what it hits: a custom image
    /// (TwoClickCustomImage, with its place in the plan's list), a spot light (TwoClickJiaYing), a
    /// ceiling light (TwoClickXiDingDeng) or a furred ceiling (TwoClickDiaoDing). For a product,
    /// door, window or hole the "same material" flag is readied first (ShowMatSameAs).
    /// </summary>
    void OnDoubleTap(TapGesture gesture)
    {
        GameObject hitGObj;
        Vector3 hitPoint;
        OnTap3DSelectGameObject.Get3DHitGameObject(gesture.Position, out hitGObj, out hitPoint);
        if (hitGObj == null)
        {
            return;
        }
        // A double tap on the open drag arrow is one on the product it stands on, as a drag from it is.
        My3DDragArrow arrow = ShareMethods.shareMethods.my3DDragArrow;
        if (arrow.isOpen && arrow.target != null && hitGObj.transform.IsChildOf(arrow.transform))
        {
            hitGObj = arrow.target;
        }
        if (hitGObj.CompareTag("CustomImage"))
        {
            HouseUsedCustomImage image = ShareMethods.GetUserCustomImageDataByGUID(hitGObj.name);
            TwoClickCustomImage(image, ShareMethods.currentProgramData.usedCustomImageList.IndexOf(image));
            return;
        }
        FurnitureInfo3D info = hitGObj.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            return;
        }
        RoomProductDto product = ShareMethods.GetProductDataByGUID(info.myProGUID);
        ShowMatSameAs(product, ShareMethods.searchDoorFromData(info.myProGUID), ShareMethods.searchHoleFromData(info.myProGUID), ShareMethods.searchWindowFromData(info.myProGUID));
        if (product == null)
        {
            return;
        }
        switch (info.myProSort)
        {
            case ProduceSortList.defaultTongDeng:
            case ProduceSortList.ceilLightID:
                TwoClickJiaYing(product);
                break;
            case ProduceSortList.defaultXiDingDengID:
            case ProduceSortList.defaultDiaoDengID:
                TwoClickXiDingDeng(product);
                break;
            case ProduceSortList.defaultDiaoDing:
                TwoClickDiaoDing(product);
                break;
        }
    }

    /// <summary>
    /// A 3D drag: its start, moves and end go to DrawWallSizeInfo, which keeps the selection's
    /// distance lines; at the end the selection's pose is saved (moveEndReflushData). A drag that
    /// starts on the drag arrow is a drag of the selection: the arrow moves it with the finger.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        My3DDragArrow arrow = ShareMethods.shareMethods.my3DDragArrow;
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            GameObject hitGObj;
            Vector3 hitPoint;
            OnTap3DSelectGameObject.Get3DHitGameObject(gesture.StartPosition, out hitGObj, out hitPoint);
            if (arrow.isOpen && arrow.isOverArrow)
            {
                hitGObj = DrawWallSizeInfo.current.currentXNT;
                arrow.dragBegin(gesture.StartPosition);
            }
            DrawWallSizeInfo.current.OnDragMoveBegin(gesture.Fingers[0].Index, gesture.StartPosition, hitGObj);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (arrow.isDragging)
            {
                arrow.dragMove(gesture.Position);
            }
            DrawWallSizeInfo.current.OnDragMoveUpDate(gesture.Fingers[0].Index, gesture.Position, gesture.DeltaMove);
        }
        else
        {
            if (arrow.isDragging)
            {
                arrow.dragEnd();
            }
            DrawWallSizeInfo.current.OnDragMoveEnd();
            // The dragged selection's pose is saved into the plan.
            DrawWallSizeInfo info = DrawWallSizeInfo.current;
            if (info.currentObj != null && info.currentXNT != null && info.currentXNT.GetComponent<FurnitureInfo3D>() != null)
            {
                CHouse3D_Drag.current.moveEndReflushData(info.currentXNT.GetComponent<FurnitureInfo3D>(), info.currentObj.transform, info.currentXNT, true);
            }
        }
    }

    /// <summary>
    /// Builds the 3D object of a wall from its outline (ShareMethods.GetWallVertexs, plan units:
    /// [0] begin and [1] end on one side, [2] end and [3] begin on the other), replacing the wall's
    /// old 3D object. The faces are WallMesh_A (side [0]-[1], running from the begin point) and
    /// WallMesh_B (side [2]-[3], running from the end point), and its two ends (WallMesh_End), as
    /// high as the wall's room, tagged "Wall", with WallMeshInfo; mesh vertices 0 and 1 are the
    /// top edge from the face's left end (seen from in front of it), 2 and 3 the bottom edge back
    /// to it.
    /// </summary>
    /// <param name="isCreateCollider">the faces get MeshColliders (taps and rays hit them)</param>
    public void Create3DWall(RoomWallDto wallDto, List<Vector2> vertexs, List<Vector2> wallBoundingPoint, List<Vector2> wallBoundingPointToDrawPanel, bool isCreateCollider)
    {
        for (int i = all3DWallParent.Count - 1; i >= 0; i--)
        {
            if (all3DWallParent[i] == null || all3DWallParent[i].name == wallDto.gUID)
            {
                if (all3DWallParent[i] != null)
                {
                    Destroy(all3DWallParent[i]);
                }
                all3DWallParent.RemoveAt(i);
            }
        }

        RoomDto wallRoom = null;
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null && room.DeleteStatus == 0 && room.WallGUIDList.Contains(wallDto.gUID))
            {
                wallRoom = room;
                break;
            }
        }
        float height = ShareMethods.returnRoomHeight(wallRoom);

        GameObject wallParent = new GameObject(wallDto.gUID);
        wallParent.tag = "WallParent";
        Vector2 center = (vertexs[0] + vertexs[1] + vertexs[2] + vertexs[3]) / 4f / exceptNum;
        CreateWallFace(wallParent, "WallMesh_A", vertexs[0] / exceptNum, vertexs[1] / exceptNum, center, height, isCreateCollider);
        CreateWallFace(wallParent, "WallMesh_B", vertexs[2] / exceptNum, vertexs[3] / exceptNum, center, height, isCreateCollider);
        // Its ends, with no collider: where it goes on in line as a thinner wall, the step shows.
        CreateWallFace(wallParent, "WallMesh_End", vertexs[3] / exceptNum, vertexs[0] / exceptNum, center, height, false);
        CreateWallFace(wallParent, "WallMesh_End", vertexs[1] / exceptNum, vertexs[2] / exceptNum, center, height, false);
        all3DWallParent.Add(wallParent);
    }

    /// <summary>
    /// One face of a 3D wall from start to end (3D units on the floor), facing away from the wall's
    /// centre line.
    /// </summary>
    void CreateWallFace(GameObject wallParent, string faceName, Vector2 start, Vector2 end, Vector2 wallCenter, float height, bool isCreateCollider)
    {
        GameObject face = new GameObject(faceName);
        face.tag = "Wall";
        face.transform.SetParent(wallParent.transform, false);
        Vector2 faceCenter = (start + end) / 2f;
        Vector3 outward = new Vector3(faceCenter.x - wallCenter.x, 0, faceCenter.y - wallCenter.y);
        // Seen from in front of the face, the corners run from its left end (the distance lines
        // of the 3D selection measure to them in that order).
        if (Vector3.Dot(new Vector3(start.x - end.x, 0, start.y - end.y), Vector3.Cross(Vector3.up, outward)) < 0)
        {
            Vector2 swap = start;
            start = end;
            end = swap;
        }
        List<Vector3> vertices = new List<Vector3>
        {
            new Vector3(start.x, height, start.y),
            new Vector3(end.x, height, end.y),
            new Vector3(end.x, 0, end.y),
            new Vector3(start.x, 0, start.y)
        };
        Vector3 normal = Vector3.Cross(vertices[1] - vertices[0], vertices[2] - vertices[0]);
        Mesh mesh = face.AddComponent<MeshFilter>().mesh;
        mesh.SetVertices(vertices);
        mesh.triangles = Vector3.Dot(normal, outward) >= 0 ? new[] { 0, 1, 2, 0, 2, 3 } : new[] { 0, 2, 1, 0, 3, 2 };
        mesh.RecalculateNormals();
        Material material = new Material(Shader.Find("Diffuse"));
        // Wall openings are cut with stencil masks; a wall on stencil 1 has none yet.
        material.SetInt("_Stencil", 1);
        face.AddComponent<MeshRenderer>().material = material;
        if (isCreateCollider)
        {
            face.AddComponent<MeshCollider>();
        }
        face.AddComponent<WallMeshInfo>().points = vertices;
    }

    /// <summary>
    /// Shows the 3D walls. With isShowHideWallSwitch on, the walls the camera sees from outside
    /// the house (the camera and the house's centre on opposite sides of the wall) are hidden, or
    /// every wall when hideAll, with their skirting, crown and waist lines.
    /// </summary>
    public void RefulshWall(bool hideAll)
    {
        Vector3 houseCenter = Vector3.zero;
        int wallCount = 0;
        foreach (GameObject wallParent in all3DWallParent)
        {
            if (wallParent != null)
            {
                houseCenter += WallFaceCenter(wallParent);
                wallCount++;
            }
        }
        if (wallCount == 0)
        {
            return;
        }
        houseCenter /= wallCount;
        Vector3 cameraPos = _3DCamera.transform.position;
        foreach (GameObject wallParent in all3DWallParent)
        {
            if (wallParent == null)
            {
                continue;
            }
            bool hide = false;
            if (isShowHideWallSwitch)
            {
                Vector3[] faceA = wallParent.transform.Find("WallMesh_A").GetComponent<MeshFilter>().mesh.vertices;
                Vector3 wallCenter = WallFaceCenter(wallParent);
                Vector3 along = faceA[1] - faceA[0];
                Vector3 side = new Vector3(-along.z, 0, along.x);
                float cameraSide = Vector3.Dot(side, new Vector3(cameraPos.x - wallCenter.x, 0, cameraPos.z - wallCenter.z));
                float houseSide = Vector3.Dot(side, new Vector3(houseCenter.x - wallCenter.x, 0, houseCenter.z - wallCenter.z));
                hide = hideAll || cameraSide * houseSide < 0;
            }
            wallParent.SetActive(!hide);
            // The wall's skirting and crown lines (wallGUID_a/b_...) go with it.
            foreach (GameObject lineParent in new[] { GlobalObject.tijiaoxianParent, GlobalObject.dingxianParent })
            {
                foreach (Transform line in lineParent.transform)
                {
                    if (line.name.StartsWith(wallParent.name + "_"))
                    {
                        line.gameObject.SetActive(!hide);
                    }
                }
            }
            // And its waist lines with their texture strips.
            foreach (YaoXianDto yaoXian in ShareMethods.GetWallDataByGUID(wallParent.name).YaoXianList)
            {
                foreach (Transform band in GlobalObject.yaoXianParent.transform)
                {
                    if (band.name == yaoXian.GUID || (yaoXian.WallTex != null && band.name == yaoXian.WallTex.GUID))
                    {
                        band.gameObject.SetActive(!hide);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The middle of a 3D wall on the floor (the centre of its two faces' bottom edges).
    /// </summary>
    static Vector3 WallFaceCenter(GameObject wallParent)
    {
        Vector3 sum = Vector3.zero;
        foreach (string faceName in new[] { "WallMesh_A", "WallMesh_B" })
        {
            Vector3[] v = wallParent.transform.Find(faceName).GetComponent<MeshFilter>().mesh.vertices;
            sum += v[2] + v[3];
        }
        return sum / 4f;
    }

    /// <summary>
    /// Shows or hides the 3D ceilings, and with them or not the ceiling partitions.
    /// </summary>
    public void showCeilingObject(bool isShowCeiling, bool isShowCeilingPartition)
    {
        foreach (GameObject ceiling in all3DCeilingParent)
        {
            if (ceiling != null)
            {
                ceiling.SetActive(isShowCeiling);
            }
        }
        GlobalObject.CeilingPartitionParent.SetActive(isShowCeilingPartition);
    }

    /// <summary>
    /// Sets the environment (ambient) light intensity.
    /// </summary>
    public void ChangeNvironmentLight(float lightValue)
    {
        RenderSettings.ambientIntensity = lightValue;
    }

    /// <summary>
    /// Places the sun of a room (of the whole home in home mode) from its SunDto: "x_y" in plan
    /// units, marginFloor in mm above the floor, angle the elevation of its rays, aimed at the
    /// light range's centre. Without a sun, or a sun switched off, the sun object is hidden.
    /// </summary>
    public void SetRoomSunGObj(RoomDto roomDto)
    {
        SunDto sunDto = null;
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            sunDto = ShareMethods.currentProgramData.sunDto;
        }
        else if (roomDto != null)
        {
            sunDto = roomDto.sunDto;
        }
        if (sunDto == null || !sunDto.isOpen || string.IsNullOrEmpty(sunDto.coordinate))
        {
            GlobalObject.taiYang.SetActive(false);
            return;
        }
        string[] coordinate = sunDto.coordinate.Split('_');
        Vector3 sunPos = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinate[0]) / exceptNum,
            (float)sunDto.marginFloor / ShareMethods.furnitureScale / exceptNum,
            DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinate[1]) / exceptNum);
        Vector3 toCenter = GlobalObject.lightRange.transform.localPosition - sunPos;
        GlobalObject.taiYang.SetActive(true);
        GlobalObject.taiYang.transform.localPosition = sunPos;
        GlobalObject.taiYang.transform.localEulerAngles = new Vector3((float)sunDto.angle, Mathf.Atan2(toCenter.x, toCenter.z) * Mathf.Rad2Deg, 0);
    }

    /// <summary>
    /// Applies a custom image's edited data (size in mm, laying type) to the image object named by
    /// the image's GUID, its bottom kept marginFloor above the floor, recording the change for
    /// undo first when isRecord. With no object, or one that is not a custom image, nothing
    /// changes.
    /// </summary>
    public void ModificationCustomImageData(ParamsAry paramsAry, GameObject customImageObj, bool isRecord)
    {
        HouseUsedCustomImage parms = customImageObj != null ? ShareMethods.GetUserCustomImageDataByGUID(customImageObj.name) : null;
        if (parms == null)
        {
            return;
        }
        if (isRecord)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeCustomerImage, parms, null, null, null, null, null);
        }
        parms.Width = paramsAry.width;
        parms.Height = paramsAry.height;
        if (paramsAry.isPingPu == 1)
        {
            parms.ShowType = CustomImageType.PingPu;
        }
        else if (paramsAry.isZhengPu == 1)
        {
            parms.ShowType = CustomImageType.ZhengPu;
        }
        else if (paramsAry.isJuZhong == 1)
        {
            parms.ShowType = CustomImageType.JuZhong;
        }
        // The image is a unit quad scaled to its size.
        customImageObj.transform.localScale = new Vector3((float)parms.Width / ShareMethods.furnitureScale / exceptNum,
            (float)parms.Height / ShareMethods.furnitureScale / exceptNum, customImageObj.transform.localScale.z);
        Vector3 position = customImageObj.transform.position;
        customImageObj.transform.position = new Vector3(position.x, (float)parms.marginFloor / exceptNum + customImageObj.transform.localScale.y / 2f, position.z);
    }

    /// <summary>
    /// Leaves the lights: their objects (under GlobalObject.lightsParent) are destroyed and the
    /// parent hidden.
    /// </summary>
    public void CloseLightRemoveGObj()
    {
        foreach (Transform light in GlobalObject.lightsParent.transform)
        {
            Destroy(light.gameObject);
        }
        GlobalObject.lightsParent.SetActive(false);
    }

    /// <summary>
    /// Drops the tapped light's selection and its outline.
    /// </summary>
    public void clearTapOneSelectLight()
    {
        curTapOneSelectLight = null;
        DrawWallSizeInfo.current.OnTapChooseLightEnd();
    }

    /// <summary>
    /// Builds the 3D house anew from the current plan: the walls (Go3DScript.Go3DCreateWall), the
    /// floor borders (Go3DCreateBoDaXian), and under this object each room's floor
    /// ("GUID_3DFloor", tag "Floor", with a collider) and ceiling ("GUID_3DCeiling", tag "Celling",
    /// at the room's height, in all3DCeilingParent); a frame later the models of the doors,
    /// windows, holes and products, after which the room's custom cabinets are checked for
    /// collisions. The camera orbits the selected room (the whole house when none is) at half the
    /// room's height.
    /// </summary>
    public void Create3DHouse()
    {
        HouseLayoutSolutionDto data = ShareMethods.currentProgramData;
        foreach (GameObject wallParent in all3DWallParent)
        {
            if (wallParent != null)
            {
                Destroy(wallParent);
            }
        }
        all3DWallParent.Clear();
        all3DCeilingParent.Clear();
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        Go3DScript.Go3DCreateWall(data.WallList);
        Go3DScript.Go3DCreateBoDaXian(data.RoomList);
        CreateWallTiJiaoXianAndDingXian(data.WallList);
        CreateWallYaoXian(data.WallList);
        CreateCustomImages(data.usedCustomImageList);
        foreach (RoomDto room in data.RoomList)
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            List<Vector2> outline = ShareMethods.ReturnRoomPointDto(room.PointGUIDList);
            GameObject floor = CreateRoomSurface(room.gUID + "_3DFloor", "Floor", outline, 0, true);
            floor.AddComponent<MeshCollider>();
            all3DCeilingParent.Add(CreateRoomSurface(room.gUID + "_3DCeiling", "Celling", outline, ShareMethods.returnRoomHeight(room), false));
        }

        RoomDto curRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        float size;
        Vector2 center = ShareMethods.GetRoomCenter(curRoom, out size) / exceptNum;
        _3DTarget.transform.position = new Vector3(center.x, ShareMethods.returnRoomHeight(curRoom) / 2f, center.y);
        StartCoroutine(Load3DModels(data));
    }

    /// <summary>
    /// The skirting (踢脚线) and crown (顶线) lines of the walls, anew: on each face that looks into
    /// a room (ShareMethods.GetWallMeshInRoom) a strip along the floor and one under the ceiling,
    /// named "wallGUID_a|b_tijiaoxian|dingxian" under tijiaoxianParent / dingxianParent. A face
    /// without its own height (WallMeshA/B…Height) takes the room's (tiJiaoXianHeight,
    /// dingXianheight); a face whose line was deleted (its ID emptied) gets none.
    /// </summary>
    void CreateWallTiJiaoXianAndDingXian(List<RoomWallDto> walls)
    {
        foreach (GameObject parent in new[] { GlobalObject.tijiaoxianParent, GlobalObject.dingxianParent })
        {
            for (int i = parent.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(parent.transform.GetChild(i).gameObject);
            }
        }
        foreach (RoomWallDto wall in walls)
        {
            GameObject wallObj = wall != null && wall.DeleteStatus != 1 ? ShareMethods.getWallObjectByGUID(wall.gUID) : null;
            if (wallObj == null)
            {
                continue;
            }
            GameObject faceA = wallObj.transform.Find("WallMesh_A").gameObject;
            RoomDto roomA = ShareMethods.GetWallMeshInRoom(wall, faceA);
            if (roomA != null)
            {
                CreateWallStrip(GlobalObject.tijiaoxianParent, wall.gUID + "_a_tijiaoxian", wall.WallMeshATiJiaoXianID, ref wall.WallMeshATiJiaoXianHeight, roomA.tiJiaoXianHeight, faceA, 0);
                CreateWallStrip(GlobalObject.dingxianParent, wall.gUID + "_a_dingxian", wall.WallMeshADingXianID, ref wall.WallMeshADingXianHeight, roomA.dingXianheight, faceA, ShareMethods.returnRoomHeight(roomA));
            }
            GameObject faceB = wallObj.transform.Find("WallMesh_B").gameObject;
            RoomDto roomB = ShareMethods.GetWallMeshInRoom(wall, faceB);
            if (roomB != null)
            {
                CreateWallStrip(GlobalObject.tijiaoxianParent, wall.gUID + "_b_tijiaoxian", wall.WallMeshBTiJiaoXianID, ref wall.WallMeshBTiJiaoXianHeight, roomB.tiJiaoXianHeight, faceB, 0);
                CreateWallStrip(GlobalObject.dingxianParent, wall.gUID + "_b_dingxian", wall.WallMeshBDingXianID, ref wall.WallMeshBDingXianHeight, roomB.dingXianheight, faceB, ShareMethods.returnRoomHeight(roomB));
            }
        }
    }

    /// <summary>
    /// One strip along the bottom edge of a wall face, standing on the floor (top 0) or hanging
    /// from the ceiling (top the room's height): a unit box centred on its origin, as long as the
    /// face, its Y scale the height / exceptNum (as ChangeTiJiaoXianAndDingXianHeight scales it),
    /// sitting on the face.
    /// </summary>
    void CreateWallStrip(GameObject parent, string name, string id, ref int height, int roomHeight, GameObject face, float top)
    {
        if (height == 0)
        {
            height = roomHeight;
        }
        if (id == string.Empty || height <= 0)
        {
            return;
        }
        float h = height / exceptNum;
        Vector3 start, end, outward;
        WallFaceBottom(face, out start, out end, out outward);
        FaceStrip(parent, name, start, end, outward, top > 0 ? top - h / 2f : h / 2f, h);
    }

    /// <summary>
    /// A strip along a face's bottom edge (start to end, outward its front), its middle centreY
    /// above the floor and h high: a unit box as long as the edge, sitting on the face, with its
    /// collider.
    /// </summary>
    static GameObject FaceStrip(GameObject parent, string name, Vector3 start, Vector3 end, Vector3 outward, float centreY, float h)
    {
        const float depth = 0.02f;
        GameObject strip = new GameObject(name);
        strip.transform.SetParent(parent.transform, false);
        strip.transform.position = (start + end) / 2f + outward * (depth / 2f) + Vector3.up * centreY;
        strip.transform.rotation = Quaternion.Euler(0, -Mathf.Atan2(end.z - start.z, end.x - start.x) * Mathf.Rad2Deg, 0);
        strip.transform.localScale = new Vector3(Vector3.Distance(start, end), h, depth);
        AddUnitMesh(strip, new[] { -0.5f, 0.5f });
        strip.AddComponent<BoxCollider>();
        return strip;
    }

    /// <summary>
    /// The waist lines (腰线) of the walls (RoomWallDto.YaoXianList), anew, under yaoXianParent:
    /// each a strip along its face, named by its GUID and tagged "yaoxianfenqu", its bottom
    /// marginFloor (cm) above the floor and height (mm) high, sitting on the face as a skirting
    /// line does, with its texture strip (a quad on the face over the same band, named by its
    /// WallTex GUID).
    /// </summary>
    void CreateWallYaoXian(List<RoomWallDto> walls)
    {
        for (int i = GlobalObject.yaoXianParent.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(GlobalObject.yaoXianParent.transform.GetChild(i).gameObject);
        }
        foreach (RoomWallDto wall in walls)
        {
            GameObject wallObj = wall != null && wall.DeleteStatus != 1 ? ShareMethods.getWallObjectByGUID(wall.gUID) : null;
            if (wallObj == null)
            {
                continue;
            }
            foreach (YaoXianDto yaoXian in wall.YaoXianList)
            {
                Vector3 start, end, outward;
                WallFaceBottom(wallObj.transform.Find(yaoXian.wallSide == "b" ? "WallMesh_B" : "WallMesh_A").gameObject, out start, out end, out outward);
                float h = (float)yaoXian.height / ShareMethods.furnitureScale / exceptNum;
                float centreY = (float)yaoXian.marginFloor / exceptNum + h / 2f;
                GameObject line = FaceStrip(GlobalObject.yaoXianParent, yaoXian.GUID, start, end, outward, centreY, h);
                line.tag = "yaoxianfenqu";
                if (yaoXian.WallTex != null)
                {
                    GameObject texture = new GameObject(yaoXian.WallTex.GUID);
                    texture.transform.SetParent(GlobalObject.yaoXianParent.transform, false);
                    texture.transform.position = (start + end) / 2f + Vector3.up * centreY + outward * 0.005f;
                    texture.transform.rotation = line.transform.rotation;
                    texture.transform.localScale = new Vector3(Vector3.Distance(start, end), h, 1f);
                    AddUnitMesh(texture, new[] { 0f });
                }
            }
        }
    }

    /// <summary>
    /// The plan's custom images (usedCustomImageList, not deleted) on their wall faces: a unit
    /// quad named by the image's GUID, tagged "CustomImage", scaled to Width x Height (mm), its
    /// centre distanceFromStart (cm) along the face from the face's start, its bottom marginFloor
    /// (cm) above the floor.
    /// </summary>
    void CreateCustomImages(List<HouseUsedCustomImage> images)
    {
        foreach (HouseUsedCustomImage image in images)
        {
            GameObject wallObj = image.State == 0 ? ShareMethods.getWallObjectByGUID(image.wallGUID) : null;
            if (wallObj == null)
            {
                continue;
            }
            Vector3 start, end, outward;
            WallFaceBottom(wallObj.transform.Find(image.wallSide == "b" ? "WallMesh_B" : "WallMesh_A").gameObject, out start, out end, out outward);
            float width = (float)image.Width / ShareMethods.furnitureScale / exceptNum;
            float height = (float)image.Height / ShareMethods.furnitureScale / exceptNum;
            GameObject imageObj = new GameObject(image.GUID);
            imageObj.tag = "CustomImage";
            imageObj.transform.SetParent(transform, false);
            imageObj.transform.position = start + (end - start).normalized * ((float)image.distanceFromStart / exceptNum) + outward * 0.005f
                + Vector3.up * ((float)image.marginFloor / exceptNum + height / 2f);
            imageObj.transform.rotation = Quaternion.Euler(0, -Mathf.Atan2(end.z - start.z, end.x - start.x) * Mathf.Rad2Deg, 0);
            imageObj.transform.localScale = new Vector3(width, height, 1f);
            AddUnitMesh(imageObj, new[] { 0f });
            imageObj.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
        }
    }

    /// <summary>
    /// The bottom edge of a wall face in world space (from the face's start) and the horizontal
    /// direction the face looks, away from the wall's middle.
    /// </summary>
    static void WallFaceBottom(GameObject face, out Vector3 start, out Vector3 end, out Vector3 outward)
    {
        Vector3[] v = face.GetComponent<MeshFilter>().mesh.vertices;
        start = face.transform.TransformPoint(v[3]);
        end = face.transform.TransformPoint(v[2]);
        Vector3 away = (start + end) / 2f - WallFaceCenter(face.transform.parent.gameObject);
        outward = new Vector3(away.x, 0, away.z).normalized;
    }

    /// <summary>
    /// A mesh of unit size centred on the object's origin: a box (z at -0.5 and 0.5) or a quad
    /// (z at 0), with a renderer.
    /// </summary>
    static void AddUnitMesh(GameObject obj, float[] zs)
    {
        List<Vector3> vertices = new List<Vector3>();
        foreach (float z in zs)
        {
            vertices.Add(new Vector3(-0.5f, -0.5f, z));
            vertices.Add(new Vector3(0.5f, -0.5f, z));
            vertices.Add(new Vector3(0.5f, 0.5f, z));
            vertices.Add(new Vector3(-0.5f, 0.5f, z));
        }
        List<int> triangles = new List<int> { 0, 2, 1, 0, 3, 2 };
        if (zs.Length > 1)
        {
            triangles.AddRange(new[] { 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 });
        }
        Mesh mesh = obj.AddComponent<MeshFilter>().mesh;
        mesh.SetVertices(vertices);
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
    }

    /// <summary>
    /// A flat room outline (plan units) at a height (3D units), facing up or down.
    /// </summary>
    GameObject CreateRoomSurface(string name, string tag, List<Vector2> outline, float height, bool faceUp)
    {
        GameObject surface = new GameObject(name);
        surface.tag = tag;
        surface.transform.SetParent(transform, false);
        List<Vector3> vertices = new List<Vector3>();
        foreach (Vector2 p in outline)
        {
            vertices.Add(new Vector3(p.x / exceptNum, height, p.y / exceptNum));
        }
        int[] triangles = CHouse2D.Triangulate(outline);
        bool up = triangles.Length < 3 || Vector3.Cross(vertices[triangles[1]] - vertices[triangles[0]], vertices[triangles[2]] - vertices[triangles[0]]).y > 0;
        if (up != faceUp)
        {
            System.Array.Reverse(triangles);
        }
        Mesh mesh = surface.AddComponent<MeshFilter>().mesh;
        mesh.SetVertices(vertices);
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        surface.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
        return surface;
    }

    /// <summary>
    /// The models of the plan's doors, windows, holes and products are downloaded
    /// (DownloadAndCreateAssect.DownloadAsset, from the plan's catalogue; one it lacks takes the
    /// error path). It waits a frame first, so that the decorations it collects for
    /// Go3DScript.Go3DSetShiPinHeight are those of this entry into 3D, and levels them once the
    /// models stand.
    /// </summary>
    System.Collections.IEnumerator Load3DModels(HouseLayoutSolutionDto data)
    {
        yield return null;
        foreach (RoomWallDto wall in data.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1)
            {
                continue;
            }
            foreach (RoomWallDoorDto door in wall.WallDoorList)
            {
                if (door.DeleteStatus != 1)
                {
                    Load3DModel(door.doorProductID, null, door.gUID);
                }
            }
            foreach (RoomWallWindowDto win in wall.WallWindowList)
            {
                if (win.DeleteStatus != 1)
                {
                    Load3DModel(win.doorProductID, null, win.gUID);
                }
            }
            foreach (RoomWallHoleDto hole in wall.WallHoleList)
            {
                if (hole.DeleteStatus != 1)
                {
                    Load3DModel(hole.doorProductID, null, hole.gUID);
                }
            }
        }
        foreach (RoomProductDto pro in data.RoomProductDtoList)
        {
            if (pro.DeleteStatus != 1)
            {
                Products catalogue = Load3DModel(pro.productID, pro, pro.gUID);
                if (catalogue != null && catalogue.proSort == ProduceSortList.defaultShiPinID)
                {
                    ShareMethods.shareMethods.willDownloadedShiPin[pro.gUID] = pro;
                }
            }
        }
        // The downloads end a frame later, and the creators place their models a frame after.
        yield return null;
        yield return null;
        yield return null;
        Go3DScript.Go3DSetShiPinHeight();
        // Columns' skirting and crown lines, from their zhuZi* fields, around the models now standing.
        foreach (RoomProductDto pro in data.RoomProductDtoList)
        {
            GameObject proObj = pro.DeleteStatus != 1 ? ShareMethods.GetProduct3DGObj(pro.gUID) : null;
            if (proObj != null && proObj.transform.childCount > 0)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(pro, proObj.transform.GetChild(0).gameObject);
            }
        }
        CheckCabinetCollider.checkAllCabinetCollider();
    }

    static Products Load3DModel(string productID, RoomProductDto roomPro, string guid)
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.DownloadAsset(productID, roomPro, guid);
        return CSencesController.Instance.fnGetProducts(productID);
    }

    #endregion
}
