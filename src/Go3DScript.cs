/*
 * Static helpers switch the editor from its 2D view into 3D and rebuild 3D content. Go3DSetDefault
 * swaps cameras, scripts and touch recognizers from the 2D house anchor to the 3D house object.
 * Go3DCreateWall and Go3DCreateBoDaXian build 3D walls and room BoDaXian from DTO lists, skipping
 * null or DeleteStatus 1 entries. Go3DSetShiPinHeight re-applies heights for the entries in
 * ShareMethods' willDownloadedShiPin map. Go3DSetDefault clears that same map.
 */
using UnityEngine;
using System.Collections.Generic;

public class Go3DScript : MonoBehaviour {
	public Go3DScript () {}

	/// <summary>
	/// With isRelationRoom false it does the full switch: cameras, 2D/3D scripts, draw state, undo
	/// history and ceiling. With true it only moves gesture handling to the 3D object.
	/// </summary>
	public static void Go3DSetDefault (bool isRelationRoom) {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault" , false);
        if (isRelationRoom == false) {
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            // The iPad branch is empty, so fnUserClickMapGoto3D is skipped only on iPad with cloud
            // rendering or the QuanJing camera set. Every other case calls it.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad && (CHouse3D.cHouse3D.cloudRenderStatus || CHouse3D.cHouse3D.isSetQuanJingCamera))
            {
            } else {
                CSencesController.Instance.fnUserClickMapGoto3D();
            }

            GlobalObject.camera3D.gameObject.SetActive(true);
            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;

            DrawRoomScript.drawRoomScript.EndDrawRoom ();
            DrawRoomScript.drawRoomScript.EndRectDrawRoom ();
            DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine ();
            // Pointing the 2D camera at an off-screen render texture and disabling it stops it
            // drawing to the screen while 3D is active.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera> ().enabled = false;

            GlobalObject.cameraRoam.SetActive(true);
            // A null targetTexture makes the 3D camera render straight to the screen.
            GlobalObject.camera3D.targetTexture = null;

            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled (true);
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = true;

            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo ();

            CHouse3D.cHouse3D.CancelDragEnabled_True();
            CHouse3D.cHouse3D.RefulshWall (false);
            GlobalObject.CeilingPartitionParent.SetActive (true);
            // Go3DSetShiPinHeight iterates this same map, so entries gathered before this point
            // are not processed after entering 3D.
            ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault 222" , false);
        // These recognizer swaps run whatever isRelationRoom is. The house anchor's tap, drag,
        // long-press and pinch recognizers are turned off, and the cHouse3D object's are turned
        // on, so gestures drive the 3D view.
        foreach (DragRecognizer temp in GlobalObject.houseAnchor.GetComponents<DragRecognizer>()) {
            temp.enabled = false;
        }
        foreach (TapRecognizer temp in GlobalObject.houseAnchor.GetComponents<TapRecognizer>()) {
            temp.enabled = false;
        }
        foreach (LongPressRecognizer temp in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>()) {
            temp.enabled = false;
        }
        GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = false;

       
        GameObject cHouse3DObj = DrawRoomScript.drawRoomScript.cHouse3D.gameObject;
        foreach (TapRecognizer temp in cHouse3DObj.GetComponents<TapRecognizer>()) {
            temp.enabled = true;
        }
        foreach (DragRecognizer temp in cHouse3DObj.GetComponents<DragRecognizer>()) {
            temp.enabled = true;
        }
        foreach (LongPressRecognizer temp in cHouse3DObj.GetComponents<LongPressRecognizer>()) {
            temp.enabled = true;
        }
        foreach (PinchRecognizer temp in cHouse3DObj.GetComponents<PinchRecognizer>()) {
            temp.enabled = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault  333" , false);
    }

    /// <summary>
    /// Each wall's vertices and two bounding-point lists come from GetWallVertexs and are passed
    /// into Create3DWall.
    /// </summary>
    public static void Go3DCreateWall (List<RoomWallDto> walls) {
        foreach (RoomWallDto item in walls) {
            if (item != null && item.DeleteStatus != 1) {
                List<Vector2> wallBoundingPoint = null;
                List<Vector2> wallBoundingPointToDrawPanel = null;
                RoomPointDto roomPointDtoS = null;
                RoomPointDto roomPointDtoE = null;
                List<Vector2> vertexs = ShareMethods.GetWallVertexs (item, out wallBoundingPoint, out wallBoundingPointToDrawPanel, out roomPointDtoS, out roomPointDtoE);
                CHouse3D.cHouse3D.Create3DWall (item, vertexs, wallBoundingPoint, wallBoundingPointToDrawPanel, true);
            }
        }
    }

    /// <summary>
    /// Rooms are filtered the same way as walls: null or DeleteStatus 1 is skipped.
    /// </summary>
    public static void Go3DCreateBoDaXian (List<RoomDto> rooms) {
        foreach (RoomDto item in rooms) {
            if (item == null || item.DeleteStatus == 1)
                continue;

            DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian (item, true, true);
        }
    }




//  进入3D下载墙面  3d刷新完成之后刷新一下产品高度
    public static void Go3DSetShiPinHeight ()
    {
        // A null or empty map skips the whole pass, including both log lines.
        if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度" , false);
            // Each key is an instantiate id, passed along with its stored value.
            foreach (string instantiateId in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[instantiateId] ,
                instantiateId);
            }
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end" , false);
        }
    }

}
